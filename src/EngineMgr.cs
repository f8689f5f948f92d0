/*
 * Runs a unit's boost engine. The constructor picks the equipped engine's table row, or else the
 * unit's first listed engine, and fills boost power to its maximum. It registers itself with the
 * HUD and the unit's Controller, and attaches on/off exhaust effects to one centre socket or to a
 * left/right pair. Each frame, Update drains power while the button is held and power remains, and
 * refills it after a cooldown. It also toggles the effects and booster sound when use changes, and
 * reports use to the Controller. BoosterButton sets the held state from input.
 */
using UnityEngine;

namespace TELRATO
{
    public class EngineMgr
    {
        private User _user;
        public EngineData _engineData;
        protected GameObject _obj;
        [HideInInspector]
        public Transform _tfSocket;
        [HideInInspector]
        public Transform _tfSocketL;
        [HideInInspector]
        public Transform _tfSocketR;
        /// <summary>
        /// The boost getters below pass the engine row's base value through GetValue on these
        /// wrappers and return its result.
        /// </summary>
        public AttributeData _BoostPowerMaxData = new AttributeData(0.0f);
        public AttributeData _BoostMaxSpeedData = new AttributeData(0.0f);
        public AttributeData _BoostAccSpeedData = new AttributeData(0.0f);
        public AttributeData _BoostDecSpeedData = new AttributeData(0.0f);
        /// <summary>
        /// Current boost power; it is drained while boosting, refilled toward boostpowermax, and
        /// starts full in Init.
        /// </summary>
        private float _fCurBoostPower = 0.0f;
        /// <summary>
        /// _bButton is the held state from BoosterButton. _bUse is whether power was actually spent
        /// this frame, and _bUseOld keeps last frame's value for edge detection.
        /// </summary>
        private bool _bButton = false;
        private bool _bUse = false;
        private bool _bUseOld = false;
        /// <summary>
        /// Seconds left before power starts refilling; it is reset to the engine's recover cool on
        /// every frame that spends power.
        /// </summary>
        private float _fRecoverCoolTime = 0.0f;
        public bool isuse
        {
            get
            {
                return _bUse;
            }
        }

        public float curboostpower
        {
            get
            {
                return _fCurBoostPower;
            }
        }

        public float boostpowermax
        {
            get { return _BoostPowerMaxData.GetValue(_engineData._fBoostPowerMax); }
        }

        public float boostmaxspeed
        {
            get { return _BoostMaxSpeedData.GetValue(_engineData._fBoostMaxSpeed); }
        }

        public float boostacceleratespeed
        {
            get { return _BoostAccSpeedData.GetValue(_engineData._fBoostAccelerateSpeed); }
        }

        public float boostdecelatetespeed
        {
            get { return _BoostDecSpeedData.GetValue(_engineData._fBoostDeceletateSpeed); }
        }

        /// <summary>
        /// The FOV getters return the raw integers from the engine row, with no attribute wrapper
        /// applied.
        /// </summary>
        public int fovminvalue
        {
            get
            {
                return _engineData._iFovMinValue;
            }
        }

        public int fovmaxvalue
        {
            get
            {
                return _engineData._iFovMaxValue;
            }
        }

        public int fovacceleratespeed
        {
            get
            {
                return _engineData._iFovAccelerateSpeed;
            }
        }

        public int fovdeceleratespeed
        {
            get
            {
                return _engineData._iFovDecelerateSpeed;
            }
        }
        
        public float PowerAmount
        {
            get { return _engineData._fBoostPowerUseAmount; }
        }

        public EngineMgr(User user, GameObject gunshipObj)
        {
            Init(user, gunshipObj);
        }

        private NormalCamera _normalCamera;
        private Controller _controller;
        /// <summary>
        /// The engine row must resolve before boost power is filled, because boostpowermax reads
        /// _engineData.
        /// </summary>
        private void Init(User user, GameObject gunshipObj)
        {
            _user = user;
            _obj = gunshipObj;

            EngineElem elem = Singleton<UserData>.instance.Engine.GetEquipEngine(_user.playerUnitData.PlayerUnitIndex);
            if (elem != null)
            {
                _engineData = Singleton<TableManager>.instance.enginetable.Find(elem.ItemIndex);
            }
            else
            {
                // 레벨 0단계 베이스 장작품.
                _engineData = null;
                if (_user.playerUnitData.EngineIndexs.Count > 0)
                {
                    _engineData = Singleton<TableManager>.instance.enginetable.Find(_user.playerUnitData.EngineIndexs[0]);
                }
            }

            _fCurBoostPower = boostpowermax;
            if (InGameUI.hudPanel != null)
            {
                InGameUI.hudPanel.SetEngine(this);
            }

            if (_obj != null)
            {
                _controller = _obj.GetComponent<Controller>();
                if (_controller != null)
                {
                    _controller.engineMgr = this;
                }
            }

            // A single "eff_booster" socket takes precedence; only when it is absent does the code
            // look for left and right sockets.
            _tfSocket = Utility.SearchHierarchyForTransform(_obj.transform, "eff_booster");

            if(_tfSocket != null)
            {
                // One off-effect and one on-effect instance are placed at the socket origin with
                // identity rotation and unit scale. The on-effect starts hidden, so only the
                // off-effect shows while idle.
                _aEffectOffObj = new GameObject[1];
                _aEffectOffObj[0] = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_engineData._strEffectOff, true, false);
                _aEffectOffObj[0].transform.SetParent(_tfSocket);
                _aEffectOffObj[0].transform.localPosition = Vector3.zero;
                _aEffectOffObj[0].transform.localRotation = Quaternion.identity;
                _aEffectOffObj[0].transform.localScale = Vector3.one;

                // On GearVR and Daydream the off-effect is hidden as well, so neither exhaust
                // shows on those platforms.
                if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
                {
                    _aEffectOffObj[0].SetActive(false);
                }

                _aEffectOnObj = new GameObject[1];
                _aEffectOnObj[0] = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_engineData._strEffectOn, true, false);
                _aEffectOnObj[0].transform.SetParent(_tfSocket);
                _aEffectOnObj[0].transform.localPosition = Vector3.zero;
                _aEffectOnObj[0].transform.localRotation = Quaternion.identity;
                _aEffectOnObj[0].transform.localScale = Vector3.one;
                _aEffectOnObj[0].SetActive(false);
            }
            else
            {
                // For each side the names are tried in order and the first socket found wins, e.g.
                // "eff_booster_01_L" before "eff_booster_L"; if neither exists the socket stays
                // null.
                string[] strEffectSocketName;
                strEffectSocketName = new string[2] { "eff_booster_01_L", "eff_booster_L" };
                for (int i = 0; i < strEffectSocketName.Length; ++i)
                {
                    _tfSocketL = Utility.SearchHierarchyForTransform(_obj.transform, strEffectSocketName[i]);
                    if (_tfSocketL != null)
                        break;
                }

                strEffectSocketName = new string[2] { "eff_booster_01_R", "eff_booster_R" };
                for (int i = 0; i < strEffectSocketName.Length; ++i)
                {
                    _tfSocketR = Utility.SearchHierarchyForTransform(_obj.transform, strEffectSocketName[i]);
                    if (_tfSocketR != null)
                        break;
                }

                _aEffectOffObj = new GameObject[2];
                _aEffectOffObj[0] = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_engineData._strEffectOff, true, false);
                _aEffectOffObj[0].transform.SetParent(_tfSocketL);
                _aEffectOffObj[0].transform.localPosition = Vector3.zero;
                _aEffectOffObj[0].transform.localRotation = Quaternion.identity;
                _aEffectOffObj[0].transform.localScale = Vector3.one;
                _aEffectOffObj[1] = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_engineData._strEffectOff, true, false);
                _aEffectOffObj[1].transform.SetParent(_tfSocketR);
                _aEffectOffObj[1].transform.localPosition = Vector3.zero;
                _aEffectOffObj[1].transform.localRotation = Quaternion.identity;
                _aEffectOffObj[1].transform.localScale = Vector3.one;

                _aEffectOnObj = new GameObject[2];
                _aEffectOnObj[0] = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_engineData._strEffectOn, true, false);
                _aEffectOnObj[0].transform.SetParent(_tfSocketL);
                _aEffectOnObj[0].transform.localPosition = Vector3.zero;
                _aEffectOnObj[0].transform.localRotation = Quaternion.identity;
                _aEffectOnObj[0].transform.localScale = Vector3.one;
                _aEffectOnObj[0].SetActive(false);
                _aEffectOnObj[1] = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_engineData._strEffectOn, true, false);
                _aEffectOnObj[1].transform.SetParent(_tfSocketR);
                _aEffectOnObj[1].transform.localPosition = Vector3.zero;
                _aEffectOnObj[1].transform.localRotation = Quaternion.identity;
                _aEffectOnObj[1].transform.localScale = Vector3.one;
                _aEffectOnObj[1].SetActive(false);
            }
            // The booster sound is fetched once and stopped right away, so it plays only when
            // Update sees use begin.
            _soundSource = Singleton<SoundManager>.instance.GetSound(_engineData._strBoosterSound, EAudioGroup.PlayerBooster, true, false, false);
            if (_soundSource != null)
            {
                _soundSource.Stop();
            }
        }

        private GameObject[] _aEffectOffObj;
        private GameObject[] _aEffectOnObj;

        private SoundSource _soundSource;

        public void Update()
        {
            // While the game is paused nothing changes: power, cooldown, effects and sound all
            // stay as they are.
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
                return;
            
            // Use is recomputed each frame and is true only when the button is held and power was
            // above zero at the start of the frame.
            _bUse = false;
            if (_bButton)
            {
                if (_fCurBoostPower > 0)
                {
                    // Drain is rate times frame time, e.g. a rate of 20 over a 0.05 s frame
                    // removes 1 point. A drain that goes below zero clamps to zero, and that last
                    // frame still counts as use.
                    _fCurBoostPower -= (_engineData._fBoostPowerUseAmount * Time.deltaTime);
                    if (_fCurBoostPower < 0)
                    {
                        _fCurBoostPower = 0;
                        if (_normalCamera != null)
                        {
                            _normalCamera.PlayEffect(_normalCamera.EffectHPHult);
                        }
                    }
                    _bUse = true;
                    // Every spending frame restarts the cooldown, so refilling begins only after
                    // that many seconds pass without spending.
                    _fRecoverCoolTime = _engineData._fBoostPowerRecoverCool;
                    UpdateEffect(true);
                }
                else
                {
                    _bUse = false;
                    UpdateEffect(false);
                }
            }
            else
            {
                UpdateEffect(false);
            }

            // The sound starts on the frame use begins and stops on the frame it ends, so holding
            // the button does not restart it every frame.
            if (!_bUseOld && _bUse)
            {
                if (_soundSource != null)
                {
                    _soundSource.Play();
                }
            }
            else if (_bUseOld && !_bUse)
            {
                if (_soundSource != null)
                {
                    _soundSource.Stop();
                }
            }

            if (_controller != null)
            {
                _controller.SetUseBoost(_bUse);
            }

            // The cooldown counts down and clamps at zero, and the refill below runs on the same
            // frame it reaches zero.
            if (_fRecoverCoolTime > 0)
            {
                _fRecoverCoolTime -= Time.deltaTime;
                if(_fRecoverCoolTime < 0)
                {
                    _fRecoverCoolTime = 0.0f;
                }
            }
            if(_fRecoverCoolTime <= 0.0f)
            {
                // Refill is rate times frame time, capped at boostpowermax, e.g. a rate of 10 at
                // 0.1 s per frame adds 1 point per frame. If the row's recover cool is zero,
                // refill also runs on frames that spend power, offsetting the drain.
                _fCurBoostPower += (_engineData._fBoostPowerRecoverAmount * Time.deltaTime);
                if (_fCurBoostPower > boostpowermax)
                {
                    _fCurBoostPower = boostpowermax;
                }
            }
            _bUseOld = _bUse;
        }

        /// <summary>
        /// Only objects whose active state differs from the wanted one are toggled, so SetActive is
        /// not called every frame. On GearVR and Daydream both sets are forced off, whatever bOn
        /// is.
        /// </summary>
        private void UpdateEffect(bool bOn)
        {
            switch (Framework.instance._platform)
            {
                case Framework.Platform.GearVR:
                case Framework.Platform.Daydream:
                    for (int i = 0; i < _aEffectOffObj.Length; ++i)
                    {
                        if (_aEffectOffObj[i] != null && _aEffectOffObj[i].activeSelf == true)
                        {
                            _aEffectOffObj[i].SetActive(false);
                        }
                        if (_aEffectOnObj[i] != null && _aEffectOnObj[i].activeSelf == true)
                        {
                            _aEffectOnObj[i].SetActive(false);
                        }
                    }
                    break;
                default:
                    for (int i = 0; i < _aEffectOffObj.Length; ++i)
                    {
                        if (_aEffectOffObj[i] != null && _aEffectOffObj[i].activeSelf == bOn)
                        {
                            _aEffectOffObj[i].SetActive(!bOn);
                        }
                        if (_aEffectOnObj[i] != null && _aEffectOnObj[i].activeSelf == !bOn)
                        {
                            _aEffectOnObj[i].SetActive(bOn);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// A repeated call with the same value returns early, so the HUD booster visibility updates
        /// only on changes.
        /// </summary>
        public void BoosterButton(bool bButton)
        {
            if (_bButton == bButton)
            {
                return;
            }

            _bButton = bButton;

            TSingleton<ContentsManager>.instance._vrHudUI.SetVisibleBooster(bButton);
        }

        /// <summary>
        /// True only while the button is held and this frame's Update spent power; holding the
        /// button with empty power returns false.
        /// </summary>
        public bool IsBooster()
        {
            bool b = true;

            return (_bButton == true && _bUse == b);
        }
    }
}
