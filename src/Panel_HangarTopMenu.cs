/*
 * Hangar top menu. Awake wires the back button to _onBackBtn and the hangar, tree and module
 * buttons to _onMarkBtn with their matching game mode. SetCampaignTopMenuInfo updates the gold and
 * dollar counters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_HangarTopMenu : UI.Panel
    {
        // -----------------------------------------
        // Inspactor	: UI 연결 정보
        // -----------------------------------------
        [System.Serializable]
        public class Inspactor
        {
            [Header("[Button]")]
            public Button _back;
            public Button _hangar;
            public Button _tree;
            public Button _module;
            [Header("[Text]")]
            public NumberText _tokenText;
            public NumberText _goldText;
            public NumberText _dollerText;
        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        // 뒤로가기 버튼
        public System.Action _onBackBtn;
        // 모드 변경 버튼
        public System.Action<EGameMode> _onMarkBtn;

        // 버튼들에 함수 연결
        public override void Awake()
        {
            base.Awake();

            // Listeners are added once in Awake, after base.Awake. Both callbacks are read at
            // click time, so they must be assigned before the first click.
            _inspactor._hangar.onClick.AddListener(OnHangarBtn);
            _inspactor._tree.onClick.AddListener(OnTreeBtn);            
            _inspactor._module.onClick.AddListener(OnModuleBtn);
            _inspactor._back.onClick.AddListener(OnBackBtn);            
        }

        public void SetCampaignTopMenuInfo(int seToken, int gold, int dollar)
        {
            _inspactor._goldText.Number(gold);
            _inspactor._dollerText.Number(dollar);
        }
        

        // 백버튼 클릭시 이전 화면으로 이동
        private void OnBackBtn()
        {
            _onBackBtn();
        }
        
        // 모듈 버튼
        private void OnModuleBtn()
        {            
            // Each mark button maps to one mode: module to module, tree to gunshipTree and hangar
            // to hangarMode.
            _onMarkBtn(EGameMode.module);
        }

        // 트리 버튼
        private void OnTreeBtn()
        {
            _onMarkBtn(EGameMode.gunshipTree);
        }

        // 행거 버튼
        private void OnHangarBtn()
        {
            _onMarkBtn(EGameMode.hangarMode);
        }
    }
}
