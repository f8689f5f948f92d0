/*
 * Drives the end-of-stage result screen. SetResult shows the success or failure group and hides
 * the reward, experience and unlock sections and their buttons. ShowExpBox plays an animation
 * curve and then reveals the experience box. ShowRewardUI swaps to the reset reward boxes, and
 * UnlockUI swaps to the unlock notice. Setters fill the texts and bars for user and unit
 * experience, money, mission award and weapon cost. Reward box clicks go out through
 * _itemSelectAction, and menu choices go through the one-shot _onMenuButtonClick.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace TELRATO
{
    public class Panel_InGameResult : TELRATO.UI.Panel
    {
        /// <summary>
        /// Only _ExpSound and _RewardSound are tested for null before use, so every other reference
        /// here must be assigned in the inspector.
        /// </summary>
        [System.Serializable]
        private class Inspector
        {
            public GameObject _resultRoot;
            public GameObject _resultSuccessGroupRoot;
            public GameObject _resultFailGroupRoot;

            public GameObject _rewardRoot;
            public GameObject _expRoot;
            public GameObject _unlock;

            public GameObject _buttons_reward;
            public GameObject _buttons_exp;
            public GameObject _buttons_unlock;
            public GameObject _button_RewardNext;

            public Image _UserLevel;
            public Image _UnitLevel;
            public Image _IconLevel;

            public Text _TextUserLevel;
            public Text _TextUserExp;
            public Text _TextUnitExp;

            public Text _TextAwardValue;
            public Text _TextMissionValue;
            public Text _TextWeaponValue;
            public Text _TextButton;
            public Text _TextUnlockTitle;
            public Text _TextUnlockNoti;
            public Text _TextExplain;

            public Animation _RewardAnimation;
            public UIAnimationCurve _AniCurveSuccess;
            public UIAnimationCurve _AniCurveFail;
            public Item_RewardBoxSlot[] _rewardBoxSlot;

            public AnimationEventer _aniEventer;
            public GameObject _RewardSound;
            public GameObject _HighlightSound;
            public GameObject _ExpSound;
            public GameObject _Fx;
        }

        //----------------------------------

        public Action<int> _itemSelectAction;
        /// <summary>
        /// OnMenuButtonClick clears this after its first invocation, so callers must assign it
        /// again for each result screen.
        /// </summary>
        public Action<int> _onMenuButtonClick;
        bool _select = false;

        [Header("Panel_InGameResult")]
        [SerializeField]
        private Inspector _inspector = new Inspector();

        public override void Awake()
        {
            base.Awake();

            for (int i = 0; i < _inspector._rewardBoxSlot.Length; ++i)
            {
                // The loop index is copied into a local so that each listener captures its own
                // slot number. Capturing i itself would make every listener report Length, because
                // a for loop shares one variable across iterations. The listeners invoke
                // _itemSelectAction directly, so it must be set before any box is clicked.
                int selectIndex = i;
                _inspector._rewardBoxSlot[i].GetSelectedTarget().onClick.AddListener
                (
                    () => { _itemSelectAction(selectIndex); }
                );
            }
        }

        public void PlaySoundExp()
        {
            if (_inspector._ExpSound != null)
                SoundManager.instance.Play(_inspector._ExpSound.name);
        }

        public void SetResult(bool success)
        {
            _inspector._resultRoot.SetActive(true);
            _inspector._rewardRoot.SetActive(false);
            _inspector._expRoot.SetActive(false);
            _inspector._unlock.SetActive(false);

            _inspector._buttons_reward.SetActive(false);
            _inspector._buttons_exp.SetActive(false);
            _inspector._buttons_unlock.SetActive(false);

            if (success)
            {
                _inspector._resultSuccessGroupRoot.SetActive(true);
                _inspector._resultFailGroupRoot.SetActive(false);
            }
            else
            {
                _inspector._resultSuccessGroupRoot.SetActive(false);
                _inspector._resultFailGroupRoot.SetActive(true);
            }

            // The same success flag that picks the visible group also picks which result screen is
            // logged.
            AnalysisController.instance.LogScreen(success ?  AnalysisController.EScreen.InGame_Result_Success : AnalysisController.EScreen.InGame_Result_Failed);  
            
        }

        /// <summary>
        /// Both curves play clip 0 and call the private ShowExpBox overload when done, so the
        /// experience box appears only after the curve finishes.
        /// </summary>
        public void ShowExpBox(bool success)
        {
            _inspector._rewardRoot.SetActive(false);
            _inspector._TextButton.gameObject.SetActive(false);

            if( success ) _inspector._AniCurveSuccess.Play(0, ShowExpBox);
            else _inspector._AniCurveFail.Play(0, ShowExpBox);
            
        }

        private void ShowExpBox()
        {            
            _inspector._expRoot.SetActive(true);
        }

        public void ShowRewardUI()
        {
            
            _inspector._expRoot.SetActive(false);
            _inspector._rewardRoot.SetActive(true);

            // The first reward slot's button becomes _selectable before SelectableBaseObj runs, so
            // an empty _rewardBoxSlot array throws here.
            _selectable = _inspector._rewardBoxSlot[0].GetSelectedTarget();
            SelectableBaseObj();

            int rewardItemCount = _inspector._rewardBoxSlot.Length;
            for (int i = 0; i < rewardItemCount; ++i)
            {
                _inspector._rewardBoxSlot[i].ResetItem();               
            }
        }

        public void UnlockUI()
        {
            _inspector._rewardRoot.SetActive(false);
            _inspector._unlock.SetActive(true);
        }

        /// <summary>
        /// Reads the speed of the reward animation's current clip state. It returns true while that
        /// state plays at a non-zero speed and false once the speed is set to 0.
        /// </summary>
        public bool IsShowRewardUI()
        {
            return _inspector._RewardAnimation[_inspector._RewardAnimation.clip.name].speed != 0.0f;
        }

        public void SetRewardIcon(int buttonIndex, EItemType awardItemType, int spriteIndex, int valueCount, bool selectBox, string itemName)
        {
            _inspector._rewardBoxSlot[buttonIndex].SetBoxInfo(awardItemType, spriteIndex, valueCount, selectBox, itemName);
        }


        /// <summary>
        /// The current experience is shown in white rich text, and the bar fill is exp divided by
        /// maxExp as floats. For example, exp 30 and maxExp 120 give "30/120" and a fill of 0.25.
        /// </summary>
        public void SetUserInfo(int lv, int exp, int maxExp)
        {
            _inspector._TextUserExp.text = string.Format("<color=#FFFFFF>{0}</color>/{1}", exp.ToString(), maxExp);
            _inspector._TextUserLevel.text = string.Format("User Lv.<color=#FFFFFF>{0}</color>", lv);
            _inspector._UserLevel.fillAmount = (float)exp / (float)maxExp;

        }

        public void SetUnitInfo(int lv, int exp, int maxExp)
        {
            _inspector._TextUnitExp.text = string.Format("{0}/{1}", exp.ToString(), maxExp);
            _inspector._UnitLevel.fillAmount = (float)exp / (float)maxExp;


        }

        public void SetAwardMoney(int money)
        {
            _inspector._TextAwardValue.text = money.ToString();
        }

        /// <summary>
        /// Joins both numbers into one label, so award 50 and itemAward 3 show as "50 +3".
        /// </summary>
        public void SetMissionAward(int award, int itemAward)
        {
            string itemCounts = award.ToString() + " +" + itemAward.ToString();
            _inspector._TextMissionValue.text = itemCounts;
        }

        public void SetWeaponCost(int cost)
        {
            _inspector._TextWeaponValue.text = cost.ToString();
        }
        public void OnItemBoxClick(int index)
        {
            if (_itemSelectAction != null)
                _itemSelectAction(index);

        }

        /// <summary>
        /// Fires the callback once and then clears it, so later clicks do nothing until a new
        /// callback is assigned.
        /// </summary>
        public void OnMenuButtonClick(int index)
        {

            if (_onMenuButtonClick != null)
            {
                _onMenuButtonClick(index);
                _onMenuButtonClick = null;
            }
        }

        /// <summary>
        /// Index 1 shows the experience buttons and hides the explanation text. Index 2 shows the
        /// reward buttons and hides RewardNext when the campaign stage equals 10. Index 3 shows the
        /// unlock buttons, and any other index changes nothing.
        /// </summary>
        public void OnShowButtons(int index)
        {
            GameObject _buttons = null;
            switch(index)
            {
                case 1:
                    _buttons = _inspector._buttons_exp;
                    if (_inspector._TextExplain.gameObject.activeSelf) _inspector._TextExplain.gameObject.SetActive(false);
                    break;
                case 2:
                    _buttons = _inspector._buttons_reward;
                    if (CampaignManager.instance.stage == 10) _inspector._button_RewardNext.SetActive(false);
                    break;
                case 3:
                    _buttons = _inspector._buttons_unlock;
                    break;
            }

            if (_buttons != null)
            {
                if (!_buttons.activeSelf)
                {
                    _buttons.SetActive(true);
                }
            }
        }

        public void PlaySoundSelect()
        {

            _select = true;
            if (_inspector._RewardSound != null)
                SoundManager.instance.Play(_inspector._RewardSound.name);
        }

        /// <summary>
        /// Loads a new effect by the name of the _Fx object and parents it under the chosen slot.
        /// It then resets local position, scale and rotation so the effect sits at the slot's
        /// origin at unit size.
        /// </summary>
        public void PlayEffectSelect(int index)
        {
            GameObject eff = ResourceManager.instance.LoadResource<GameObject>(_inspector._Fx.name, true);
            eff.transform.SetParent(_inspector._rewardBoxSlot[index].transform);
            eff.transform.localPosition = Vector3.zero;
            eff.transform.localScale = Vector3.one;
            eff.transform.localRotation = Quaternion.identity;

        }

        public void OnEndAniMation()
        {
            _inspector._aniEventer.OnPlay();
        }

        public void SetIconLevel(int Lv)
        {
            // Lv indexes the shared level sprite array directly, so it must lie within that
            // array's bounds.
            _inspector._IconLevel.sprite = UIManager.instance._uiResources._spriteLevel[Lv];
        }

        public void SetUnlockData(string title, string noti)
        {
            _inspector._TextUnlockTitle.text = title;
            _inspector._TextUnlockNoti.text = noti;
        }
    }
}
