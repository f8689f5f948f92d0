/*
 * One selectable unit card in a horizontal scroll list. Init looks up the unit's table row, shows
 * its class, name, tier (padded to two digits, so 3 shows as 03), level and icon, and places the
 * card by its index. OnDown and OnUp treat a press that moves less than 5 pixels as a click and
 * report it to PvPUnitListUI. Drag events are passed on to the ScrollRect, so dragging over a card
 * still scrolls the list.
 */
using UnityEngine;
using TELRATO;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PvPUnitItemUI : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public RectTransform			_rtf;

	public Image					_imageBG;
	public Image					_imageIcon;
	public Image					_imageClass;
	public Image					_imageLevel;
	public Image					_imageSelect;
	
	public Text						_textLabel;
	public Text						_textTier;

	public Sprite[]					_aSpriteBG = new Sprite[3];
	public Sprite[]					_aSpriteClass = new Sprite[5];
	public Sprite[]					_aSpriteLevel = new Sprite[5];

	public Sprite[]					_SpriteGunship;
	
	[HideInInspector]
	public UnitElem					_unitElem = null;
	[HideInInspector]
	public PlayerUnitData			_playerUnitData = null;

	private PvPUnitListUI			_pvpUnitListUI;
	private ScrollRect				_scrollRect;

	[HideInInspector]
	public int						_iIndex = 0;
	[HideInInspector]
	public bool						_bSelect = false;

	private Vector3					_vDownPos = new Vector3();

	public void Init(PvPUnitListUI pvpUnitListUI, ScrollRect scrollRect, UnitElem unitElem, int iIndex)
	{
		_pvpUnitListUI = pvpUnitListUI;
		_scrollRect = scrollRect;
		_unitElem = unitElem;
		_playerUnitData = TELRATO.Singleton<TableManager>.instance.playerUnitTable.GetData(_unitElem.ItemIndex);
		_iIndex = iIndex;


		// class  unit.bytes 에 있는 Class 정보 사용
		if(0 < _playerUnitData.UnitClass && _playerUnitData.UnitClass < 6)
		{
			_imageClass.enabled = true;
			// Classes 1 to 5 map to sprites 0 to 4; any other value hides the class icon.
			_imageClass.sprite = _aSpriteClass[_playerUnitData.UnitClass - 1];
		}
		else
		{
			_imageClass.enabled = false;
		}


		// Name string.bytes 에 있는 문자열 임의적으로 가져와서 사용

		_textLabel.text = TELRATO.Singleton<TableManager>.instance.language.GetLanguage(_playerUnitData.UnitName);

		// Tier  unit.bytes 에 있는 UnitTierRank 정보 사용

		_textTier.text = string.Format("{0:00}", _playerUnitData.UnitTierRank);

		// Level  UnitElem에 기본 레벨값이 있으면 대체

		if(0 < _unitElem.MyUnitLevel && _unitElem.MyUnitLevel < 6)
		{
			_imageLevel.enabled = true;
			// Levels outside 1 to 5 hide the level icon instead of indexing the five-sprite array.
			_imageLevel.sprite = _aSpriteLevel[_unitElem.MyUnitLevel - 1];
		}
		else
		{
			_imageLevel.enabled = false;
		}

		// Display Location 
		Vector2 pos = _rtf.anchoredPosition;
		// Cards sit 260 units apart along x: index 2 lands at x = 520.
		pos.x = _iIndex * 260;
		pos.y = 0;
		_rtf.anchoredPosition = pos;

		//Image 설정
		int icon = _playerUnitData.Icon;
		_imageIcon.sprite = _SpriteGunship [icon];

		// Every card starts unselected.
		Select(false);
	}

	public void Select(bool bSelect)
	{
		_bSelect = bSelect;

		_imageSelect.enabled = bSelect;
	}

	public void OnEnter()
	{
		_imageBG.sprite = _aSpriteBG[1];
	}

	public void OnExit()
	{
		_imageBG.sprite = _aSpriteBG[0];
	}

	public void OnDown()
	{
		_imageBG.sprite = _aSpriteBG[2];

		// The press position is kept for OnUp's click-versus-drag test.
		_vDownPos = Input.mousePosition;
	}

	public void OnUp()
	{
		_imageBG.sprite = _aSpriteBG[1];

		if((Input.mousePosition - _vDownPos).magnitude < 5.0)
			_pvpUnitListUI.SelectItem(_iIndex);
	}

	#region 드래그 interface

	/// <summary>
	/// The card receives the drag events itself, so they are passed on to keep the scroll view
	/// draggable over it.
	/// </summary>
	public void OnBeginDrag (PointerEventData eventData)
	{
		_scrollRect.OnBeginDrag(eventData);
	}

	public void OnDrag (PointerEventData eventData)
	{
		_scrollRect.OnDrag(eventData);
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		_scrollRect.OnEndDrag(eventData);
	}

	#endregion
}
