/*
 * Spins an aircraft rotor's shaft and blades and, optionally, switches between a 2D blade effect
 * and a 3D blade model by speed. Init looks up "Rotor_Shaft", "eff_Rotor" and "Rotor_Blade" under
 * the given rotor transform and stores the speeds. The owner changes speed through SetRotorSpeed
 * and calls Update each frame. Update computes the ratio of current to maximum speed and rotates
 * the parts. When switching is enabled, it shows the 2D blade and hides the 3D one at 90% of
 * maximum speed or more, and does the reverse below that.
 */
namespace TELRATO
{
    using UnityEngine;

   

    // 비행체의 로터를 컨트롤한다.
    public class RotorController
    {
        #region Member Variable
        Transform  _trRotor;                                   // 로터
        GameObject _goRotor;
        Transform  _tfRotorBlade2D;                            // 로터 블레이드2D
        Transform  _tfRotorBlade3D;                            // 로터 블레이드3D
        Transform  _tfShaft;                                   // 샤프트
        GameObject _goRotorBlade2D;
        GameObject _goRotorBlade3D;


        float _fRotorSpeed;                                    // 로터 속도
        float _fMaxRotorSpeed;                                 // 로터 최대 속도
        /// <summary>
        /// Shaft speed in degrees per second at a speed ratio of 1, before _fShaftMultiply is
        /// applied.
        /// </summary>
        float _fMaxShaftSpeed;                                 // 샤프트 최대 속도
        Vector3 _vAxis                       = Vector3.up;     // 기본 Y회전
        /// <summary>
        /// Set to 2 when a blade switches into the high-speed setup and back to 1 when it switches
        /// out, doubling the shaft's spin at speed.
        /// </summary>
        float   _fShaftMultiply              = 1f;             // 샤프트 곱하는 값 보정값
        bool    _bVisible                    = true;           // 보이고 안보이게
        /// <summary>
        /// When false, the 2D blade is hidden in Init and Update returns after rotating, so the 3D
        /// blade alone stays in use.
        /// </summary>
        bool _bSwitchModel = true;
        #endregion

        public RotorController() { }

        #region Operation
        // 초기화
        public void Init(Transform trRotor, float fRotorSpeed, float fMaxMainRotorSpeed, float fShaftSpeed, float fMaxShaftSpeed, Vector3 vAxis, bool bSwitchModel = true)
        {
            _trRotor = trRotor;
            _vAxis   = vAxis;

            if(_trRotor != null)
            {
                _goRotor = _trRotor.gameObject;

                _tfShaft = Utility.SearchHierarchyForTransform(_trRotor, "Rotor_Shaft");


                // 2D Blade 검색
                _tfRotorBlade2D = Utility.SearchHierarchyForTransform(_trRotor, "eff_Rotor");
                if(_tfRotorBlade2D != null)
                {
                    _goRotorBlade2D = _tfRotorBlade2D.gameObject;
                    if(bSwitchModel == false)
                    {
                        _goRotorBlade2D.SetActive(false);
                    }
                }

                // 3D Blade 검색
                _tfRotorBlade3D = Utility.SearchHierarchyForTransform(_trRotor, "Rotor_Blade");
                if(_tfRotorBlade3D != null)
                {
                    _goRotorBlade3D = _tfRotorBlade3D.gameObject;
                }
            }

            _fRotorSpeed    = fRotorSpeed;
            _fMaxRotorSpeed = fMaxMainRotorSpeed;
            _fMaxShaftSpeed = fMaxShaftSpeed;
            _bSwitchModel = bSwitchModel;
        }

        // 로터 속도 설정
        public void SetRotorSpeed(float fRotorSpeed)
        {
            _fRotorSpeed = fRotorSpeed;

            // 절대값으로 뺀다.
            if(Mathf.Abs(_fMaxRotorSpeed) < Mathf.Abs(_fRotorSpeed))
            {
                _fRotorSpeed = _fMaxRotorSpeed;
            }
        }

        // 로터 최대 속도 설정
        public void SetRotorMaxSpeed(float fRotorSpeed)
        {
            _fMaxRotorSpeed = fRotorSpeed;
        }

        #region Unity Function

        #endregion

        public void Update()
        {
            if(_bVisible == false)
            {
                return;
            }

            // Using magnitudes keeps the ratio between 0 and 1 in either direction once the speed
            // is clamped. For example, speed 90 and maximum 100 give 0.9, which meets the 0.9
            // switch threshold.
            float fCurRatio = Mathf.Abs(_fRotorSpeed) / Mathf.Abs(_fMaxRotorSpeed);

            // 로터 돌리기
            UpdateRotate(fCurRatio);

            if(_bSwitchModel == false)
            {
                return;
            }

            // 로터 블레이드2D
            SetRotorModel(_goRotorBlade2D, fCurRatio, 0.9f, true);

            // 로터 블레이드3D
            SetRotorModel(_goRotorBlade3D, fCurRatio, 0.9f, false);
        }

        // 돌리기
        private void UpdateRotate(float fCurRatio)
        {
            if(_tfShaft != null)
            {
                float fShaftSpeed = fCurRatio * _fMaxShaftSpeed * _fShaftMultiply;
                // The rotation is in degrees per second about the negated axis, scaled by the
                // frame time.
                _tfShaft.Rotate(-_vAxis, Time.deltaTime * fShaftSpeed);
            }

            if(_tfRotorBlade2D != null)
            {
                // Only an active blade spins, so the hidden blade model holds its angle.
                if(_goRotorBlade2D.activeSelf == true)
                {
                    _tfRotorBlade2D.Rotate(-_vAxis, Time.deltaTime * _fRotorSpeed);
                }
            }

            if(_tfRotorBlade3D != null)
            {
                if(_goRotorBlade3D.activeSelf == true)
                {
                    _tfRotorBlade3D.Rotate(-_vAxis, Time.deltaTime * _fRotorSpeed);
                }
            }
        }

        // 로터 모델 설정
        private void SetRotorModel(GameObject goBlade, float fCurRatio, float fRatio, bool bActive)
        {
            if(goBlade != null)
            {
                // 비율이 클때 2D 블레이드로 설정한다.
                if(fCurRatio >= fRatio)
                {
                    // The state changes, and the shaft multiplier is updated, only when the
                    // blade's active state actually differs. The multiplier therefore follows the
                    // last blade that switched.
                    if(goBlade.activeSelf != bActive)
                    {
                        goBlade.SetActive(bActive);
                        _fShaftMultiply = 2f;
                    }
                }
                else
                {
                    if(goBlade.activeSelf != !bActive)
                    {
                        goBlade.SetActive(!bActive);
                        _fShaftMultiply = 1f;
                    }
                }
            }
        }
        #endregion

        #region Accesser
        public void SetVisible(bool visible)
        {
            _bVisible = visible;
            if(_trRotor != null)
            {
                // Hiding also sets _bVisible false, which makes Update skip all rotation and model
                // switching.
                _goRotor.SetActive(visible);
            }
        }

        public bool IsMaxSpeed()
        {
            // Exact float equality; this is true after SetRotorSpeed clamps to the maximum or is
            // given exactly that value.
            return _fMaxRotorSpeed == _fRotorSpeed;
        }
        #endregion

        public float GetRotorSpeed()
        {
            return _fRotorSpeed;
        }
    };

}
