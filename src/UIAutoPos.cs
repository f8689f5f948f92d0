/*
 * Keeps this object at the position, rotation and scale of a scene object looked up by name,
 * pulled back along z by _depth. The target is searched for in Awake and OnEnable, and again on
 * each UpdateProcess call while it is still missing. LateUpdate re-syncs every frame only when
 * _update is set.
 */
using UnityEngine;

public class UIAutoPos : MonoBehaviour
{
	private GameObject _targetObject;
	private Transform _targetTransform;
	private Transform _cachedTransform;

	[SerializeField]
	private bool _update;

	[SerializeField]
	private float _depth;

	[SerializeField]
	private string _nodeName = string.Empty;

	void Awake()
	{
		if (_targetObject == null)
		{
			// GameObject.Find only returns active objects, so an inactive target stays unresolved
			// until a later lookup finds it.
			_targetObject = GameObject.Find(_nodeName);
			if (_targetObject != null)		
				_targetTransform = _targetObject.transform;			
		}

		_cachedTransform = this.transform;

		UpdateProcess();
	}


	void LateUpdate()
	{
		if (_update == false)
			return;

		UpdateProcess();
	}

	public void UpdateProcess()
	{
		if (_targetObject == null)
		{
			Init();
			return;
		}

		Vector3 pos = _targetTransform.position;
		// A depth of 0.5 with the target at z 10 places this object at z 9.5.
		pos = new Vector3(pos.x, pos.y, pos.z - _depth);

		_cachedTransform.position = pos;

		_cachedTransform.rotation = _targetTransform.rotation;
		_cachedTransform.localScale = _targetTransform.localScale;
	}

	public void Init()
	{
		if (_targetObject == null)
		{
			_targetObject = GameObject.Find(_nodeName);
			if (_targetObject != null)
				_targetTransform = _targetObject.transform;
		}
	}

	public void OnEnable()
	{
		if (_targetObject != null)
		{
			_targetObject.SetActive(true);
		}

		// The target is searched for again here, and when it is found the object snaps to it
		// immediately.
		if (_targetObject == null)
		{
			_targetObject = GameObject.Find(_nodeName);
			if(_targetObject != null)
				_targetTransform = _targetObject.transform;

			UpdateProcess();
		}
	}

	public void OnDisable()
	{
		if (_targetObject != null)
		{
		}
	}
}
