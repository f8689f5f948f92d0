/*
 * Switches a unit's renderers by distance from the main camera each frame. The object must carry a
 * Unit component, and the camera is looked up until one exists. Within CullingThreshold the
 * renderers are on and the unit is not culled. Beyond it the renderers are off and the unit's
 * culling is on. Material shader and alpha switching are held in MaterialData pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using static TELRATO.Framework;

namespace TELRATO
{
	/// <summary>
	/// Keeps a material with its normal and fade shaders so SetMaterials can swap between them.
	/// </summary>
	public class MaterialData
	{
		public Material material;
		public Shader original;
		public Shader fade;
	}

	public class UserLOD : MonoBehaviour {
		protected List<Renderer> _RendererList = new List<Renderer>();
		protected List<MaterialData> _MaterialList = new List<MaterialData>();
		
		protected Unit _unit;
		protected Transform _cachedTransform;
		protected Transform _cachedCameraTransform;
		protected int _uniqueID;
		protected float _alphaValue = 1.0f;
		protected bool _useFadeShader;
		protected bool _rendererEnable;
		
		public float CullingThreshold = 700f;

		
		void Start () {
			_cachedTransform = gameObject.transform;
			_unit = gameObject.GetComponent<Unit>();
			
			if(Camera.main != null)
			{
				_cachedCameraTransform = Camera.main.transform;
			}

			if (_unit == null) {
				return;
			}
		}
		void Update () {
			// With no main camera yet, the lookup is retried each frame and nothing else happens.
			if(_cachedCameraTransform == null)
			{
				if(Camera.main != null)
				{
					_cachedCameraTransform = Camera.main.transform;
				}
				return;
			}

			if (_unit == null) {
				return;
			}
			
			float distance = Vector3.Distance (_cachedCameraTransform.position, _cachedTransform.position);
			// Example with threshold 700: at distance 650 the renderers are enabled and culling is
			// off, and at 750 the reverse.
			bool negativeForce = CullingThreshold > distance;
			bool positiveForce = !negativeForce;

			_unit.SetCulling(positiveForce);
			SetRenderEnable (negativeForce);
		}

		private void SetAlpha () {
			if (_curPlatform == Platform.GearVR || _curPlatform == Platform.Daydream) return;
			for (int i = 0, count = _MaterialList.Count; i < count; ++i) {
				_MaterialList [i].material.SetFloat (_uniqueID, _alphaValue);
			}
		}

		private Platform _curPlatform;
		private void SetMaterials (bool bFade) {
			if (_useFadeShader == bFade) {
				return;
			}

			// On GearVR and Daydream only the flag is recorded and shaders are left unchanged.
			if (_curPlatform == Platform.GearVR || _curPlatform == Platform.Daydream) {
				_useFadeShader = bFade;
				return;
			}

			for (int i = 0, count = _MaterialList.Count; i < count; ++i) {
				_MaterialList [i].material.shader = bFade ? _MaterialList [i].fade : _MaterialList [i].original;
			}

			_useFadeShader = bFade;
		}

		private void SetRenderEnable(bool enable) {
			// Renderers are only touched when the state changes. _rendererEnable starts false, so
			// the first frame within range turns them on.
			if (_rendererEnable == enable) {
				return;
			}

			for (int i = 0, count = _RendererList.Count; i < count; ++i) {
				// Renderers destroyed since they were listed are skipped.
				if(_RendererList[i] != null)
				{
					_RendererList [i].enabled = enable;
				}
			}

			_rendererEnable = enable;
			_unit.RenderVisible = enable;
		}
		

	}
}
