/*
 * Drives the in-game HUD. Show and Hide bring the VR sub-UIs up and down with it, and in VR each
 * LateUpdate casts a ray along the camera's view to decide whether the VR HUD is shown. The first
 * gaze hit on the UI Raycast layer records the instance IDs of named children under the hit
 * collider's grandparent. After that, each frame hides the HUD when the ray crosses an active
 * listed UI, the HiderGroup, or only unlisted colliders. While paused, it only hides the HUD if
 * the shutter UI is visible.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class tmpInGameUI : TELRATO.UI.Base<Panel_InGame>
    {
        /// <summary>
        /// Instance IDs of the named child objects, filled by SetupColliderID; -1 until a matching
        /// child is found.
        /// </summary>
        private int _IDmissionGuide = -1;
        private int _IDShutter = -1;
        private int _IDdialog = -1;
        private int _IDtutorial = -1;
        private int _IDHiderGroup = -1;

        /// <summary>
        /// Reused buffer for RaycastNonAlloc; at most 20 hits are reported per frame.
        /// </summary>
        private RaycastHit[] _hit = new RaycastHit[20];

        private Transform _curCamera;

        private int _layer;

        /// <summary>
        /// False until SetupColliderID runs; Show resets it so the IDs are searched for again.
        /// </summary>
        private bool _bIDCheck;

        private int _hitCount;

        public tmpInGameUI()
        {
            this.panelName = "ui_Panel_InGame";
            this.panelVRName = "ui_Panel_InGame_SSC";
        }

        #region override

        public override void Show()
        {
            base.Show();

            if (UIManager.instance.IsVRMode())
            {
                var contentsManager = ContentsManager.instance;
                // A missing ContentsManager returns before the cursor, raycast, camera and layer
                // are set.
                if (contentsManager == null) return;

                contentsManager._vrHudUI.Show();

                contentsManager._radarUI.Show();
                contentsManager._dialogUI.Show();
                contentsManager._systemMsgUI.Show();
                // The mission UI is used only in Special stages; Hide applies the same check.
                if(CampaignManager.instance.StageType == EStageType.Special)
                    contentsManager._missionUI.Show();
                contentsManager._tutorialUI.Show();
                // Shown then hidden at once, so the tutorial UI ends up hidden here.
                contentsManager._tutorialUI.Hide();
                contentsManager._autoTargetUI.Show();

                UIManager.instance.ShowCursor(false);
                // UI raycasting stays off in VR until Hide turns it back on.
                UIManager.instance.SetUseRaycast(false);
            }

            if (Camera.main != null)
            {
                _curCamera = Camera.main.transform;
            }

            // Forces the next VR update to search for the named colliders before any HUD decision.
            _bIDCheck = false;
            _layer = 1 << LayerMask.NameToLayer("UI Raycast");

        }

        public void GoLastSibling()
        {
            if(_panel == null) return;
            _panel.GoLastSibling();
        }

        public override void Hide()
        {
            base.Hide();
            var contentsManager = ContentsManager.instance;
            if (contentsManager == null) return;

            contentsManager._radarUI.Hide();
            contentsManager._vrHudUI.Hide();
            contentsManager._dialogUI.Hide();

            if (CampaignManager.instance.StageType == EStageType.Special) 
                contentsManager._missionUI.Hide(); 

            contentsManager._autoTargetUI.Hide();

            // Runs on every Hide, even when Show was not in VR mode.
            UIManager.instance.SetUseRaycast(true);
        }

        public override void OnLast()
        {
            CommandManager.instance.UIInput(false, false, true);
        }

        public override void LateUpdateFromPanel()
        {
            // Needs a camera captured in Show; without one, the HUD is never updated.
            if (UIManager.instance.IsVRMode() && _curCamera != null)
            {
                OnUpdateHUD();
            }
        }
        #endregion

        #region private

        private void SetupColliderID(Transform tf)
        {
            var count = tf.childCount;

            for (int i = 0; i < count; ++i)
            {
                var child = tf.GetChild(i);

                // Names are matched with Contains, checked in this order, so a child whose name
                // holds both "Dialog" and "tutorial" counts as the dialog.
                if (child.name.Contains("shutter"))
                    _IDShutter = child.GetInstanceID();
                else if (child.name.Contains("MissionGuide"))
                    _IDmissionGuide = child.GetInstanceID();
                else if (child.name.Contains("Dialog"))
                    _IDdialog = child.GetInstanceID();
                else if (child.name.Contains("tutorial"))
                    _IDtutorial = child.GetInstanceID();
                else if (child.name.Contains("HiderGroup"))
                    _IDHiderGroup = child.GetInstanceID();
            }

            // Set even when no child matched, so the search is not repeated until the next Show.
            _bIDCheck = true;
        }

        private void SearchCollider()
        {
            RaycastHit hit;
            var ray = new Ray(_curCamera.position, _curCamera.forward);
            // Only the nearest hit is used, and the IDs come from the children of its collider's
            // grandparent; no HUD update happens on this frame.
            if (Physics.Raycast(ray, out hit, 200.0f, _layer))
            {
                //Shutter
                SetupColliderID(hit.collider.transform.parent.parent);
            }
        }

        private void OnUpdateHUD()
        {
            // While paused, the HUD is only forced off when the shutter is up; otherwise it is
            // left as it was.
            if (GameEnviroment.instance.isPauseGame)
            {
                //InnerPauseMenu 에서 VR HUD 가 보이는 버그가 있어 다음과 같은 코드 추가

                if(ContentsManager.instance._shutterUI.IsVisible())
                {
                    ContentsManager.instance._vrHudUI.SetActive(false);
                    ContentsManager.instance._vrHudUI.SetActiveStatus(false);
                }
                return;
            }

            if (_bIDCheck == false)
            {
                SearchCollider();
                return;
            }

            OnUpdateUI();
        }

        private void OnUpdateUI()
        {
            Ray ray = new Ray(_curCamera.position, _curCamera.forward);
            // RaycastNonAlloc does not sort hits by distance, so the first listed UI in array
            // order decides.
            _hitCount = Physics.RaycastNonAlloc(ray, _hit, 200.0f, _layer);

            // Set when the ray crosses a listed UI that is not active; if it stays false, any hits
            // were on unlisted colliders only.
            bool IsNomalUI = false;
            

            if (_hit != null)
            {
                for (int i = 0; i < _hitCount; ++i)
                {
                    var colliderParent = _hit[i].collider.transform.parent;
                    // A hit counts as a listed UI when its collider's parent is one of the
                    // children recorded by SetupColliderID.
                    if (colliderParent.GetInstanceID() == _IDShutter)
                    {
                        if(ContentsManager.instance._shutterUI.IsVisible())
                        {
                            ContentsManager.instance._vrHudUI.SetActive(false);
                            return;
                        }
                        IsNomalUI = true;
                    }
                    else if (colliderParent.GetInstanceID() == _IDmissionGuide)
                    {
                        if(ContentsManager.instance._dialogUI.IsActiveMission())
                        {
                            ContentsManager.instance._vrHudUI.SetActive(false);
                            return;
                        }
                        IsNomalUI = true;
                    }
                    else if (colliderParent.GetInstanceID() == _IDdialog)
                    {
                        if (ContentsManager.instance._dialogUI.IsActiveDialog())
                        {
                            ContentsManager.instance._vrHudUI.SetActive(false);
                            return;
                        }
                        IsNomalUI = true;
                    }
                    else if (colliderParent.GetInstanceID() == _IDtutorial)
                    {
                        if (ContentsManager.instance._tutorialUI.IsVisible())
                        {
                            ContentsManager.instance._vrHudUI.SetActive(false);
                            return;
                        }
                        IsNomalUI = true;
                    }
                    else if (colliderParent.GetInstanceID() == _IDHiderGroup)
                    {
                        // The HiderGroup always hides the HUD, whatever its state.
                        ContentsManager.instance._vrHudUI.SetActive(false);
                        return;
                    }
                }
                // Hits that touched no inactive listed UI, such as only unlisted colliders, hide
                // the HUD.
                if (_hitCount > 0 && !IsNomalUI)
                {
                    ContentsManager.instance._vrHudUI.SetActive(false);
                    return;
                }
            }

            // Reached with no hits or only inactive listed UIs; the HUD and its status are
            // switched on only if it is currently off.
            if (ContentsManager.instance._vrHudUI.IsActive() == false)
            {
                ContentsManager.instance._vrHudUI.SetActive(true);
                ContentsManager.instance._vrHudUI.SetActiveStatus(true);
            }
        }
        #endregion
    }
}
