/*
 * Shows a loading panel over the scene and runs its fade-in, progress bar and fade-out. ShowEffect
 * fades the screen through the content manager's fade UI, shows the panel inside that fade's
 * callback, then reveals the progress display and calls the caller back. While loading,
 * SetProgress only moves the bar forward, and it stops once HideEffect starts. HideEffect fills
 * the bar, hides the panel and fades out, and the stored completion then runs through
 * OnEffectComplete. Lights with a flare are gathered and switched off while the panel is shown,
 * and Hide switches them back on.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRATO.UI;

namespace TELRATO.Contents.UI
{
    /// <summary>
    /// 로딩 UI
    /// </summary>
    public class LoadingUI : Base<Panel_Loading>
    {
        /// <summary>
        /// Camera last switched by CheckCamera, together with the culling mask and clear flags it
        /// had before the switch; SetCameraFromCache writes these back only when a camera has been
        /// cached.
        /// </summary>
        private Camera _cacheCamera = null;
        private CameraClearFlags _cacheFlags = CameraClearFlags.Skybox;
        private int _cacheMask = 0;

        /// <summary>
        /// Lights that were active, enabled, not baked and had a flare when CacheFlare last ran;
        /// the list is refilled on each run.
        /// </summary>
        private List<Light> _cacheFlare = new List<Light>();

        private Transform _panelVRPOS = null;
        private Vector3 _panelForward = Vector3.zero;
        /// <summary>
        /// Set when SetCameraFrontPosition is called while there is no main camera; the panel is
        /// not moved in that case.
        /// </summary>
        private bool reserveFrontPosition = false;

        private System.Action _complete = null;
        private System.Action _hideComplete = null;
        /// <summary>
        /// True from the start of HideEffect until OnEffectComplete, and SetProgress ignores
        /// updates in that time.
        /// </summary>
        private bool _hideEffecting = false;
        /// <summary>
        /// Highest progress sent to the panel so far; ShowEffect resets it to 0 only on its info
        /// path.
        /// </summary>
        private float _progress = 0f;

        public LoadingUI()
        {
            panelName = "ui_Panel_LoadingU";
            panelVRName = "ui_Panel_LoadingU_LOADINGUI";
            layerName = "Popup";
        }

        protected override void LoadPanel(string fullPath)
        {
            // A panel already in the scene is reused, so a second one is not loaded from the
            // resource path.
            _panel = UnityEngine.Object.FindObjectOfType(typeof(Panel_Loading)) as Panel_Loading;
            if (_panel == null)
            {
                _panel = ResourceManager.instance.LoadResource<Panel_Loading>(fullPath, true, false);
            }
        }

        public override void Show()
        {
            base.Show();

            if (Camera.main != null)
            {
                _panel.SetCameraTransform(Camera.main.transform);
            }
            _panel.SetEnableCamera( true );

            Framework.instance.SetHideController();

            // The current tick count, truncated to int, is passed to pick a help string index, and
            // the language table turns that index into text.
            var randIndex = _panel.GetRandomHelpStringIndex((int)System.DateTime.Now.Ticks + 1);

            var helpText = TableManager.instance.language.GetLanguage(randIndex);

            _panel.SetHelpText(helpText);

            GoLastSibling();
            
            // Lights from the previous cache are switched on first because CacheFlare skips
            // disabled lights; without this, lights turned off by an earlier Show would drop out
            // of the list and stay off.
            EnabledCacheFlare(true);
            CacheFlare();
            EnabledCacheFlare(false);
        }

		public override void Hide()
		{   
            base.Hide();

            // The camera controller is found by object name, and its cameras are reactivated only
            // if both the object and the component exist.
            var loadingCamController = GameObject.Find("LoadingCamController");
            if (loadingCamController != null)
            {
                var cam = loadingCamController.GetComponent<LoadingCamController>();
                if (cam != null)
                {
                    cam.AllActiveCamera();
                }
            }

            _panel.SetEnableCamera( false );

            UIManager.instance.CheckRaycastCamera();

            // The cache is kept, so these lights can be switched off again by the next CheckCamera
            // or Show.
            EnabledCacheFlare(true);
        }

		public override void OnPreRenderFromPanel()
		{
			base.OnPreRenderFromPanel();
		}

		public override void LateUpdateFromPanel()
        {
            base.LateUpdateFromPanel();

            // Runs on every late update, so the panel follows the camera transform set in Show.
            _panel.UpdateCameraTransform();
        }

        public void CheckCamera()
        {
            // Acts only when a main camera exists and differs from the cached one, so the original
            // mask and flags are read before they are overwritten, and repeated calls do not cache
            // the loading settings over them.
            if (_cacheCamera != Camera.main && Camera.main != null)
            {
                Camera camera = Camera.main;

                CacheCamera(camera);
                SetCameraLoadingType(Camera.main);
                CacheFlare();
                EnabledCacheFlare(false);
            }
        }

		public override void UpdateFromPanel()
		{
		}

        public void SetCameraFrontPosition(bool recenter = false)
        {
            if (Camera.main == null)
            {
                reserveFrontPosition = true;
            }
            else
            {
                if (recenter)
                {
                    // Recentering resets VR tracking and input axes before the panel is placed.
                    UnityEngine.VR.InputTracking.Recenter();
                    UnityEngine.Input.ResetInputAxes();
                }
                _panel.transform.localPosition = Vector3.zero;
                
                if (_panelVRPOS == null)
                {
                    _panelVRPOS = Utility.SearchHierarchyForTransform(_panel.transform, "VR_POS");
                    if (_panelVRPOS == null)
                    {
                        // With no child named VR_POS, nothing is positioned; the field stays null,
                        // so the search runs again on the next call.
                        return;
                    }
                }

                // Multiplying by the inverse of the head's tracked rotation removes head movement
                // from the camera rotation. For example, if the camera rotation equals the head
                // rotation, the result is identity and the panel sits 450 units straight ahead
                // along world forward.
                _panelVRPOS.rotation = Camera.main.transform.rotation * Quaternion.Inverse(UnityEngine.VR.InputTracking.GetLocalRotation(UnityEngine.VR.VRNode.Head));
                _panelForward = _panelVRPOS.rotation * Vector3.forward;
                Vector3 pos = Camera.main.transform.position + _panelForward * 450f;
                _panelVRPOS.position = pos;
            }            
        }

        private void CacheCamera(Camera camera)
        {
            _cacheCamera = camera;
            _cacheMask = camera.cullingMask;
            _cacheFlags = camera.clearFlags;
        }

        private void SetCameraLoadingType(Camera camera)
        {
            // The bits of the three named layers are ORed together, so the camera draws only those
            // layers; for example, layers 2, 5 and 8 give 4 + 32 + 256 = 292.
            camera.cullingMask = (1 << LayerMask.NameToLayer("UI LOADING")) | (1 << LayerMask.NameToLayer("WS UI")) | (1 << LayerMask.NameToLayer("Ignore Raycast"));
            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.backgroundColor = Color.black;
        }

        private void SetCameraFromCache(Camera camera)
        {
            // With nothing cached, the camera is left unchanged.
            if (_cacheCamera == null)
            {
                return;
            }

            camera.cullingMask = _cacheMask;
            camera.clearFlags = _cacheFlags;
        }

        public void CacheFlare()
        {
            _cacheFlare.Clear();

            Light[] lights = GameObject.FindObjectsOfType<Light>();
            for (int i = 0; i < lights.Length; ++i)
            {
                if (lights[i].isActiveAndEnabled == false)
                {
                    continue;
                }

                if (lights[i].isBaked)
                {
                    continue;
                }

                if (lights[i].flare == null)
                {
                    continue;
                }

                _cacheFlare.Add(lights[i]);
            }
        }

        public void EnabledCacheFlare(bool enabled)
        {
            for (int i = 0; i < _cacheFlare.Count; ++i)
            {
                _cacheFlare[i].enabled = enabled;
            }
        }

        public void ShowEffect(System.Action complete, 
            bool info = true)
        {
            // With info, progress is reset and the progress display is revealed before completion
            // runs; without info, completion runs right after the fade UI hides.
            if (info)
            {
                _complete = complete;
                _progress = 0f;

				ContentsManager contentMgr = TSingleton<ContentsManager>.instance;
                contentMgr._fadeUI.ShowEffect(() =>
                {
                    Show();

                    _panel.SetProgress( 0f );
                    _panel.SetVisibleHelpText( true );
                    _panel.SetVisibleProgress( false );

                    contentMgr._fadeUI.Hide();
                    // The lambda reads the _complete field when it fires, so a later ShowEffect
                    // call changes which callback runs.
                    _panel.EffectVisibleProgress(true, ()=> { _complete(); });
                }, true);
            }
            else
            {
                _complete = complete;

				ContentsManager contentMgr = TSingleton<ContentsManager>.instance;

                contentMgr._fadeUI.ShowEffect(()=>
                {
                    Show();
                    _panel.SetVisibleProgress(false);

                    contentMgr._fadeUI.Hide();
                    _complete();
                }, true);
            }
        }

        public void HideEffect(System.Action _complete = null)
        {
            // The parameter shadows the field of the same name; it is stored as the pending hide
            // completion.
            _hideComplete = _complete;

            if (_panel != null)
            {
                // The bar is forced full before it fades out.
                _panel.SetProgress(1f);
                _panel.EffectVisibleProgress(false, () =>
                {
					ContentsManager contentMgr = TSingleton<ContentsManager>.instance;

                    Hide();
                    contentMgr._fadeUI.HideEffect(OnEffectComplete);
                });
                _hideEffecting = true;
            }
            else
            {
                // With no panel, the completion runs immediately and no fade takes place.
                OnEffectComplete();
            }
        }

        public void OnEffectComplete()
        {
            _hideEffecting = false;
            if (_hideComplete != null)
            {
                _hideComplete();
                _hideComplete = null;
            }
        }

        public void SetProgress(float progress)
        {
            // Once a hide completion is pending, progress stays where it is.
            if (_hideComplete != null)
            {
                return;
            }
            
            if(_hideEffecting)
            {
                return;
            }

            // The bar only moves forward; sending 0.4 and then 0.3 leaves it at 0.4.
            if (_panel != null && progress > _progress)
            {
                _panel.SetProgress(progress);
                _progress = progress;
            }
        }

        public void GoLastSibling()
        {
            if (_panel != null)
            {
                _panel.GoLastSibling();
            }
        }
    }
}
