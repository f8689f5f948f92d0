/*
 * Runs the top bar of the menus: its titles, its place on screen, and the gold and dollar
 * counters. Start records the bar's resting position and shows the inventory amounts. SetGold and
 * SetDollar store the inventory amount as the starting point along with the difference to the new
 * amount, and Update then counts each label over about one second. ChangeMode moves the bar 200
 * units from its resting place and picks titles from the language table.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class TopUI : MonoBehaviour
    {
        public Text mainTitle;
        public Text subTitle;
        public Text goldValue;
        public Text dollarValue;
        public GameObject hiddenObject;

        // 숨기는 위치값 
        private Vector3 _hideTop = new Vector3(0, 200, 0);
        /// <summary>
        /// Local position recorded in Start. ChangeMode offsets from it, so ChangeMode needs Start
        /// to have run first.
        /// </summary>
        Vector3 temp;

        /// <summary>
        /// Animation state for each currency: elapsed time and the difference still to show. A
        /// difference of zero means no animation runs.
        /// </summary>
        private float _fGoldCntAniTime;
        private int _iIncreaseGold;
        private int _iIncreaseDollar;
        private float _fDollarCntAniTime;

        /// <summary>
        /// Amount each counter starts from, read from the inventory by SetGold or SetDollar.
        /// </summary>
        private int _goldValueText;
        private int _dollarValueText;

        private static TopUI _Instance;

        /// <summary>
        /// Returns the instance set in Start, or searches the scene for one when none is held.
        /// </summary>
        public static TopUI instance
        {
            get
            {
                if (null == _Instance)
                {
                    _Instance = FindObjectOfType<TopUI>();

                }
                return _Instance;
            }
        }

        void OnDestroy()
        {
            _Instance = null;
        }

        void Start()
        {
            _Instance = this;
            temp = transform.localPosition;
            goldValue.text = string.Format("{0:N0}", Singleton<InventoryManager>.instance.GetGold());
            dollarValue.text = string.Format("{0:N0}", Singleton<InventoryManager>.instance.GetDollar());
        }

        void Update()
        {
            UpdateValueAni(goldValue, _goldValueText, ref _iIncreaseGold, ref _fGoldCntAniTime);
            UpdateValueAni(dollarValue, _dollarValueText, ref _iIncreaseDollar, ref _fDollarCntAniTime);
        }


        /// <summary>
        /// Shows oriValue plus increseValue times the elapsed seconds, rounded down. Example: +500
        /// after 0.5 s shows the start plus 250. Just after 1 s the product passes 500 and is
        /// clamped to 500, and then the difference and time reset so the animation stops. Negative
        /// differences count down the same way.
        /// </summary>
        private void UpdateValueAni(Text money, int oriValue, ref int increseValue, ref float time)
        {
            if (increseValue != 0)
            {
                time += Time.deltaTime;

                int increaseNumber = Mathf.FloorToInt(increseValue * time);
                if (Mathf.Abs(increaseNumber) > Mathf.Abs(increseValue))
                {
                    increaseNumber = increseValue;
                    increseValue = 0;
                    time = 0;
                }

                money.text = string.Format("{0:n0}", oriValue + increaseNumber);

                if (increseValue == 0)
                    oriValue += increaseNumber;
            }
        }

        /// <summary>
        /// gold is the new total, not an amount to add: the counter runs from the inventory's gold
        /// up to it. Example: inventory 1,000 and gold 1,500 count up by 500. UserData is saved at
        /// once.
        /// </summary>
        public void SetGold(int gold)
        {
            _goldValueText = int.Parse(Singleton<InventoryManager>.instance.GetGold().ToString().Replace(",", string.Empty));
            _iIncreaseGold = gold - _goldValueText;

            Singleton<UserData>.instance.OnSave();
        }

        /// <summary>
        /// Same as SetGold, for the dollar counter.
        /// </summary>
        public void SetDollar(int dollar)
        {
            _dollarValueText = int.Parse(Singleton<InventoryManager>.instance.GetDollar().ToString().Replace(",", string.Empty));
            _iIncreaseDollar = dollar - _dollarValueText;

            Singleton<UserData>.instance.OnSave();
        }

        /// <summary>
        /// Sets the bar's placement first. Menu modes such as the lobby get the lobby title, turn
        /// hiddenObject off and move the bar 200 units up from its resting position. Every other
        /// mode turns hiddenObject on and moves the bar 200 units down.
        /// </summary>
        public void ChangeMode(EGameMode mode)
        {
            switch (mode)
            {
                case EGameMode.lobby:
                case EGameMode.pvp:
                case EGameMode.pvpSelect:
                case EGameMode.module:
                case EGameMode.gunshipTree:
                case EGameMode.gunshipBuy:
                case EGameMode.hangarMode:
                    mainTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Lobby_Lobby);
                    hiddenObject.SetActive(false);
                    transform.localPosition = temp + _hideTop;
                    break;
                default:
                    hiddenObject.SetActive(true);
                    transform.localPosition = temp - _hideTop;
                    break;
            }

            // Overrides the titles for some modes after the first switch, so gunshipTree ends with
            // the gunship tree text as its main title, not the lobby text. Modes not listed keep
            // their current titles.
            switch (mode)
            {
                case EGameMode.campaignEpisode: mainTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Lobby_MainMenuButton_Campaign); break;
                case EGameMode.selectGunship: subTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipSelect_GunshipSelect); break;
                case EGameMode.shop:
                    mainTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Lobby_Profile);
                    subTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipTree_GunshipTree);
                    break;
                case EGameMode.gunshipTree:
                    mainTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipTree_GunshipTree);
                    subTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipTree_GunshipTree);
                    break;
                case EGameMode.gunshipBuy:
                    mainTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipTree_GunshipTree);
                    subTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Lobby_Profile);
                    break;
                case EGameMode.pvp:
                    mainTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Lobby_PvP);
                    subTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Lobby_Profile);
                    break;
                case EGameMode.pvpSelect:
                    mainTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Lobby_PvP);
                    subTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Lobby_Profile);
                    break;
                case EGameMode.hangarMode:
                    mainTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_Main);
                    subTitle.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_Sub);
                    break;
            }
        }

        public void SetSubTitle(EStrIndex eStringIndex)
        {
            subTitle.text = Singleton<TableManager>.instance.language.GetLanguage(eStringIndex);
        }
    }
}
