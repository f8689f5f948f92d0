/*
 * Runs the shop panel, which shows at most eight item packs per page. Init stores three controller
 * callbacks, creates one tab, wires the eight inspector pack slots and then opens that tab.
 * Opening a tab calls the tab callback and requests page 0. For each page request, the page
 * delegate returns a list and an inclusive index range; those items fill the slots and any slots
 * left over are cleared. A pack click opens a yes/no box, and only a Yes is passed on to the
 * purchase callback. Init must run first, because Reset and OnChangePageByDelta rely on the
 * delegates and slots it sets up.
 */
using TELRATO.Contents.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    // 포토샵 상점 메인 Panel
    public class Panel_WholeShop : UI.Panel
    {
        /// <summary>
        /// Serialized scene references. ItemPacks must hold at least _packCountPerPage entries,
        /// because Init and UpdateLanguage index it from 0 to 7.
        /// </summary>
        [Serializable]
        public class Inspactor
        {
            [Header("[Image]")]
            public Sprite[] ItemIcons;
            public Sprite[] ItemEffectIcons;
            public Sprite[] ItemPriceIcons;
            /// <summary>
            /// Slot components placed in the scene; only the first eight are used.
            /// </summary>
            public Item_WholeShopPack[] ItemPacks;
            [Header("[Root]")]
            public Transform Tap;
            public Transform ItemPack;
            public Transform TextRoot;
            [Header("[Etc]")]
            public ToggleGroup TapToggleGroup;
            public AmmoCostTooltipUI AmmoCostUI;
            [Header("[Text]")]
            public NumberText GoldText;
            public NumberText DollerText;
            public Text MainTitle;
            public Text MainOKText;
            public Text MainCancelText;
        }

        protected enum EItemPriceType
        {
            Cash   = 0,
            Dollar = 1,
            Gold   = 2,
        }

        protected enum EItemEffectType
        {
            Ammo     = 0,
            Dollar   = 1,
            Exp      = 2,
            Gold     = 3,
            Hp       = 4,
        }

        protected enum EItem
        {
            All      = 0,
            Ammo     = 1,
            Ammo2    = 2,
            AmmoExp  = 3,
            Dollar1  = 4,
            Dollar2  = 5,
            Dollar3  = 6,
            Dollar4  = 7,
            Dollar5  = 8,
            Dollar6  = 9,
            Exp      = 10,
            Gold0    = 11,
            Gold1    = 12,
            Gold2    = 13,
            Gold3    = 14,
            Gold4    = 15,
            Gold5    = 16,
            Gold6    = 17,
            Hp       = 18,
            HpAmmo   = 19,
            HpExp    = 20,
        }

        /// <summary>
        /// Gets the page number and slot count. Returns the shop list and sets startIndex and
        /// endIndex as inclusive positions in that list. Returning null means the page is rejected.
        /// </summary>
        public delegate List<ItemShopData> OnChangePageDelegate(int page, int packCount, ref int startIndex, ref int endIndex);

        /// <summary>
        /// Fixes both the size of the slot array and the number of inspector packs that are wired
        /// and refreshed.
        /// </summary>
        protected const int _packCountPerPage = 8;

        protected Action<int> _onClickTap;
        protected OnChangePageDelegate _onChangePage;
        protected Action<ItemShopData> _onClickShopItem;

        protected bool _isInit = false;
        protected Item_WholeShopPack[] _arrWholeShopPack = new Item_WholeShopPack[_packCountPerPage];
        /// <summary>
        /// The -1 values differ from every valid index, so the first tab click and the first
        /// request for page 0 always pass the change checks.
        /// </summary>
        protected int _curTapIndex = -1;
        protected int _curPageIndex = -1;

        [SerializeField]
        Inspactor _inspactor = new Inspactor();

        /// <summary>
        /// A click on the tab that is already selected does nothing.
        /// </summary>
        protected void OnClickTap(int tapIndex)
        {
            if (_curTapIndex != tapIndex)
            {
                _curTapIndex = tapIndex;
                // The controller is told about the tab before the page is reloaded, so the page
                // delegate sees the new tab's data.
                _onClickTap(tapIndex);

                // 현재 페이지 일단 0으로
                OnChangePage(0);
            }
        }

        protected void OnClickShopItem(ItemShopData shopData, Sprite sprite)
        {
            UIManager.instance._uiResources._click.OncePlay();

            // 구매하시겠습니까?
            // 상품 : [item]
            ItemPackData itemPackData     = TableManager.instance.itemPackTable.Find(shopData.ItemPackIndex);
            // The message comes from the language table; its "[item]" token is swapped for the
            // pack's localized name.
            string       strMessageBoxText = TableManager.instance.language.GetLanguage(404401);

            // If the pack index is not in the table, the message is shown with the token still in
            // it.
            if (itemPackData != null)
            {
                strMessageBoxText = strMessageBoxText.Replace("[item]", TableManager.instance.language.GetLanguage(itemPackData.PackNameStringIndex));
            }

            // The pack's sprite is shown in the box, and the purchase callback runs only when the
            // result is true.
            ContentsManager.instance._messageBoxUI.MessageBoxYesNo(null, strMessageBoxText, (result) =>
            {
                if (result)
                {
                    _onClickShopItem(shopData);
                }
            }, sprite);
        }

        // 새로운 페이지가 요청
        protected void OnChangePage(int page)
        {
            // 유저가 오랜시간 잡고 있다. 뒤로 가기를 계속 누른다 음수가 들어옴
            if (page < 0)
                return;

            // 직전까지의 페이지와 달라진 경우만 갱신
            if (page == _curPageIndex)
                return;

            int startIndex = 0;
            int endIndex = 0;
            List<ItemShopData> shopList = _onChangePage(page, _packCountPerPage, ref startIndex, ref endIndex);
            // Returning here, before _curPageIndex is updated, keeps the old page index, so the
            // next delta is counted from the page still on screen.
            if (shopList == null)
                return;

            _curPageIndex = page;
            int index = startIndex;

            // 페이지가 가지고 있는 패키지 세팅
            for (int packIndex = 0; packIndex < _arrWholeShopPack.Length; packIndex++)
            {
                // endIndex is inclusive. For example, start 0 and end 4 fill slots 0 to 4 with
                // items 0 to 4, and the else branch empties slots 5 to 7.
                if (index <= endIndex)
                {
                    _arrWholeShopPack[packIndex].SetPackData(shopList[index], _inspactor.ItemIcons, _inspactor.ItemEffectIcons, _inspactor.ItemPriceIcons);
                    index++;
                }
                else
                {
                    // Passing null data clears the slot.
                    _arrWholeShopPack[packIndex].SetPackData(null, _inspactor.ItemIcons, _inspactor.ItemEffectIcons, _inspactor.ItemPriceIcons);
                }
            }
        }

        // 텍스트 세팅
        protected void UpdateText()
        {
            // 개인 상점
            _inspactor.MainTitle.text = TableManager.instance.language.GetLanguage(101017);
        }

        /// <summary>
        /// Loads the tab resource and puts it under the Tap root at x = curTapx. It joins the tab
        /// to the toggle group and advances curTapx by 240 for the next tab. If the resource fails
        /// to load, it returns null and leaves curTapx unchanged.
        /// </summary>
        protected Item_WholeShopTap CreateTap(int shopKind, ref float curTapx)
        {
            Item_WholeShopTap wholeShopTap = null;
            GameObject tapItemObject = ResourceManager.instance.LoadResource<GameObject>("ui_Item_WholeShopTap");

            if (tapItemObject != null)
            {
                // worldPositionStays is false, so the anchored position below is measured within
                // the Tap root.
                tapItemObject.transform.SetParent(_inspactor.Tap, false);
                tapItemObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(curTapx, 0);

                wholeShopTap = tapItemObject.GetComponent<Item_WholeShopTap>();
                wholeShopTap._Toggle.group = _inspactor.TapToggleGroup;
                wholeShopTap.Init(shopKind, _inspactor.TextRoot, OnClickTap);

                // 다음 위치 세팅
                curTapx += 240;
            }

            return wholeShopTap;
        }

        // 초기 세팅
        public void Init(WholeShopUI controller, Action<int> onClickTap, OnChangePageDelegate onChangePage, Action<ItemShopData> onClickShopItem)
        {
            // Later calls return at once, so callbacks are not replaced and tabs are not created
            // twice.
            if (_isInit == true)
                return;

            UpdateText();

            _onClickTap      = onClickTap;
            _onChangePage    = onChangePage;
            _onClickShopItem = onClickShopItem;

            // 필요한 탭 갯수 만큼 생성
            int select = 0;
            float curTapx = 0;

            {
                // 기본 상점 외에 다른 상점은 생성하지 않는다.
                 Item_WholeShopTap wholeShopTap = CreateTap(3, ref curTapx);
                wholeShopTap._Toggle.Select();

                {
                    // Matches the shop kind given to CreateTap, so the first OnClickTap opens that
                    // tab.
                    select = 3;
                }
            }

            // 아이템 패키지는 prefab으로 만드는 것이 아니라 inspector에서 등록해준다.
            // prefab으로 만든 것은 Hierarchy 뷰에서 참조를 걸어주어도 prefab 갖다 값을 대입해주므로
            // 계속 비어있는 값으로 참조되어 레퍼런스가 갱신되지 않는다.
            for (int i = 0; i < _packCountPerPage; i++)
            {
                // Each slot reports its clicks to OnClickShopItem, which asks for confirmation.
                _inspactor.ItemPacks[i].Init(OnClickShopItem);
                // 리스트에 아이템패키지 참조를 하나씩 추가한다.
                _arrWholeShopPack[i] = _inspactor.ItemPacks[i];
            }

            // 옵션 > 상점 열기 초기값으로 개인상점 연다.
            OnClickTap(select);

            _isInit = true;
        }

        /// <summary>
        /// Goes back to page 0, but only refreshes if the panel is not already on page 0.
        /// </summary>
        public void Reset()
        {
            OnChangePage(0);
        }

        /// <summary>
        /// From page 2, a delta of -1 requests page 1. From page 0, it requests -1, which
        /// OnChangePage ignores.
        /// </summary>
        public void OnChangePageByDelta(int delta)
        {
            OnChangePage(_curPageIndex + delta);
        }

        // 상품권(Dollar)
        public void UpdateDollarText(int start, int end)
        {
            // Animates the shown number from start to end.
            _inspactor.DollerText.Animation(start, end);
        }

        public void UpdateWholeShopMenu(int /*ignore parameter*/ gold, int dollar)
        {
            _inspactor.DollerText.Number(dollar);       // 소지 상품권 표시

            _inspactor.AmmoCostUI.UpdateTooltip();      // 재장전 버튼의 가격 정보를 만든다
        }

        public void UpdateLanguage()
        {
            UpdateText();

            // Refreshes every slot, including empty ones, after the language changes.
            for (int i = 0; i < _packCountPerPage; i++)
            {
                _inspactor.ItemPacks[i].UpdateText();
            }
        }
    }
}
