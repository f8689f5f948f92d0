namespace TELRATO
{
    using UnityEngine;
    using UnityEngine.UI;
    using System;

    /// <summary>
    /// Page view of owned weapons. Paging is delegated: the owner must assign _leftPage and
    /// _rightPage before either button is clicked, since they are invoked without a null check.
    /// </summary>
    public class Panel_HangarGunshipHaveItemPage : UI.Panel
    {
        // page 왼쪽 버튼 
        public Action _leftPage;
        // page 오른쪽 버튼 
        public Action _rightPage;
        

        // -----------------------------------------
        // Inspactor	: UI 연결 정보
        // -----------------------------------------
        [System.Serializable]
        public class Inspactor
        {
            // 페이지 넘기기 버튼
            public Button _leftPageButton;
            public Button _rightPageButton;

            // 페이자 넘버 텍스트
            public Text _pageText;

            // 아이템 슬롯
            public Item_HangarWeaponButton[] _hangarWeaponSlot;
        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        public override void Awake()
        {
            base.Awake();

			// Navigation listeners are added before the sound listeners, so each click runs the
			// page callback first and the click sound second.
			_inspactor._leftPageButton.onClick.AddListener(OnLeftPage);
			_inspactor._rightPageButton.onClick.AddListener(OnRightPage);

			_inspactor._leftPageButton.onClick.AddListener(OnClickSound);
			_inspactor._rightPageButton.onClick.AddListener(OnClickSound);
        }

        // 페이지 양 옆에 있는 버튼 활성화 설정 해주는 메서드
        public void SetLeftButtonEnable(bool isEnable)
        {
            // Lets the owner disable a page arrow at the first or last page; the panel itself does
            // not know the page count.
            _inspactor._leftPageButton.interactable = isEnable;
        }
        public void SetRightButtonEnable(bool isEnable)
        {
            _inspactor._rightPageButton.interactable = isEnable;
        }
        // 보유한 페이지 정보를 셋팅
        public void SetPageData(string pageText)
        {
            // The text is shown as given; the caller formats the page number.
            _inspactor._pageText.text = pageText;
        }

        // 좌측 우측 페이지 이동 버튼
        public void OnLeftPage()
        {
            _leftPage();
        }
        public void OnRightPage()
        {
            _rightPage();
        }

        // 아이템 하나당 칸의 정보
        public void SetSlotData(int index, WeaponElem weaponIndex, int iconKind, int iconImage, EWeaponIconType typeImage, int tire, bool isEquip, string gunshipName)
        {
            // Index must be within the serialized slot array; out-of-range values throw.
            _inspactor._hangarWeaponSlot[index].Set(weaponIndex, iconKind, iconImage, typeImage, tire, isEquip, gunshipName);
        }
        // 토글을 가져오는 메서드. 선택된 슬롯에 원하는 세팅을 할 수 있게 외부에서 가져옴
        public ToggleCustom GetToggle(int index)
        {
            // Exposes the slot toggle so the caller can attach selection handling or set focus
            // from outside.
            return _inspactor._hangarWeaponSlot[index]._toggle;
        }
        // 선택된 아이템의 고유번호를 가져오기 위한 메서드
        public WeaponElem GetWeaponIndex(int index)
        {
            // Returns whatever element was last passed to SetSlotData for this slot.
            return _inspactor._hangarWeaponSlot[index]._weaponIndex;
        }

    }

}
