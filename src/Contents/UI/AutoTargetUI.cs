/*
 * Shows up to ten auto-target markers on a popup panel, fed by the AutoTargetCalculate component
 * on the gunship object. The first Show finds that component and builds a fixed pool of items
 * under the panel's Space. Every late update copies each calculator entry into the pool slot given
 * by its ItemIndex and clears the rest. Clear drops both the component and the pool, so the next
 * Show builds them again.
 */
using System.Collections.Generic;
using TELRATO;
using TELRATO.Contents.UI;
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class AutoTargetUI : TELRATO.UI.Base<Panel_AutoTarget>
    {
        AutoTargetCalculate _autoTargetCalc = null;
        List<AutotargetItem> _listAutoTargetItem = new List<AutotargetItem>();
        /// <summary>
        /// Pool size; every ItemIndex from the calculator must be below it, or the list lookup in
        /// LateUpdateFromPanel throws.
        /// </summary>
        int _autoTargetMaxCount = 10; // 최대개수

        public AutoTargetUI()
        {
            this.panelName = "ui_Panel_AutoTarget";
            this.panelVRName = "ui_Panel_AutoTarget_WS";
            this.layerName = "Popup";
        }

        public override void Show()
        {
            base.Show();

            if (_autoTargetCalc == null)
            {
                // Init runs only while no calculator is cached, so the pool is built once per Show
                // that follows construction or Clear.
                _autoTargetCalc = GameManager.instance._gunshipObject.GetComponent<AutoTargetCalculate>();
                Init();
            }
        }

        void Init()
        {
            if (_panel.Space != null)
            {
                // 초기화
                _listAutoTargetItem.Clear();

                AutotargetItem template = Singleton<ResourceManager>.instance.LoadResource<AutotargetItem>("ui_AutoTargetItem", false, false);
                template.gameObject.SetActive(false);

                // Max값만큼 생성 후 최초에는 안보이게 한다
                for (int i = 0; i < _autoTargetMaxCount; ++i)
                {
                    AutotargetItem item = Singleton<ResourceManager>.instance.LoadResourceByObject<AutotargetItem>(template, true);
                    item.transform.SetParent(_panel.Space.transform);
                    // SetParent keeps world scale by default, so local scale is reset to keep
                    // items at unit scale under the panel.
                    item.transform.localScale = new Vector3(1f, 1f, 1f);
                    _listAutoTargetItem.Add(item);
                }
            }
        }

        public override void LateUpdateFromPanel()
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }

            if (_autoTargetCalc == null)
            {
                return;
            }

            int count = 0;
            AutoTargetData data = null;

            // Table Data Target
            using (Dictionary<int, AutoTargetData>.Enumerator enumerator = _autoTargetCalc.AutoTargetDataList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    data = enumerator.Current.Value;

                    // Slots are chosen by ItemIndex while count only tallies entries, and the loop
                    // below clears from count upward, so used indices must run from 0 to count-1;
                    // e.g. three entries fill slots 0 to 2 and slots 3 to 9 are cleared.
                    AutotargetItem item = _listAutoTargetItem[data.ItemIndex];
                    item.SetAutotargetItem(data);
                    ++count;
                }
            }

            // 못쓴 녀석들 초기화
            for (int i = count; i < _autoTargetMaxCount; ++i)
            {
                _listAutoTargetItem[i].Clear();
            }
        }

        public void SetTargetHPUnit(Unit unit)
        {
            if (_panel == null)
            {
                return;
            }

            _panel.SetTargetHPUnit(unit);
        }

        public void AttachTargetHp(TargetHpUI hpUI)
        {
            hpUI.transform.SetParent(_panel.Space.transform);
        }

        public override void Clear()
        {
            _autoTargetCalc = null;
            _listAutoTargetItem.Clear();
        }
    }
}
