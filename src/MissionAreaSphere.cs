/*
 * Pulls a tagged object back toward this sphere's centre after it leaves the trigger, and stops
 * once it is within the collider radius. Only the most recently exited object is tracked.
 */
using UnityEngine;

/// <summary>
/// 캐릭터가 영역을 탈출한 후 일정 거리 안으로 들어오게 하는 클래스
/// </summary>
public class MissionAreaSphere : MonoBehaviour {
	public float force = 1f;
	public float dist = 10f;
    public string _tag = "Player";

    public bool drawGizmo = true;
    public Color color = new Color(1, 1, 0, 0.5f);

	bool escaped;
	GameObject target;
    SphereCollider _collider;

    void Start()
    {
        _collider = GetComponent<SphereCollider>();
    }

	void Update()
	{
        if (_collider == null)
            return;

		if (!escaped || target == null)
			return;

		Vector3 targetPos = target.transform.position;
		Vector3 dir = this.transform.position - targetPos;
		float len = dir.magnitude;
		
		if (len <= _collider.radius)
		{
			escaped = false;
			return;
		}

		dir.Normalize();

		// The pull ramps with distance past the surface: dist 10, radius 5 and len 8 give f 0.3,
		// and anything 10 or more units out gets full force.
		float f = dist <= 0f ? 1f : Mathf.Min(1f, (len - _collider.radius) / dist);
		target.transform.position = targetPos + dir * force * f * Time.deltaTime;
    }

	void OnTriggerEnter(Collider other)
	{
    }

    void OnTriggerExit(Collider other)
	{
        // A null _tag accepts any collider.
        if (_tag != null && !other.CompareTag(_tag))
            return;

        escaped = true;
		target = other.transform.gameObject;
	}

    void OnDrawGizmos()
    {
        if (!drawGizmo)
            return;

        SphereCollider SC = gameObject.GetComponent<SphereCollider>();
        if(SC == null)
        {
            return;
        }

        Gizmos.color = color;
        Gizmos.DrawSphere(this.transform.position, SC.radius);
    }
}
