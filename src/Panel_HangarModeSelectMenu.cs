/*
 * Hangar mode menu. Awake binds the Button on slot 0 to weapon setting and the Button on slot 1 to
 * gunship setting, and each click plays the click sound and passes its mode to _onSelectMode.
 */
namespace TELRATO
{
    using UnityEngine;
    using UnityEngine.UI;
    using System;

    public class Panel_HangarModeSelectMenu : UI.Panel
    {
        // 게임모드 선택 버튼
        public Action<EGameMode> _onSelectMode;

        // -----------------------------------------
        // Inspactor	: UI 연결 정보
        // -----------------------------------------
        [System.Serializable]
        public class Inspactor
        {
            public Item_HangarModeSelectSlot[] _item;           // 슬롯
        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();
        
        // 버튼 리스트 연결하기
        public override void Awake()
        {
            // _item needs at least two entries, each with a Button component, or these lookups
            // throw.
            base.Awake();

            // 무기 셋팅 버튼 
            _inspactor._item[0].GetComponent<Button>().onClick.AddListener(() =>
            {
                // The sound plays before the mode callback runs.
                OnClickSound();
                OnSelectMode(EGameMode.hangarWeaponSetting);
            });
            // 건십 관리 버튼
            _inspactor._item[1].GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickSound();
                OnSelectMode(EGameMode.hangarGunshipSetting);
            });

        }

        public void OnSelectMode(EGameMode mode)
        {
            _onSelectMode(mode);            
        }

        // 슬롯 데이터 셋팅해주기
        public void Set(int index, string modeName, string title)
        {
            // index picks the slot, and the name and title go straight to that slot.
            _inspactor._item[index].Set(modeName, title);
        }
    }
}
