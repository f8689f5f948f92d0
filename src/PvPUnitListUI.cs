/*
 * Connects the gunship scroll list to the team picker. Init registers SelectItem as the list's
 * callback. Each selection stores the chosen item and makes PvPSelectUnitUI add it to the team.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATO;

public class PvPUnitListUI : MonoBehaviour
{
	private PvPSelectUnitUI			_pvpSelectUnitUI;

	public RectTransform			_rtfItemPanel;

	private GunshipSelectScroll		_gunships;
	[HideInInspector]
	public SelectGunshipItem			_selectPvPUnitItmeUI;

	[HideInInspector]
	public int						_iSelectIndex;

	public void Init(PvPSelectUnitUI pvpSelectUnitUI)
	{
		Reset();

		_pvpSelectUnitUI = pvpSelectUnitUI;

        // GunshipSelectScroll must be on the same GameObject, and Init must run before SelectItem
        // or FindUnitIndex.
        _gunships = GetComponent<GunshipSelectScroll>();
        _gunships.InitList(SelectItem);

	}

	public void Reset()
	{
	}
	public void SelectItem(int iSelectIndex)
	{
		_iSelectIndex = iSelectIndex;
		_selectPvPUnitItmeUI = _gunships._gunshipsList[_iSelectIndex];

		_pvpSelectUnitUI.OnSelectUnit();
	}

	public SelectGunshipItem GetSelectItem()
	{
		return _selectPvPUnitItmeUI;
	}

	/// <summary>
	/// Returns null when no item has that PlayerUnitIndex.
	/// </summary>
	public SelectGunshipItem FindUnitIndex(int iUnitIndex)
	{
		SelectGunshipItem findPvPItem = null;

		for(int i = 0; i < _gunships._gunshipsList.Count; i++)
		{
			if(_gunships._gunshipsList[i]._playerUnitData.PlayerUnitIndex == iUnitIndex)
			{
				findPvPItem = _gunships._gunshipsList[i];
				break;
			}
		}
		return findPvPItem;
	}
}
