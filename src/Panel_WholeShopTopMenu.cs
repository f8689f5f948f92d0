/*
 * Top menu bar whose buttons pass clicks on to callbacks set by its owner. Awake adds the button
 * listeners. The owner must set _onBackBtn and _onMarkBtn before any click, because the handlers
 * call them without a null check. SetGunshipTreeTopMenuInfo writes the gold and dollar counts.
 */
using TELRATO.Contents.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_WholeShopTopMenu : UI.Panel
    {
        [Serializable]
        public class Inspactor
        {
            [Header("[Button]")]
            public Button _back;
            public Button _hangar;
            public Button _gunshiptree;
            public Button _module;
            [Header("[Text]")]
            public NumberText _goldText;
            public NumberText _dollerText;
        }

        public Action  _onBackBtn;
        /// <summary>
        /// Gets the mode chosen by a button: module, gunship tree or hangar.
        /// </summary>
        public Action<EGameMode> _onMarkBtn;

        [SerializeField]
        Inspactor _inspactor = new Inspactor();

        public override void Awake()
        {
            base.Awake();

            _inspactor._hangar.onClick.AddListener(OnHangarBtn);
            _inspactor._gunshiptree.onClick.AddListener(OnGunshipTreeBtn);
            _inspactor._module.onClick.AddListener(OnModuleBtn);
            _inspactor._back.onClick.AddListener(OnBackBtn);
        }

        /// <summary>
        /// Sets both numbers directly, with no animation.
        /// </summary>
        public void SetGunshipTreeTopMenuInfo(int gold, int dollar)
        {
            _inspactor._goldText.Number(gold);
            _inspactor._dollerText.Number(dollar);
        }

        void OnBackBtn()
        {
            _onBackBtn();
        }

        void OnModuleBtn()
        {
            _onMarkBtn(EGameMode.module);
        }

        void OnGunshipTreeBtn()
        {
            _onMarkBtn(EGameMode.gunshipTree);
        }

        void OnHangarBtn()
        {
            _onMarkBtn(EGameMode.hangarMode);
        }
    }
}
