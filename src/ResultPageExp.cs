/*
 * Fills the post-battle experience page: star rank, gained experience, the player's level bar and
 * the selected unit's rank bar. SetData resets the state, sets the stars and builds one ExpUIData
 * per level crossed, for both player and unit, from the level tables. Initialize caches the unit
 * panels, puts the scene into result mode and sets the state to ProcessUserExp. SetData leaves the
 * state at SetExp, so Initialize has to run after it for anything to be drawn. Update then runs a
 * short state machine that draws the player bar on one frame and the unit bar on the next, each
 * from the last entry of its list, and passes mouse input on through NextMovePageHandler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class ResultPageExp : SlidePanel
    {
        /// <summary>
        /// One image per possible star; SetData turns on the first iRank of them and turns off the
        /// rest.
        /// </summary>
        public Image[] _ImgStar;
        public Text _txtExp;
        public Text _txtPlayerName;
        public Text _txtLevelCurrent;
        public Text _txtExpInfo;
        public Slider _ExpGage;
        public Text _txtLevelNext;

        public Text _txtUnitName;
        public Image _imgRankCurrent;
        public Text _txtRankCurrent;
        public Text _txtRankInfo;
        public Slider _RankGage;
        public Image _imgRankNext;
        public Text _txtRankNext;

        /// <summary>
        /// Found by name under PanelUnitLevel in Initialize and kept afterwards; SetActiveUnit
        /// toggles both.
        /// </summary>
        GameObject _unitCurPanel = null;
        GameObject _unitNextPanel = null;

        

        /// <summary>
        /// Update acts only on ProcessUserExp and ProcessUnitExp; in SetExp and ProcessEnd nothing
        /// is redrawn.
        /// </summary>
        protected enum EState
        {
            None,
            SetExp,
            ProcessUserExp,
            ProcessUnitExp,
            ProcessEnd,
        }
        /// <summary>
        /// Experience for one level in the sequence: _iSourceExp is where the bar starts in that
        /// level, _iDestExp is where it ends, and _iMaxExp is the table requirement for that level.
        /// </summary>
        class ExpUIData
        {
            public int _iSourceExp;
            public int _iDestExp;
            public int _iMaxExp;

            public int _iLevel;
            public float _fStartTime;
            public float _fPrcessTime = 1f;
        }
        


        System.Action _handlerNextMovePage = null;
        /// <summary>
        /// Invoked by OnNextPage and by Update while the mouse is held; a null check is the only
        /// guard, so when it is unset both do nothing.
        /// </summary>
        public System.Action NextMovePageHandler
        {
            get
            {
                return _handlerNextMovePage;
            }
            set
            {
                _handlerNextMovePage = value;
            }
        }

        /// <summary>
        /// Ordered from the starting level to the ending level; null until SetData fills them, and
        /// set back to null at the start of SetData.
        /// </summary>
        System.Collections.Generic.List<ExpUIData> _userExpDatas = null;
        System.Collections.Generic.List<ExpUIData> _unitExpDatas = null;

        EState _state = EState.None;

        public override void Initialize()
        {
            base.Initialize();

            // The child panels are searched only while one of them is still unset, so later calls
            // reuse the cached objects.
            if (_unitCurPanel == null || _unitNextPanel == null)
            {
                Transform unitLevelRoot = Utility.SearchHierarchyForTransform(transform, "PanelUnitLevel");
                if (unitLevelRoot != null)
                {
                    Transform curTrans = null;
                    curTrans = Utility.SearchHierarchyForTransform(unitLevelRoot, "PanelCurrent");
                    if (curTrans != null)
                    {
                        _unitCurPanel = curTrans.gameObject;
                    }
                    curTrans = null;
                    curTrans = Utility.SearchHierarchyForTransform(unitLevelRoot, "PanelNext");
                    if (curTrans != null)
                    {
                        _unitNextPanel = curTrans.gameObject;
                    }
                }
            }

            // Hides the battle HUD, blurs the camera and stops the gunship's movement while the
            // result page is up; ResultPageReward.OnReStart undoes the HUD and blur changes.
            Singleton<InGameUI>.instance.BattleUIVisible = false;

            CameraManager._Instance.SetBlurEnable(true);
            if (CameraManager._Instance.CurrentCamera != null)
            {
                CameraManager._Instance.CurrentCamera.Adjust = true;
            }

            if (GameManager.instance._gunshipObject != null)
            {
                if (GameManager.instance._gunshipObject.GetComponent<User>() != null)
                {
                    if (GameManager.instance._gunshipObject.GetComponent<User>().movement != null)
                    {
                        GameManager.instance._gunshipObject.GetComponent<User>().movement.Reset();
                        GameManager.instance._gunshipObject.GetComponent<User>().movement._bIsMoving = false;
                    }
                }
            }

            // Update picks this up on the next frame; the lists must already be filled by SetData,
            // or the user step finds nothing to show.
            _state = EState.ProcessUserExp;
        }

        /// <summary>
        /// Draws the player bar from the last list entry, which is the level the player ended on.
        /// Example: going from level 3 with 40 exp to level 5 with 10 exp gives entries for levels
        /// 3, 4 and 5, and the bar shows the level-5 entry as "10 / requirement" with 6 as the next
        /// level.
        /// </summary>
        void ProcessUserExp()
        {
            // With no data the player widgets are hidden and the state stays at ProcessUserExp, so
            // Update calls this again on later frames and the unit step is not reached.
            if (_userExpDatas == null ||
                _userExpDatas.Count == 0)
            {
                SetActiveUser(false);
                return;
            }
            SetActiveUser(true);
            ExpUIData curData = _userExpDatas[_userExpDatas.Count - 1];

            // A zero requirement is shown as a full bar reading "0 / 0" with no next level, which
            // also avoids the division by zero in the other branch.
            if (curData._iMaxExp == 0)
            {
                _txtPlayerName.text = Singleton<UserData>.instance.User.Data.nick;
                _txtLevelCurrent.text = string.Format("{0}", curData._iLevel);
                _txtExpInfo.text = "0 / 0";
                _ExpGage.value = 1f;
                if (_txtLevelNext.gameObject.activeSelf)
                {
                    _txtLevelNext.gameObject.SetActive(false);
                }
            }
            else
            {
                _txtPlayerName.text = Singleton<UserData>.instance.User.Data.nick;
                _txtLevelCurrent.text = string.Format("{0}", curData._iLevel);
                _txtExpInfo.text = string.Format("{0} / {1}", curData._iDestExp, curData._iMaxExp);
                _ExpGage.value = (float)curData._iDestExp / (float)curData._iMaxExp;

                if (_txtLevelNext.gameObject.activeSelf == false)
                {
                    _txtLevelNext.gameObject.SetActive(true);
                }

                _txtLevelNext.text = string.Format("{0}", (curData._iLevel + 1));
            }

            _state = EState.ProcessUnitExp;
        }

        /// <summary>
        /// Same layout as the player bar, using the unit's last entry and the name of the currently
        /// selected gunship from the unit table. An empty list hides the unit panels and ends the
        /// sequence.
        /// </summary>
        void ProcessUnitExp()
        {
            if (_unitExpDatas == null ||
                    _unitExpDatas.Count == 0)
            {
                SetActiveUnit(false);
                _state = EState.ProcessEnd;
                return;
            }
            PlayerUnitData unitData = Singleton<TableManager>.instance.playerUnitTable.GetData(Singleton<UserData>.instance.curSelectGunship);

            SetActiveUnit(true);
            _txtUnitName.text = Singleton<TableManager>.instance.language.GetLanguage(unitData.UnitName);
            ExpUIData curData = _unitExpDatas[_unitExpDatas.Count - 1];
            if (curData._iMaxExp == 0)
            {
                _txtRankCurrent.text = string.Format("{0}", curData._iLevel);
                _txtRankInfo.text = "0 / 0";
                _RankGage.value = 1f;
                if (_txtRankNext.gameObject.activeSelf)
                {
                    _txtRankNext.gameObject.SetActive(false);
                }
            }
            else
            {
                _txtRankCurrent.text = string.Format("{0}", curData._iLevel);
                _txtRankInfo.text = string.Format("{0} / {1}", curData._iDestExp, curData._iMaxExp);
                _RankGage.value = (float)curData._iDestExp / (float)curData._iMaxExp;

                _txtRankNext.text = string.Format("{0}", (curData._iLevel + 1));
            }

            _state = EState.ProcessEnd;
        }

        /// <summary>
        /// Resets the state and both lists before rebuilding them, so nothing from an earlier
        /// result is carried over.
        /// </summary>
        public void SetData(int iResultExp,int iRank, int iStartUserLevel, int iStartUserCurExp, int iEndUserLevel, int iEndUserCurExp,
            int iStartUnitLevel, int iStartUnitCurExp, int iEndUnitLevel, int iEndUnitCurExp)
        {
            _state = EState.SetExp;
            _userExpDatas = null;
            _unitExpDatas = null;

            _txtExp.text = string.Format("{0}", iResultExp);

            // The first loop enables stars 0 to iRank-1 and the second disables the rest. With
            // iRank 2 and three images, stars 0 and 1 show and star 2 is hidden. The first loop
            // indexes _ImgStar directly, so iRank has to stay within its length.
            int index = 0;
            for (; index < iRank; index++)
            {
                _ImgStar[index].enabled = true;
            }
            for (int nCount = _ImgStar.Length; index < nCount; index++)
            {
                _ImgStar[index].enabled = false;
            }

            SetExpDatas(iStartUserLevel, iStartUserCurExp, iEndUserLevel, iEndUserCurExp,
                iStartUnitLevel, iStartUnitCurExp, iEndUnitLevel, iEndUnitCurExp);
        }

        /// <summary>
        /// Builds one entry per level from start to end inclusive and skips levels the table does
        /// not return. Each entry defaults to a full bar from 0 to the requirement. The start level
        /// instead begins at the starting exp, and the end level stops at the ending exp.
        /// </summary>
        void SetExpDatas(int iStartUserLevel, int iStartUserCurExp, int iEndUserLevel, int iEndUserCurExp,
            int iStartUnitLevel, int iStartUnitCurExp, int iEndUnitLevel, int iEndUnitCurExp)
        {
            _userExpDatas = new System.Collections.Generic.List<ExpUIData>();
            for (int iLoop = iStartUserLevel; iLoop <= iEndUserLevel; ++iLoop)
            {
                UserLevelData data = Singleton<TableManager>.instance.userLevelTable.Find(iLoop);
                if (data != null)
                {
                    ExpUIData expData = new ResultPageExp.ExpUIData();
                    expData._iLevel = iLoop;
                    expData._iDestExp = expData._iMaxExp = data.RequiredUserExpValue;
                    expData._iSourceExp = 0;
                    // When the level did not change there is a single entry running from the
                    // starting exp to the ending exp, for example 40 to 90 of 200.
                    if (iStartUserLevel == iEndUserLevel)
                    {
                        expData._iSourceExp = iStartUserCurExp;
                        expData._iDestExp = iEndUserCurExp;
                    }
                    else
                    {
                        if (iLoop == iStartUserLevel)
                        {
                            expData._iSourceExp = iStartUserCurExp;
                        }
                        if (iLoop == iEndUserLevel)
                        {
                            expData._iDestExp = iEndUserCurExp;
                        }
                    }
                    _userExpDatas.Add(expData);
                }
            }

            _unitExpDatas = new System.Collections.Generic.List<ExpUIData>();
            // If the selected gunship is not found, no unit entries are built, and the empty list
            // makes ProcessUnitExp hide the unit panels.
            PlayerUnitData unitData = Singleton<TableManager>.instance.playerUnitTable.GetData(Singleton<UserData>.instance.curSelectGunship);

            if (unitData != null)
            {
                for (int iLoop = iStartUnitLevel; iLoop <= iEndUnitLevel; ++iLoop)
                {
                    // The level number indexes the unit's level group array, so every level from
                    // start to end has to be a valid index into it.
                    PlayerUnitLevelData data = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(unitData.PlayerUnitLevelGroupIndexs[iLoop]);
                    if (data != null)
                    {
                        ExpUIData expData = new ResultPageExp.ExpUIData();
                        expData._iLevel = iLoop;
                        expData._iDestExp = expData._iMaxExp = data.RequiredExpValue;
                        expData._iSourceExp = 0;
                        if (iStartUnitLevel == iEndUnitLevel)
                        {
                            expData._iSourceExp = iStartUnitCurExp;
                            expData._iDestExp = iEndUnitCurExp;
                        }
                        else
                        {
                            if (iLoop == iStartUnitLevel)
                            {
                                expData._iSourceExp = iStartUnitCurExp;
                            }
                            if (iLoop == iEndUnitLevel)
                            {
                                expData._iDestExp = iEndUnitCurExp;
                            }
                        }
                        _unitExpDatas.Add(expData);
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides all player widgets together and calls SetActive only on those whose state
        /// differs.
        /// </summary>
        void SetActiveUser(bool active)
        {
            if (_txtPlayerName.gameObject.activeSelf != active)
            {
                _txtPlayerName.gameObject.SetActive(active);
            }
            if (_txtLevelCurrent.gameObject.activeSelf != active)
            {
                _txtLevelCurrent.gameObject.SetActive(active);
            }
            if (_txtExpInfo.gameObject.activeSelf != active)
            {
                _txtExpInfo.gameObject.SetActive(active);
            }
            if (_ExpGage.gameObject.activeSelf != active)
            {
                _ExpGage.gameObject.SetActive(active);
            }
            if (_txtLevelNext.gameObject.activeSelf != active)
            {
                _txtLevelNext.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Unit counterpart of SetActiveUser, covering both rank panels and the rank gauge.
        /// </summary>
        void SetActiveUnit(bool active)
        {
            if (_unitCurPanel.activeSelf != active)
            {
                _unitCurPanel.SetActive(active);
            }
            if (_unitNextPanel.activeSelf != active)
            {
                _unitNextPanel.SetActive(active);
            }
            if (_RankGage.gameObject.activeSelf != active)
            {
                _RankGage.gameObject.SetActive(active);
            }
            
        }

        public void OnNextPage() {
            if (NextMovePageHandler != null)
            {
                NextMovePageHandler();
            }
        }	
		
		// Update is called once per frame
		void Update () {

            // This fires on every frame the left button is held, not only on the frame it is
            // pressed.
            if (UnityEngine.Input.GetMouseButton(0) && NextMovePageHandler != null)
            {
                NextMovePageHandler();
            }

            switch (_state)
            {
                case EState.ProcessUserExp:
                    {
                        ProcessUserExp();
                        break;
                    }
                case EState.ProcessUnitExp:
                    {
                        ProcessUnitExp();
                        break;
                    }
            }
        }
    }//end ResultPageExp
}//end IXRENIX
