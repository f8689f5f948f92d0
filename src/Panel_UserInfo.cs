using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    /// <summary>
    /// Shows the player's level, experience gauge, dollar and gold amounts, and the sub-menu
    /// controls.
    /// </summary>
    public class Panel_UserInfo : UI.Panel
    {
        [SerializeField] float _expAnimTime = 0.3f;
        /// <summary>
        /// Only the experience duration is editable in the inspector; these two are fixed.
        /// </summary>
        float _dollarAnimTime = 1f;
        float _goldAnimTime = 0.5f;

        [Serializable]
        public class Inspactor
        {
            [Header("[UserInfo]")]
            public ImageFillAmount _expGage = null;
            public Text _userLevel = null;
            public NumberText _dollar = null;
            public NumberText _gold = null;
            public AmmoCostTooltipUI _AmmoCostUI = null;

            [Header("[Button]")]
            public Button _goldBtn = null;
            public Button _SubBtn = null;
            public Toggle _SubToggle = null;

            public UIAutoPos _autoPos = null;
            public GameObject _userExpObj = null;
        }

        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        /// <summary>
        /// Profile, dollar and gold handlers are never hooked to a button here, so only the
        /// sub-menu actions fire from this panel.
        /// </summary>
        public Action _onProfileBtn = null;
        public Action _onDollarBtn = null;
        public Action _onGoldBtn = null;
        public Action _onSubMenutBtn = null;
        public Action<bool> _onSubMenutToggle = null;

        public override void Awake()
        {
            base.Awake();

            // The sub-menu button both raises its action and plays the click sound.
            _inspactor._SubBtn.onClick.AddListener(OnSubMenutBtn);

            _inspactor._SubBtn.onClick.AddListener(OnClickSound);

            _inspactor._SubToggle.onValueChanged.AddListener(OnSubMenutToggle);
        }

        /// <summary> 유저정보의 경험치 정보를 출력 </summary>
        public void SetInfo(string name, int level, int exp, int maxExp, int dollar, int gold)
        {
            float fill = 0.0f;
            // Zero experience skips the division, so a zero maxExp gives an empty gauge only when
            // exp is also zero; for example exp 30 of maxExp 120 fills 0.25.
            if ( exp != 0 )
            {
                fill = (float)exp / (float)maxExp;
            }
            _inspactor._expGage.FillAmount(fill);

            _inspactor._userLevel.text = level.ToString();

            _inspactor._dollar.Number(dollar);
            _inspactor._gold.Number(gold);

            // Optional layout helper; it is refreshed after the texts change so it can use their
            // new sizes.
            if (_inspactor._autoPos != null)
            {
                _inspactor._autoPos.UpdateProcess();
            }
        }

       
        /// <summary> 유저 정보 프로퍼티 입력 </summary>
        public void SetProperty(int dollar, int gold)
        {
            // Sets amounts without animation, then refreshes the ammo cost tooltip, which may
            // depend on them.
            _inspactor._dollar.Number(dollar);
            _inspactor._gold.Number(gold);

            _inspactor._AmmoCostUI.UpdateTooltip();
        }

        /// <summary> 유저정보의 경험치 정보를 애니메이션 </summary>
        public void AnimationExp(float from, float to)
        {
            _inspactor._expGage.Animation(from, to, _expAnimTime);
        }

        /// <summary> 경험치 게이지 애니메이션 종료 </summary>
        public void AnimationExp()
        {
            _inspactor._expGage.Animation();
        }

        /// <summary> 달러 애니메이션 진행 </summary>
        public void AnimationDollar(int dollar)
        {
            _inspactor._dollar.Animation(dollar, _dollarAnimTime);
        }

        /// <summary> 달러 애니메이션 진행 </summary>
        public void AnimationDollar(int start, int end)
        {
            _inspactor._dollar.Animation(start, end, _dollarAnimTime);
        }

        /// <summary> 달러 애니메이션 진행 </summary>
        public void AnimationDollar(Action action)
        {
            _inspactor._dollar.Animation(action);
        }

        /// <summary> 골드 애니메이션 진행 </summary>
        public void AnimationGold(int gold)
        {
            _inspactor._gold.Animation(gold, _goldAnimTime);
        }

        /// <summary> 골드 애니메이션 종료 </summary>
        public void AnimationGold()
        {
            _inspactor._gold.Animation(null);
        }


        /// <summary> 유저정보의 "프로필" 버튼을 누를 경우 </summary>
        private void OnProfileBtn()
        {
            _onProfileBtn();
        }

        /// <summary> 유저정보의 "달러" 버튼을 누를 경우 </summary>
        private void OnDollarBtn()
        {
            _onDollarBtn();
        }

        /// <summary> 유저정보의 "골드" 버튼을 누를 경우 </summary>
        private void OnGoldBtn()
        {
            _onGoldBtn();
        }

        /// <summary> 유저정보의 "서브메뉴" 버튼을 누를 경우 </summary>
        private void OnSubMenutBtn()
        {
            _onSubMenutBtn();
        }

        /// <summary> 유저정보의 "서브메뉴" 토글을 누를 경우 </summary>
        private void OnSubMenutToggle(bool state)
        {
            _onSubMenutToggle(state);
        }

        /// <summary>
        /// Toggles the experience object only when its state actually changes.
        /// </summary>
        public void ActiveExpInfo(bool isActive)
        {
            if(_inspactor._userExpObj.activeSelf != isActive)
            {

                _inspactor._userExpObj.SetActive(isActive);
            }
        }

    }
}
