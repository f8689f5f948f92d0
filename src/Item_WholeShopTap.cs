/*
 * A shop tab toggle that labels itself from the kind passed to Init, then reports that kind
 * through the callback each time it is switched on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
public class Item_WholeShopTap : MonoBehaviour
{
    public Toggle _Toggle = null;
    protected Panel_WholeShop _wholeShop = null;

    protected int _shopKind = 0;
    protected Action<int> _callBack = null;
    protected bool _isInit = false;

    protected void Awake()
    {
        // Clearing first leaves this handler as the only listener.
        _Toggle.onValueChanged.RemoveAllListeners();
        _Toggle.onValueChanged.AddListener(OnValueChangedTap);
    }

    protected void OnValueChangedTap(bool focus)
    {
        // Turning the toggle off does not call back.
        if (focus && _callBack != null)
        {
            _callBack(_shopKind);
        }
    }

    public void Init(int shopKind, Transform textRoot, Action<int> callBack)
    {
        if (_isInit)
            return;

        _shopKind = shopKind;
        _callBack = callBack;
        Text text = _Toggle.GetComponentInChildren<Text>(true);
        if (text != null)
        {
            switch (_shopKind)
            {
                case 1:
                    text.text = "Gold";
                    break;
                case 2:
                    text.text = "Dollor";
                    break;
                case 3:
                    text.text = Singleton<TableManager>.instance.language.GetLanguage(401001);
                    break;
            }
            // The label moves under textRoot and keeps its world position; a kind other than 1 to
            // 3 keeps the label's existing text.
            text.transform.SetParent(textRoot, true);
        }

        _isInit = true;
    }

    public void SetState(bool onoff)
    {
        _Toggle.isOn = onoff;
    }
}
}
