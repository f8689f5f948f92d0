/*
 * Represents one entry in the hangar parts list for an engine, radar or weapon. An Init overload
 * stores the table data for one kind, clears the other kinds and finds the owned element.
 * AfterInit then fills the label, icon, equip marker and toggle. Selecting the toggle hands the
 * entry to the parts inventory. The properties answer ownership, equip and default questions by
 * switching on the stored kind.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

namespace TELRATO
{
public class NewHangarItemUI : MonoBehaviour
{
    public	EHangarItemType			_EHangarItemType	{get;private set;}

    public	EngineData				_EngineData			{get;private set;}
    public	EngineElem				_EngineElem			{get;private set;}

    public	RadarData				_RadarData			{get;private set;}
    public	RadarElem				_RadarElem			{get;private set;}

    public	WeaponBaseData			_WeaponBaseData		{get;private set;}
    public	WeaponElem				_WeaponElem			{get;private set;}

	private NewHangerPartsInv		_partsInventory;
	private Image					_equip;
    /// <summary>
    /// True when an owned element of the current kind was found. For engines and radars, this is
    /// the first inventory match by index, so it may be null.
    /// </summary>
    public bool IsHasItem
    {
        get
        {
            bool hasItem = false;
            switch(_EHangarItemType)
            {
                case EHangarItemType.Engine:
                    if(_EngineElem != null)
                        hasItem = true;
                    break;
                case EHangarItemType.Radar:
                    if(_RadarElem != null)
                        hasItem = true;
                    break;
                case EHangarItemType.Weapon:
                    if(_WeaponElem != null)
                        hasItem = true;
                    break;
            }
            return hasItem;
        }
    }

    /// <summary>
    /// Counts as equipped when the element's unit serial matches the inventory's selected unit; it
    /// is false when nothing is selected.
    /// </summary>
    public bool IsEquip
    {
        get
        {
			bool isEquip = false;
			if(_partsInventory != null && _partsInventory._SelectedUnit != null)
			{
				switch(_EHangarItemType)
				{
				case EHangarItemType.Engine:
					if(_EngineElem != null && _EngineElem.MyUnitSN == _partsInventory._SelectedUnit.ItemSN)
						isEquip = true;
					break;
				case EHangarItemType.Radar:
					if(_RadarElem != null && _RadarElem.MyUnitSN == _partsInventory._SelectedUnit.ItemSN)
						isEquip = true;
					break;
				case EHangarItemType.Weapon:
					if(_WeaponElem != null && _WeaponElem.MyUnitSN == _partsInventory._SelectedUnit.ItemSN)
						isEquip = true;
					break;
				}
			}
			return isEquip;
        }
    }

	/// <summary>
	/// Reads only the data of the stored kind, so that data must have been set by the matching Init
	/// overload.
	/// </summary>
	public int Index
	{
		get
		{
			int index = -1;
			switch(_EHangarItemType)
			{
				case EHangarItemType.Engine:	index = _EngineData._iEngineIndex;				break;
				case EHangarItemType.Radar:		index = _RadarData._iRadarIndex;					break;
				case EHangarItemType.Weapon:	index = _WeaponBaseData._iWeaponIndex;			break;
			}
			return index;
		}
	}

	/// <summary>
	/// Engines and radars with index 1 count as default, and every weapon does; with no inventory,
	/// the result is false.
	/// </summary>
	public bool IsDefaultItem
	{
		get
		{
			bool isDefaultItem = false;
			if(_partsInventory != null)
			{
				switch(_EHangarItemType)
				{
				case EHangarItemType.Engine:
					if(_EngineData._iEngineIndex == 1)
						isDefaultItem = true;
					break;
				case EHangarItemType.Radar:
					if(_RadarData._iRadarIndex == 1)
						isDefaultItem = true;
					break;
				case EHangarItemType.Weapon:
					isDefaultItem = true;
					break;
				}
			}
			return isDefaultItem;
		}
	}

    /// <summary>
    /// The kind is stored as passed, and every property switches on it, so it should match the
    /// overload used.
    /// </summary>
    public void Init(NewHangerPartsInv newHangerPartsInv, EHangarItemType eHangarItemType, EngineData engineData)
    {
		_partsInventory	= newHangerPartsInv;
        _EHangarItemType= eHangarItemType;

		_EngineData		= engineData;
		_EngineElem		= Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<EngineElem>(EItemType.Engine, _EngineData._iEngineIndex);

		_RadarData		= null;
		_RadarElem		= null;

		_WeaponElem		= null;
		_WeaponBaseData	= null;

		string strName	= Singleton<TableManager>.instance.language.GetLanguage(_EngineData._NameStringIndex);
		AfterInit(_EngineData._iEngineIndex, strName, null);
    }

	public void Init(NewHangerPartsInv newHangerPartsInv, EHangarItemType eHangarItemType, RadarData radarData)
    {
		_partsInventory	= newHangerPartsInv;
        _EHangarItemType= eHangarItemType;

		_EngineData		= null;
		_EngineElem		= null;

		_RadarData		= radarData;
		_RadarElem		= Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<RadarElem>(EItemType.Radar, _RadarData._iRadarIndex);

		_WeaponElem		= null;
		_WeaponBaseData	= null;

		string strName	= Singleton<TableManager>.instance.language.GetLanguage(_RadarData._NameStringIndex);
		AfterInit(_RadarData._iRadarIndex, strName, null);
    }

	public void Init(NewHangerPartsInv newHangerPartsInv, EHangarItemType eHangarItemType, WeaponElem weaponElem)
    {
		_partsInventory	= newHangerPartsInv;
        _EHangarItemType	= eHangarItemType;

		_EngineData		= null;
		_EngineElem		= null;

		_RadarData		= null;
		_RadarElem		= null;

		_WeaponBaseData = null;
		_WeaponElem		= weaponElem;
		// Weapons receive their element directly and look up the base data from its item index.
		// The icon comes from the front-end weapon sprites at the hangar icon slot.
		_WeaponBaseData	= Singleton<TableManager>.instance.weaponbasetable.FindIndex(_WeaponElem.ItemIndex);
		AfterInit(_WeaponBaseData._iWeaponIndex, Singleton<TableManager>.instance.language.GetLanguage(_WeaponBaseData._iNameStringIndex), FrontEndUI.instance._imageWeaponS[_WeaponBaseData._iHangar_Icon]);
    }

	/// <summary>
	/// Names the object after the index, so 12 becomes "12". Engine and radar entries pass no
	/// sprite and fall back to the inventory's temporary image. The toggle starts off, and only a
	/// switch to on selects the entry. Data is refreshed before the equip marker, because IsEquip
	/// reads the refreshed element.
	/// </summary>
	private void AfterInit(int index, string name, Sprite sprite)
	{
        gameObject.name = index.ToString();

        Transform tr = Utility.SearchHierarchyForTransform(transform, "Label");
        if (tr != null)
        {
            Text text = tr.GetComponent<Text>();
            if(text != null)
            {
                text.text = name;
            }
        }

        tr = Utility.SearchHierarchyForTransform(transform, "Icon");
        if (tr != null)
        {
			if(sprite == null)
			{
				sprite = _partsInventory._TempImg;
			}

            Image image = tr.GetComponent<Image>();
            if (image != null)
            {
				image.sprite = sprite;
				image.SetNativeSize();
            }
        }

		tr		= Utility.SearchHierarchyForTransform(transform, "Equip");
		if(tr != null)
		{
			_equip = tr.GetComponent<Image>();
		}

		Toggle item = GetComponent<Toggle>();
		if(item != null)
		{
			item.isOn = false;
			item.onValueChanged.AddListener(
                delegate(bool on)
			{
				if (on)
                    OnItemClick();
			});
		}

		UpdateData();
		UpdateEquip();
	}

	/// <summary>
	/// Weapons are not refreshed, since their element was passed in.
	/// </summary>
	public void UpdateData()
	{
		if (_partsInventory._SelectedUnit == null)
			return;

        switch (_EHangarItemType)
        {
			case EHangarItemType.Engine:	_EngineElem	= Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<EngineElem>(EItemType.Engine, _EngineData._iEngineIndex);	break;
			case EHangarItemType.Radar:		_RadarElem	= Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<RadarElem>(EItemType.Radar, _RadarData._iRadarIndex);		break;
        }
	}

	/// <summary>
	/// _equip must have been found under the "Equip" child in AfterInit. The active state is
	/// written only when it differs.
	/// </summary>
	public void UpdateEquip()
	{
		if(IsEquip)
		{
            if (_equip.gameObject.activeSelf != true)
            {
                _equip.gameObject.SetActive(true);
            }
		}
		else
		{
            if (_equip.gameObject.activeSelf != false)
            {
                _equip.gameObject.SetActive(false);
            }
		}
	}

	public void OnItemClick()
	{
		_partsInventory.OnSelectParts(this);
	}

	/// <summary>
	/// Setting isOn fires the listener only when the value changes, so the explicit Invoke ensures
	/// selection when the toggle was already on. When it was off, both steps reach the listener.
	/// </summary>
	public void ManualSelect()
	{
		Toggle item = GetComponent<Toggle>();
		if(item != null)
		{
			item.isOn = true;
			item.onValueChanged.Invoke(true);
		}
	}

	/// <summary>
	/// Removes the item, then credits the table price in Dollar (kind 0) or Gold (kind 1) if it
	/// was removed; other price kinds credit nothing. Weapons always return false.
	/// </summary>
	public bool Refund()
	{
		// Starts true so that a kind with no case still saves. Missing data or a failed removal
		// makes it false, and the user data is saved only on success.
		bool result = true;
		bool isDelete = false;
		switch(_EHangarItemType)
		{
			case EHangarItemType.Engine:
				result = _EngineData != null;
				if(result)
				{
					result = Singleton<InventoryManager>.instance.RemoveItem<EngineElem>(EItemType.Engine, _EngineElem);
				}
				if(result)
				{
					switch(_EngineData._iPriceKind)
					{
					case 0:	Singleton<ItemManager>.instance.CreateMoney(EItemType.Dollar, _EngineData._iPriceValue);	break;
					case 1: Singleton<ItemManager>.instance.CreateMoney(EItemType.Gold, _EngineData._iPriceValue);	break;
					}
				}
				break;
			case EHangarItemType.Radar:
				result = _RadarData != null;
				if(result)
				{
					result = Singleton<InventoryManager>.instance.RemoveItem<RadarElem>(EItemType.Radar, _RadarElem);
				}
				if(result)
				{
					switch(_RadarData._iPriceKind)
					{
					case 0:	Singleton<ItemManager>.instance.CreateMoney(EItemType.Dollar, _RadarData._iPriceValue);	break;
					case 1: Singleton<ItemManager>.instance.CreateMoney(EItemType.Gold, _RadarData._iPriceValue);	break;
					}
				}
				break;
			case EHangarItemType.Weapon:
				result = false;
				break;
		}

		if(result)
		{
			if(isDelete)
			{
				DeleteSelf();
			}
			Singleton<UserData>.instance.OnSave();
		}
		return result;
	}

	private void DeleteSelf()
	{
		_partsInventory.DeleteParts(this);
	}
}
}
