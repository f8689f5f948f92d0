/*
 * Builds the player's PvP defender team of up to four units. Picks arrive from PvPUnitListUI
 * through OnSelectUnit, which fills the first empty entry of a four-entry list. OnSlotClick
 * empties an entry, and UpdateSlot moves filled entries to the front and redraws names and icons.
 * OnStartClick writes the team's item indexes into the defender slots, saves, sends a set-defender
 * request and hands the units to the PvP player data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TELRATO;
/// <summary>
/// One team entry: the owned unit, its table row and the list item marked as picked.
/// </summary>
public class PvPSelectMyUnit
{
	public UnitElem					_uniElem;
	public PlayerUnitData			_playerUnitdata;
	public SelectGunshipItem		_pvpUnitItemUI;
}

public class PvPSelectUnitUI : FrontEndUIBase
{
	public RectTransform		_rtfPvPUnitPanel;
	public Text					_text;
	
	public Image				_imageStart;
	public Text					_textStart;

	public ScrollRect			_scrollRect;
	public RectTransform		_rtfScrollRect;

	public Image				_leftIamge;
	public Image				_rightImage;

	public PvPUnitListUI		_pvpUnitListUI;

	public Color[]				_aSlotColor = new Color[2];
	public Image[]				_aImageBG = new Image[4];
	public Text[]				_aUnitName = new Text[4];
	public Image[]				_aUnitImage = new Image[4];
	public Image[]				_aSelectImage = new Image[4];

	public Sprite[]				_aSpriteSelect = new Sprite[3];

	public Sprite[]				_aSpriteStart = new Sprite[3];

	private List<PvPSelectMyUnit> _listPvPSelectMyUnit = new List<PvPSelectMyUnit>();

	private readonly int MAX_UNITCOUNT = 4;

	void Awake()
	{
		Init();
	}

	public override void Initialize()
	{
		base.Initialize();
		Init();
	}

	/// <summary>
	/// Runs from both Awake and Initialize; each call clears the list and refills it with four
	/// empty entries, dropping any team already picked.
	/// </summary>
	void Init()
	{
		_listPvPSelectMyUnit.Clear();
		_imageStart.sprite = _aSpriteStart[0];

		for(int i = 0; i < MAX_UNITCOUNT; i++)
		{
			PvPSelectMyUnit data = new PvPSelectMyUnit();
			_listPvPSelectMyUnit.Add(data);
		}

		for(int i = 0; i < 4; i++)
		{
			_aUnitName[i].enabled = false;
			_aUnitImage[i].enabled = false;
			_aSelectImage[i].sprite = _aSpriteSelect[0];
		}
		
		InitLoadSelect();
		
	}

	public override void SetActive(bool bActive)
	{
		if(gameObject.activeSelf != bActive)
			gameObject.SetActive(bActive);

		if(bActive)
		{
			// The unit list is rebuilt every time the panel is shown.
			InitUnitList();
		}
	}

	void InitLoadSelect()
	{		
		UpdateSlot();
	}

	void InitUnitList()
	{
		_pvpUnitListUI.Init(this);	
	}

	public void OnSlotClick(int iIndex)
	{
		// Clearing an entry also unmarks its list item; UpdateSlot then shifts later entries
		// forward to close the gap.
		_aSelectImage[iIndex].sprite = _aSpriteSelect[0];

		if(_listPvPSelectMyUnit[iIndex]._uniElem != null)
		{
			_listPvPSelectMyUnit[iIndex]._pvpUnitItemUI.SetPvpSelectIcon(false);
			_listPvPSelectMyUnit[iIndex]._uniElem = null;
			_listPvPSelectMyUnit[iIndex]._playerUnitdata = null;
			_listPvPSelectMyUnit[iIndex]._pvpUnitItemUI = null;
		}

		UpdateSlot();
	}

	private void UpdateSlot()
	{
		// For each empty entry, the first filled entry after it is moved in and emptied. With A,
		// empty, B, C, index 1 takes B and index 2 then takes C, leaving A, B, C, empty.
		for(int i = 0; i < _listPvPSelectMyUnit.Count; i++)
		{
			if(_listPvPSelectMyUnit[i]._uniElem == null)
			{
				for(int j = i+1; j < _listPvPSelectMyUnit.Count; j++)
				{
					if(_listPvPSelectMyUnit[j]._uniElem != null)
					{
						_listPvPSelectMyUnit[i]._playerUnitdata = _listPvPSelectMyUnit[j]._playerUnitdata;
						_listPvPSelectMyUnit[i]._pvpUnitItemUI = _listPvPSelectMyUnit[j]._pvpUnitItemUI;
						_listPvPSelectMyUnit[i]._uniElem = _listPvPSelectMyUnit[j]._uniElem;

						_listPvPSelectMyUnit[j]._playerUnitdata = null;
						_listPvPSelectMyUnit[j]._pvpUnitItemUI = null;
						_listPvPSelectMyUnit[j]._uniElem = null;
						break;
					}
				}
			}

			if(_listPvPSelectMyUnit[i]._uniElem != null)
			{
				// Names and icons are drawn after the move, so the display follows the packed list
				// order.
				string str = TELRATO.Singleton<TableManager>.instance.language.GetLanguage(_listPvPSelectMyUnit[i]._playerUnitdata.UnitName);
				_aUnitName[i].text = str;
				_aUnitName[i].enabled = true;
				
				_aUnitImage[i].sprite = FrontEndUI.instance._imageGunshipIcon[_listPvPSelectMyUnit[i]._playerUnitdata.Icon];
				_aUnitImage[i].enabled = true;
			}
			else
			{
				_aUnitName[i].enabled = false;
				_aUnitImage[i].enabled = false;
			}
		}
	}

	public void OnSelectUnit()
	{
		SelectGunshipItem pvpUnitUI = _pvpUnitListUI.GetSelectItem();

		if(pvpUnitUI != null)
		{
			// The first entry with no table row takes the pick. An earlier entry with the same
			// PlayerUnitIndex ends the walk without adding. With four entries full and no match,
			// nothing happens.
			for(int i = 0; i < MAX_UNITCOUNT; i++)
			{
				if(_listPvPSelectMyUnit[i]._playerUnitdata == null)
				{
					_listPvPSelectMyUnit[i]._pvpUnitItemUI = pvpUnitUI;
					// The owned unit is found by the item's PlayerUnitIndex; UpdateSlot and
					// OnStartClick count an entry as filled only when this gave a non-null value.
					_listPvPSelectMyUnit[i]._uniElem = TELRATO.Singleton<UserData>.instance.Unit.Find(pvpUnitUI._playerUnitData.PlayerUnitIndex);
					_listPvPSelectMyUnit[i]._playerUnitdata = pvpUnitUI._playerUnitData;

					_listPvPSelectMyUnit[i]._pvpUnitItemUI.SetPvpSelectIcon(true);

					UpdateSlot();
					break;
				}
				else if(_listPvPSelectMyUnit[i]._playerUnitdata.PlayerUnitIndex == pvpUnitUI._playerUnitData.PlayerUnitIndex)
				{
					break;
				}
			}
		}
	}

	public void OnStartClick()
	{
		_imageStart.sprite = _aSpriteStart[0];

		// Empty entries leave 0 in aIndex. Entries are packed to the front, so a two-unit team
		// writes its two item indexes to slot1 and slot2 and 0 to slot3 and slot4.
		long[] aDBSn = new long[4];
		int[] aIndex = new int[4];
		List<UnitElem> listUnitList = new List<UnitElem>();

		for(int i = 0; i < MAX_UNITCOUNT; i++)
		{
			if(_listPvPSelectMyUnit[i]._uniElem != null)
			{
				aDBSn[i] = _listPvPSelectMyUnit[i]._uniElem.ItemSN;
				aIndex[i] = _listPvPSelectMyUnit[i]._uniElem.ItemIndex;
				listUnitList.Add(_listPvPSelectMyUnit[i]._uniElem);
			}
		}

		TELRATO.Singleton<UserData>.instance.Defender.slot1 = aIndex[0];
		TELRATO.Singleton<UserData>.instance.Defender.slot2 = aIndex[1];
		TELRATO.Singleton<UserData>.instance.Defender.slot3 = aIndex[2];
		TELRATO.Singleton<UserData>.instance.Defender.slot4 = aIndex[3];
		TELRATO.Singleton<UserData>.instance.OnSave ();
		TSingleton<GameMsgHandler>.instance.OnSend(new PvPSetDefenderRequest());

		// Only filled entries go into the list handed to the PvP player data.
		TELRATO.Singleton<PvPStageManager>.instance.PlayerData.SetMyPvPPlayerData(listUnitList);
	}
}
