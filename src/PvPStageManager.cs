/*
 * Holds PvP roster data and runs a PvP match as a per-frame state machine. Update moves from
 * eBegin, which waits for the adjust panel to close and shows the match-begins UI, to eMatch,
 * which starts the stopwatch once that UI hides. ePlaying then checks for a win, loss or timeout
 * each frame and pushes the time left to a display callback, and eEnd shows the result UI. Start
 * calls Init once, which hands non-player units to AI, hides the change, result and match-begins
 * UI, and selects unit 0. SelectUnit and NextUnit move player control between entries of
 * _listPlayerUser, rebinding control UI, camera and weapon buttons to the chosen unit.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace TELRATO
{
    [System.Serializable]
    public class PvPPlayerData
    {
        public UnitElem _unitElem = new UnitElem();
        public List<WeaponElem> _listWeaponElem = new List<WeaponElem>();
        public ModuleItemElem _moduleItemElem = new ModuleItemElem();

        public PvPPlayerData()
        {
            // Only this default element gets its ItemType set; SetMyPvPPlayerData replaces
            // _unitElem with the caller's element.
            _unitElem.ItemType = EItemType.Unit;
        }
    }
}

namespace TELRATO
{
    public class PvPUnitData
    {
        public PvPUnitData() { }
        public long _iUserSN;
        public long _iUnitSN;
        public int _iUnitIndex;
        public int _iUnitLv;
        public int _iUnitExp;
        public int _iUppgradeIndex;
    }
}

namespace TELRATO
{
    public class PvPMatchData
    {
        public PvPMatchData() { }
        public long _iUserSN;
        public string _strUserID;
        public List<PvPUnitData> _listPvPUnitData = new List<PvPUnitData>();
        public int _iDifficulty;
        public int _iScore;
        public int _iSeasonMedal;
    }
}

namespace TELRATO
{
    public class PvPExpectedRank
    {
        public PvPExpectedRank() { }
        public int iDifficulty;
        public int iWinUpValue;
        public int iLoseDownValue;
    }
}


namespace TELRATO
{
    [System.Serializable]
    public class PvPPlayerManager
    {
        public PvPPlayerManager() { }
        public List<PvPPlayerData> _listPlayerData = new List<PvPPlayerData>();
        public List<PvPPlayerData> _listEnemyData = new List<PvPPlayerData>();
        public PvPMatchData _selecctPvPMatchData = null;

        /// <summary>
        /// Clears the ally list and wraps each element in a new PvPPlayerData in the same order, so
        /// ally index i matches listUnitElem[i]. The weapon list and module element keep their
        /// constructor defaults, and an empty input leaves the list empty.
        /// </summary>
        public void SetMyPvPPlayerData(List<UnitElem> listUnitElem)
        {
            _listPlayerData.Clear();
            for (int i = 0, count = listUnitElem.Count; i < count; i++)
            {
                var pvpPlayerData = new PvPPlayerData();
                pvpPlayerData._unitElem = listUnitElem[i];
                _listPlayerData.Add(pvpPlayerData);
            }
        }

        public void SetEnemyPvPPlayerData(List<PvPPlayerData> listUnitElem)
        {
            // Stores the caller's list reference, not a copy, so later changes the caller makes to
            // that list show up here.
            _listEnemyData = listUnitElem;
        }

        public PvPPlayerData GetPvPPlayerAllyData(int iIndex)
        {
            PvPPlayerData data = null;
            // Only the upper bound is checked: an index at or past the end gives null instead of
            // throwing, so callers pass a non-negative index.
            if (iIndex < _listPlayerData.Count)
            {
                data = _listPlayerData[iIndex];
            }
            return data;
        }

        public PvPPlayerData GetPvPPlayerEnemyData(int iIndex)
        {
            PvPPlayerData data = null;
            if (iIndex < _listEnemyData.Count)
            {
                data = _listEnemyData[iIndex];
            }
            return data;
        }

        /// <summary>
        /// Returns the live list, so callers that modify it change the manager's data.
        /// </summary>
        public List<PvPPlayerData> GetPvPPlayerAllyList()
        {
            return _listPlayerData;
        }

        public List<PvPPlayerData> GetPvPPlayerEnemyList()
        {
            return _listEnemyData;
        }
    }
}

namespace TELRATO
{
    public class PvPStageManager : Singleton<PvPStageManager>
    {
        [Header("[Player Data]")]
        public PvPPlayerManager PlayerData = new PvPPlayerManager();

        [Header("[Player Infomation]")]
        public List<User> _listPlayerUser = new List<User>();
        public List<User> _listEnemyUser = new List<User>();

        public enum EPvPGameState
        {
            eNone,
            eBegin,
            eMatch,
            ePlaying,
            eEnd,
        }

        /// <summary>
        /// Update has no case for eNone, so the match would sit idle in that state.
        /// </summary>
        private EPvPGameState ePvPGameState
            = EPvPGameState.eBegin;

        [ShowOnly]
        public int Score;

        //StopWatchTimer
        [HideInInspector]
        public StopWatchTimer _stopWatchTimer = new StopWatchTimer();
        /// <summary>
        /// Passed to _stopWatchTimer.Start when play begins.
        /// </summary>
        public int _iTime = 180;
        [HideInInspector]
        public bool _bWin = false;

        /// <summary>
        /// Makes Init run at most once even if it is reached again.
        /// </summary>
        private bool _IsFirst = true;

        private System.Action<PvPResultUI.ePvPResultType> OnNotify = null;
        private System.Action<float> OnDisplayTime = null;

        /// <summary>
        /// Callbacks stay null if the UI objects are missing at Awake; StageEnd and UpdatePlaying
        /// then skip notifying.
        /// </summary>
        private void Awake()
        {
            if (null != InGameUI.pvpresultui)
            {
                OnNotify = InGameUI.pvpresultui.OnNotify;
            }
            if (null != InGameUI.pvptimeidpanelui)
            {
                OnDisplayTime = InGameUI.pvptimeidpanelui.OnDisPlayTime;
            }
        }

        // Use this for initialization
        void Start()
        {
            Init();
        }

        private void Init()
        {
            if (_IsFirst == false)
            {
                return;
            }

            _IsFirst = false;

            InitPlayer();
            InitUI();

            // With _iCurIndex still 0, old and new unit are the same: its controller and movement
            // are switched off then on again, and ControlSetting binds UI and camera to it.
            SelectUnit(0);
        }

        private void InitUI()
        {
            if (null != InGameUI.pvpchangeui)
            {
                InGameUI.pvpchangeui.SetActive(false);
            }

            if (null != InGameUI.pvpresultui)
            {
                InGameUI.pvpresultui.SetActive(false);
            }

            // Hidden here so UpdateBegin can show it and UpdateMatch can wait for it to close.
            PvPPanelUI._instance._pvpMatchBeginsUI.SetActive(false);
        }

        private void UpdateBegin()
        {
            // Re-checked every frame; while adjustUI is null or its panel is open, the state stays
            // eBegin.
            if (null != InGameUI.adjustUI && 
                InGameUI.adjustUI._bAdjustPanel == false)
            {
                PvPMatchBeginsUI pvpMatchBeginsUI = PvPPanelUI._instance._pvpMatchBeginsUI;
                if (null != pvpMatchBeginsUI)
                {
                    pvpMatchBeginsUI.SetActive(true);
                    pvpMatchBeginsUI.Init();
                }

                // Advances even when the match-begins UI is null, so UpdateMatch then reads its
                // activeSelf.
                ePvPGameState = EPvPGameState.eMatch;
            }
        }

        private void UpdateMatch()
        {
            // Starting the timer only after the intro UI closes keeps the intro out of the match
            // time.
            if (PvPPanelUI._instance._pvpMatchBeginsUI.gameObject.activeSelf == false)
            {
                _stopWatchTimer.Start(_iTime);
                ePvPGameState = EPvPGameState.ePlaying;
            }
        }

        private void UpdatePlaying()
        {
            // Once CheckPlay reports an end, the state leaves ePlaying, so StageEnd is not called
            // again on later frames; the time display is still pushed this frame.
            if (CheckPlay() == true)
            {
                ePvPGameState = EPvPGameState.eEnd;
            }

            if (OnDisplayTime != null)
            {
                OnDisplayTime(this._stopWatchTimer.GetTimeLeft());
            }
        }

        private void UpdateEnd()
        {
            // After showing the result, _iState is set to 4 so this branch fails on every later
            // frame and the result UI is set up once.
            if (PvPPanelUI._instance._pvpCompleteDefeatUI._iState == 3)
            {
                PvPPanelUI._instance._pvpResultUI.SetResultUI();
                PvPPanelUI._instance._pvpResultUI.SetActive(true);

                PvPPanelUI._instance._pvpCompleteDefeatUI._iState = 4;
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Tab switching works in every state, including before play starts and after it ends.
            if (UnityEngine.Input.GetKeyDown(KeyCode.Tab))
            {
                NextUnit();
            }

            switch (ePvPGameState)
            {
                case EPvPGameState.eBegin:
                    {
                        UpdateBegin();
                    }
                    break;
                case EPvPGameState.eMatch:
                    {
                        UpdateMatch();
                    }
                    break;
                case EPvPGameState.ePlaying:
                    {
                        UpdatePlaying();  
                    }
                    break;
                case EPvPGameState.eEnd:
                    {
                        UpdateEnd();
                    }
                    break;
            }
        }

        [Header("[Controll Unit]")]
        public int _iCurIndex = 0;
        public int _iUnitInstanceID = 0;

        public User _curUser = null;

        /// <summary>
        /// The three checks are independent and can all fire in one frame. If the last enemy and
        /// last ally die together, StageEnd runs with eMissionClear then eMissionFailed, so
        /// OnNotify gets both and _bWin ends false. An empty or all-null enemy list counts as zero
        /// alive and clears at once.
        /// </summary>
        private bool CheckPlay()
        {
            bool bResult = false;
            int iCount = 0;

            for (int i = 0; i < _listEnemyUser.Count; i++)
            {
                if (_listEnemyUser[i] != null && false == _listEnemyUser[i].death)
                {
                    iCount++;
                }
            }

            if (0 == iCount)
            {
                StageEnd(PvPResultUI.ePvPResultType.eMissionClear, true);
                bResult = true;
            }

            iCount = 0;
            for (int i = 0; i < _listPlayerUser.Count; i++)
            {
                if (_listPlayerUser[i] != null && false == _listPlayerUser[i].death)
                {
                    iCount++;
                }
            }

            if (0 == iCount)
            {
                StageEnd(PvPResultUI.ePvPResultType.eMissionFailed, false);
                bResult = true;
            }

            // 타이머 죽으면 실패 판정
            if (null != _stopWatchTimer)
            {
                var fLeftTime = _stopWatchTimer.GetTimeLeft();
                if (fLeftTime == 0)
                {
                    StageEnd(PvPResultUI.ePvPResultType.eTimeOver, false);
                    bResult = true;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Pausing the timer freezes GetTimeLeft, so the displayed time stops at the ending value.
        /// </summary>
        void StageEnd(PvPResultUI.ePvPResultType type, bool bWin)
        {
            this._bWin = bWin;
            this._stopWatchTimer.Pause();

            if (null != OnNotify)
            {
                OnNotify(type);
            }
        }

        private void InitPlayer()
        {
            ChangedToAIControl(_listPlayerUser);
            ChangedToAIControl(_listEnemyUser);
        }

        /// <summary>
        /// Skips null, inactive and GameManager.Player entries, so those entries keep their current
        /// controller.
        /// </summary>
        void ChangedToAIControl(List<User> list)
        {
            User user = null;
            for (int i = 0, count = list.Count; i < count; i++)
            {
                user = list[i];

                if (null == user)
                {
                    continue;
                }

                if (false == user.gameObject.activeSelf)
                {
                    continue;
                }

                if (user == GameManager.Player)
                {
                    continue;
                }

                user.ChangeToAIController();
            }
        }

        /// <summary>
        /// Both _iCurIndex and iIndex must be valid indices, or the lookups throw. If the new unit
        /// is null or inactive, or the old one is null, nothing changes, including _iCurIndex. The
        /// old unit is disabled before the new one is enabled, and both get _vAnalogue reset and
        /// SwitchingControlType called.
        /// </summary>
        public void SelectUnit(int iIndex)
        {
            if (_listPlayerUser.Count == 0)
                return;

            User oldUser = _listPlayerUser[_iCurIndex];
            User newUser = _listPlayerUser[iIndex];

            if (null != newUser && newUser.gameObject.activeSelf && null != oldUser)
            {
                oldUser.controller.enabled = false;
                oldUser.movement.enabled = false;
                oldUser.movement._vAnalogue = Vector2.one;
                oldUser.SwitchingControlType();

                _curUser = newUser;

                this._iCurIndex = iIndex;
                this._iUnitInstanceID = newUser.GetInstanceID();

                newUser.controller.enabled = true;
                newUser.movement.enabled = true;
                newUser.movement._vAnalogue = Vector2.one;
                newUser.SwitchingControlType();

                ControlSetting(newUser);
            }
        }

        private void ControlSetting(User NewUser)
        {
            if (null == NewUser)
            {
                return;
            }

            if (null != InGameUI.controlmanager)
            {
                InGameUI.controlmanager.SetUserController(NewUser.controller);
            }

            GameManager.instance._gunshipObject = NewUser.gameObject;
            // Cleared before the camera is retargeted at the end of this method.
            CameraManager._Instance.CurrentCamera.Clear();

            if (null != NewUser._weaponManager)
            {
                if (null != InGameUI.gunshipWeaponButtonUI)
                {
                    InGameUI.gunshipWeaponButtonUI.SetWeapon(NewUser._weaponManager._listWeapon);
                }

                GameManager.instance._gunshipObject = NewUser.gameObject;
            }

            if (NewUser._radarMgr != null)
            {
                NewUser._radarMgr.SetRadarData();
                NewUser._radarMgr.SetAutoTargetData();
            }

            if (null != InGameUI.autoTargetUI)
            {
                InGameUI.autoTargetUI.Initialize();
            }

            if (null != InGameUI.crosshairUI)
            {
                InGameUI.crosshairUI.SetDefaultPosition();
            }

            // Camera target is set after the weapon, radar and crosshair setup.
            CameraManager._Instance.CurrentCamera.pTarget = NewUser.gameObject;
            NewUser.SetRotationY();
        }

        /// <summary>
        /// Returns false only when NextIndex gives back the current index, meaning the current
        /// entry is the only non-null one, or the list has no non-null entries and the index is 0.
        /// It returns true even when SelectUnit declines an inactive unit, and still clears the
        /// camera effect.
        /// </summary>
        public bool NextUnit()
        {
            int iOldIndex = this._iCurIndex;
            int iNextIndex = NextIndex(this._iCurIndex);
            if (iNextIndex == iOldIndex)
            {
                return false;
            }

            this.SelectUnit(iNextIndex);

            CameraManager._Instance.CurrentCamera.ClearEffect();


            return true;
        }

        /// <summary>
        /// Steps forward with wraparound to the next non-null entry. For [A, null, C], index 2
        /// wraps to 0 (A), and index 0 skips the null at 1 and lands on 2 (C). Inactive or dead
        /// units are not skipped here. The do-while ends because iCount &gt; 0 guarantees a
        /// non-null entry, and with no non-null entries 0 is returned.
        /// </summary>
        private int NextIndex( int iIndex)
        {
            int iNextIndex = 0;

            int iCount = 0;
            for (int i = 0; i < this._listPlayerUser.Count; i++)
            {
                if (null != this._listPlayerUser[i])
                {
                    iCount++;
                }
            }

            if (iCount > 0)
            {
                iNextIndex = iIndex;

                do
                {
                    iNextIndex++;

                    if (iNextIndex >= this._listPlayerUser.Count)
                    {
                        iNextIndex = 0;
                    }
                } while (this._listPlayerUser[iNextIndex] == null);
            }

            return iNextIndex;
        }
    }
}
