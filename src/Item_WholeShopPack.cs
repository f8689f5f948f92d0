/*
 * Shows one shop pack entry. Awake must run first, because it builds three effect slots from the
 * serialized image and text arrays. Init stores the click callback once. SetPackData looks up the
 * pack row, fills price, icon and effect slots, and enables the button only when both the shop
 * data and the row exist. A click hands the stored shop data and the current icon sprite to the
 * callback, and UpdateText reads the language string for the name index that SetPackData set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
public class Item_WholeShopPack : MonoBehaviour
{
    [SerializeField] protected Button _button = null;
    [SerializeField] protected RectTransform _rectTransform = null;

    [SerializeField] protected Text _name = null;
    [SerializeField] protected Image _icon = null;
    [SerializeField] protected Image _priceKind = null;
    [SerializeField] protected Text _price = null;
    [SerializeField] protected Image[] _effectImages = null;
    [SerializeField] protected Text[] _effectTexts = null;

    protected int _nameStringIndex = 0;
    protected ItemShopData _itemShopData = null;
    protected Action<ItemShopData, Sprite> _callBack = null;
    protected bool _isInit = false;

    protected static float[] _arrEffectIconX = new float[] { -24.5f, -15.5f, 6.5f };

    protected class EffectData
    {
        public Image _Type;
        public Text _Count;
    }
    protected List<EffectData> _listEffectData = new List<EffectData>();

    protected void Awake()
    {
        _button.onClick.AddListener(OnClickItem);
        // Pairs image and text by index, so both serialized arrays need at least three entries.
        for (int i = 0; i < 3; ++i)
        {
            EffectData effectData = new EffectData();
            effectData._Type = _effectImages[i];
            effectData._Count = _effectTexts[i];
            _listEffectData.Insert(_listEffectData.Count, effectData);
        }
    }

    protected void OnClickItem()
    {
        if (_callBack != null)
        {
            _callBack(_itemShopData, _icon.sprite);
        }
    }

    protected void SetButtonState(bool on)
    {
        // Writes interactable only when it differs, then shows or hides every effect slot to
        // match.
        if (_button.interactable != on)
        {
            _button.interactable = on;
        }
        SetScaleAll(on);
    }

    protected void SetScaleAll(bool on)
    {
        int i = 0, cnt = _listEffectData.Count;
        for (; i < cnt; ++i)
        {
            SetScale(_listEffectData[i], on);
        }
    }

    /// <summary>
    /// Hides a slot by scaling its icon and count to zero instead of deactivating the objects.
    /// </summary>
    protected void SetScale(EffectData data, bool on)
    {
        if (on)
        {
            data._Count.rectTransform.localScale = new Vector3(1f, 1f, 1f);
            data._Type.rectTransform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            data._Count.rectTransform.localScale = new Vector3(0f, 0f, 0f);
            data._Type.rectTransform.localScale = new Vector3(0f, 0f, 0f);
        }
    }

    public void Init(Action<ItemShopData, Sprite> callBack)
    {
        // Init runs once; later calls are ignored and keep the first callback.
        if (_isInit)
            return;

        _callBack = callBack;
        // The entry starts disabled with its slots hidden until SetPackData succeeds.
        SetButtonState(false);

        _isInit = true;
    }

    public void UpdateText()
    {
        _name.text = Singleton<TableManager>.instance.language.GetLanguage(_nameStringIndex);
    }

    public void SetPackData(ItemShopData itemShopData, Sprite[] icons, Sprite[] effectIcons, Sprite[] priceIcons)
    {
        _itemShopData = itemShopData;
        // A null shop data or a missing pack row disables the entry but leaves the earlier texts
        // and sprites in place.
        if (_itemShopData == null)
        {
            SetButtonState(false);
            return;
        }

        ItemPackData itemPackData = Singleton<TableManager>.instance.itemPackTable.Find(_itemShopData.ItemPackIndex);
        if (itemPackData == null)
        {
            SetButtonState(false);
            return;
        }

        SetButtonState(true);

        _nameStringIndex = itemPackData.PackNameStringIndex;
        _priceKind.sprite = priceIcons[1];
        // Concatenating with an empty string turns the numeric price into text.
        _price.text = String.Empty + _itemShopData.PriceValue;
        _icon.sprite = icons[itemPackData.Pack_Icon];

        StringBuilder sterBuilder = new StringBuilder();
        // Slots past the pack's item count are hidden: a pack with two items hides slot 2, and
        // items past the third are never shown.
        int i = 0, cntListEffectData = _listEffectData.Count, cntPackItems = itemPackData.ItemBaseIndexs.Count;
        for (; i < cntListEffectData; ++i)
        {
            if (i >= cntPackItems)
            {
                SetScale(_listEffectData[i], false);
                continue;
            }
            SetScale(_listEffectData[i], true);

            // Resetting Length reuses one builder for every slot; a count of 5 yields x5.
            sterBuilder.Length = 0;
            sterBuilder.Append("x");
            sterBuilder.Append(itemPackData.ItemCounts[i].ToString());
            _listEffectData[i]._Count.text = sterBuilder.ToString();
            ItemBaseData itemBaseData = Singleton<TableManager>.instance.itemBaseTable.Find(itemPackData.ItemBaseIndexs[i]);
            // A missing base item is logged, and the slot stays visible with its count but keeps
            // whatever icon it had.
            if (itemBaseData == null)
            {
                Debug.LogError("itemindex가 없습니다   [packindex] : " + itemPackData.ItemPackIndex + " [itembaseindex] : " + itemPackData.ItemBaseIndexs[i]);
                continue;
            }

            switch (itemBaseData.ItemEffect)
            {
                case 21: // 골드
                    _listEffectData[i]._Type.sprite = effectIcons[4];
                    break;
                case 22: // 경험치
                    _listEffectData[i]._Type.sprite = effectIcons[0];
                    break;
                case 23: // 달러
                    _listEffectData[i]._Type.sprite = effectIcons[2];
                    break;
                default: //추가아이템
                    _listEffectData[i]._Type.sprite = effectIcons[1];
                    break;
            }

            // The icon moves left by 9 for each extra digit of the count: 5 gives -6.5, 50 gives
            // -15.5 and 500 gives -24.5.
            _listEffectData[i]._Type.rectTransform.anchoredPosition = new Vector2(-6.5f - 9 * (int)Mathf.Log10( itemPackData.ItemCounts[i]), 0.0f);
        }
    }
}
}
