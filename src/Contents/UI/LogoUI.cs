/*
 * Plays the logo effect as a VR loading overlay. ShowEffect recenters tracking, places the panel
 * in front of the camera and saves the main camera's mask and clear flags. It then switches the
 * camera to a black background that shows only the loading layers, and turns off live light
 * flares. Hide restores the saved camera settings and flares only when Camera.main is still the
 * cached camera.
 */
using System;
using System.Collections.Generic;
using TELRATO.UI;
using UnityEngine;

namespace TELRATO.Contents.UI
{
	public class LogoUI : TELRATO.UI.Base<Panel_Logo>
	{
	    public LogoUI()
		{
			this.panelName = "ui_panel_Logo";
			this.panelVRName = "ui_panel_Logo_WS";
		}

		protected override void LoadPanel(string fullPath)
		{
			_panel = UnityEngine.Object.FindObjectOfType(typeof(Panel_Logo)) as Panel_Logo;

			if(_panel == null)
			{
				_panel = Singleton<ResourceManager>.instance.LoadResource<Panel_Logo>(fullPath);
			}
		}

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
            LateUpdateFromPanel();

            // If Camera.main is now a different camera, the cached settings are not applied to it
            // and the flares are not turned back on.
            if (Camera.main == _cacheCamera)
            {
                SetCameraFromCache(Camera.main);
                EnabledCacheFlare(true);
            }
        }

        public void SetCameraFrontPosition(bool recenter = false)
        {
            if (recenter)
            {
                UnityEngine.VR.InputTracking.Recenter();
                UnityEngine.Input.ResetInputAxes();
            }

            _panel.transform.localPosition = Vector3.zero;

            // VR_POS is looked up once and cached; if it is missing, the panel stays at its reset
            // local position.
            if (_panelVRPOS == null)
            {
                _panelVRPOS = Utility.SearchHierarchyForTransform(_panel.transform, "VR_POS");
                if (_panelVRPOS == null)
                    return;
            }

            _panelVRPOS.rotation = Camera.main.transform.rotation;
            _panelForward = _panelVRPOS.rotation * Vector3.forward;
            // The panel sits 450 units along the camera's full view direction, pitch included; for
            // example, a camera at the origin facing +Z puts it at (0, 0, 450).
            var panelPosition = Camera.main.transform.position + _panelForward * 450f;
            _panelVRPOS.position = panelPosition;
        }

        private void CacheCamera(Camera camera)
        {
            _cacheCamera = camera;
            _cacheMask = camera.cullingMask;
            _cacheFlags = camera.clearFlags;
        }

        private void SetCameraLoadingType(Camera camera)
        {
            // Only these three layers render, so the scene is hidden behind solid black.
            camera.cullingMask = (1 << LayerMask.NameToLayer("UI LOADING")) | (1 << LayerMask.NameToLayer("WS UI")) | (1 << LayerMask.NameToLayer("Ignore Raycast"));
            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.backgroundColor = Color.black;
        }

        private void SetCameraFromCache(Camera camera)
        {
            // Does nothing if no camera was cached, as happens when Camera.main was null during
            // ShowEffect.
            if (_cacheCamera == null)
                return;

            camera.cullingMask = _cacheMask;
            camera.clearFlags = _cacheFlags;
        }

        private void CacheFlare()
        {
            _cacheFlare.Clear();

            Light[] lightObjects = UnityEngine.Object.FindObjectsOfType<Light>();
            for (int i = 0; i < lightObjects.Length; i++)
            {
                // Only active, non-baked lights that have a flare are collected, so lights that
                // were already off are not turned on by the restore.
                if (!lightObjects[i].isActiveAndEnabled)
                    continue;

                if (lightObjects[i].isBaked)
                    continue;

                if (lightObjects[i].flare == null)
                    continue;

                _cacheFlare.Add(lightObjects[i]);
            }
        }

        private void EnabledCacheFlare(bool enabled)
        {
            for (int i = 0; i < _cacheFlare.Count; i++)
            {
                _cacheFlare[i].enabled = enabled;
            }
        }

        private Camera _cacheCamera;
        private int _cacheMask;
        private CameraClearFlags _cacheFlags = CameraClearFlags.Skybox;
        private List<Light> _cacheFlare = new List<Light>();
        private Transform _panelVRPOS;
        private Vector3 _panelForward = Vector3.zero;

        public System.Action _onEffectEnd;

        public void ShowEffect(System.Action onEffectEnd, System.Action middleEffect)
        {
            Show();
            SetCameraFrontPosition(true);
            _panel.GoLastSibling();
            if (Camera.main != null)
            {
                CacheCamera(Camera.main);
                SetCameraLoadingType(Camera.main);
                CacheFlare();
                EnabledCacheFlare(false);
            }
            // Removing before adding keeps a repeated delegate subscribed once; different
            // delegates from earlier calls stay subscribed.
            _panel._onEffectEnd -= onEffectEnd;
            _panel._onEffectEnd += onEffectEnd;
            _panel._middleEffect -= middleEffect;
            _panel._middleEffect += middleEffect;
            _panel.PlayLogo();
        }
	}
}
