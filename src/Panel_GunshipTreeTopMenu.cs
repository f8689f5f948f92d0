/*
 * Top bar for the gunship tree screen with back, hangar, campaign and module buttons and gold and
 * dollar counters. Back goes to _onBackBtn, and each of the other three calls _onMarkBtn with its
 * game mode. Both delegates are invoked without a null check and must be assigned before any
 * click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_GunshipTreeTopMenu : Panel
    {
        [Serializable]
        public class Inspactor
        {
            [Header("[Button]")]
            public Button _back;
            public Button _hangar;
            public Button _campaign;
            public Button _module;

            [Header("[Text]")]
            public NumberText _goldText;
            public NumberText _dollerText;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();

        public System.Action _onBackBtn;
        public System.Action<EGameMode> _onMarkBtn;

        public override void Awake()
        {
            base.Awake();
            _inspactor._hangar.onClick.AddListener(OnHangarBtn);
            // The campaign button is routed through OnPlayBtn, which passes EGameMode.gunshipTree.
            _inspactor._campaign.onClick.AddListener(OnPlayBtn);
            _inspactor._module.onClick.AddListener(OnModuleBtn);
            _inspactor._back.onClick.AddListener(OnBackBtn);
        }

        public void SetGunshipTreeTopMenuInfo(int gold, int dollar)
        {
            // NumberText does the formatting, so the raw amounts are passed.
            _inspactor._goldText.Number(gold);
            _inspactor._dollerText.Number(dollar);
        }

        private void OnBackBtn()
        {
            _onBackBtn();
        }

        private void OnModuleBtn()
        {
            _onMarkBtn(EGameMode.module);
        }

        private void OnPlayBtn()
        {
            _onMarkBtn(EGameMode.gunshipTree);
        }

        private void OnHangarBtn()
        {
            _onMarkBtn(EGameMode.hangarMode);
        }
    }
}
