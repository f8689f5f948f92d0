/*
 * Loading screen that fades in and out through alpha curves, reports progress as a percentage and
 * a fill bar, picks help strings from a seeded random draw, and drives its own camera. Enabling
 * the camera limits it to three layers over a black background. It also places _VrPos 450 units
 * ahead, with the head's tracked rotation taken out, and UpdateCameraTransform repeats that
 * placement while the camera stays enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_Loading : TELRATO.UI.Panel
    {
        [System.Serializable]
        public class Inspactor
        {
            public UIAlphaCurve _alphaCurve;

            public UIAlphaCurve _progressAlphaCurve;

            public GameObject _progressRoot;
            public Text _progressText;
            public Image _progressBar;

            public Text _helpText;

            public Camera _loadingCam;
            public Transform _VrPos;
        }

        [SerializeField]
        private Inspactor _inspactor = new Inspactor();
        [SerializeField]
        int[] _helpStringIndexList;

        Action _onShowComplete;

        /// <summary>
        /// Returns an entry of _helpStringIndexList, not a position in it, or 0 when the list is
        /// null or empty. A given seed always picks the same entry, because System.Random with a
        /// fixed seed yields a fixed sequence and Next(n) returns 0 to n-1.
        /// </summary>
        public int GetRandomHelpStringIndex(int seed)
        {
            if (_helpStringIndexList == null)
                return 0;

            if (_helpStringIndexList.Length == 0)
                return 0;

            System.Random _rand1 = new System.Random(seed);
            int randIndex = _rand1.Next(_helpStringIndexList.Length);
            return _helpStringIndexList[randIndex];
        }

        public void SetHelpText(string text)
        {
            _inspactor._helpText.text = text;
        }

        public void StartAlphaCurve(int index, Action onShowComplete)
        {
            _inspactor._alphaCurve.Play(index, onShowComplete);
        }

        /// <summary>
        /// progress is expected from 0 to 1, and the percentage is truncated, so 0.456 shows "45%"
        /// while the bar fills to 0.456.
        /// </summary>
        public void SetProgress(float progress)
        {
            _inspactor._progressText.text = ((int)(progress * 100)).ToString() + "%";
            _inspactor._progressBar.fillAmount = progress;
        }

        public void EffectVisibleProgress(bool visible,Action action)
        {
            // When showing, the root is activated first so that fade curve 0 is visible. When
            // hiding, the code waits for curve 1 to finish before deactivating, so the fade-out is
            // not cut short. action may be null on either path.
            if (visible == true)
            {
                SetVisibleProgress(visible);
                _inspactor._progressAlphaCurve.Play(0,()=>
                {
                    if (action != null)
                        action();
                });
            }
            else
            {
                _inspactor._progressAlphaCurve.Play(1, () =>
                {
                    SetVisibleProgress(visible);

                    if (action != null)
                        action();

                });
            }
            
        }

        public void SetVisibleProgress(bool visible)
        {
            _inspactor._progressRoot.SetActive(visible);
        }


        public void SetVisibleHelpText(bool visible)
        {
            _inspactor._helpText.gameObject.SetActive(visible);
        }

        public void SetCameraTransform(Transform t)
        {
            _inspactor._loadingCam.transform.position = t.position;
            _inspactor._loadingCam.transform.rotation = t.rotation;
        }

        public void SetEnableCamera(bool enable)
        {
            _inspactor._loadingCam.enabled = enable;
            if (enable)
            {
                _inspactor._loadingCam.cullingMask = 1 << LayerMask.NameToLayer("UI LOADING") | 1 << LayerMask.NameToLayer("WS UI") | 1 << LayerMask.NameToLayer("Ignore Raycast");
                _inspactor._loadingCam.clearFlags = CameraClearFlags.SolidColor;
                _inspactor._loadingCam.backgroundColor = Color.black;
                // Multiplying by the inverse of the head's tracked local rotation takes that
                // rotation out of the camera's. The anchor is then set 450 units along the
                // resulting forward direction.
                _inspactor._VrPos.rotation = _inspactor._loadingCam.transform.rotation * Quaternion.Inverse(UnityEngine.VR.InputTracking.GetLocalRotation(UnityEngine.VR.VRNode.Head));
                _inspactor._VrPos.position = _inspactor._loadingCam.transform.position + (_inspactor._VrPos.rotation * Vector3.forward * 450.0f);
            }
        }

        public void UpdateCameraTransform()
        {
            if(_inspactor._loadingCam.enabled)
            {
                _inspactor._VrPos.rotation = _inspactor._loadingCam.transform.rotation * Quaternion.Inverse(UnityEngine.VR.InputTracking.GetLocalRotation(UnityEngine.VR.VRNode.Head));
                _inspactor._VrPos.position = _inspactor._loadingCam.transform.position + (_inspactor._VrPos.rotation * Vector3.forward * 450.0f);
            }
        }
    }
}
