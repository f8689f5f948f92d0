/*
 * PvP front-end screen with two stages: a match list that searches for opponents when activated,
 * and a unit selection shown after SelectMatch.
 */
using UnityEngine;
using TELRATO;

public class PvPFEUI : FrontEndUIBase 
{
	public PvPMatchUI			_pvpMatchUI = null;
	public PvPSelectUnitUI		_pvpSelectUnitUI = null;

	void Awake()
	{
		// Selection starts hidden, so the match list is what shows first.
		_pvpSelectUnitUI.SetActive(false);
	}
	
	public override void SetActive(bool active)
	{
		if( gameObject.activeSelf != active )
			gameObject.SetActive(active);

		if(active)
		{
			_pvpMatchUI.SetActive(true);
			_pvpMatchUI.OnSearch();

			_pvpSelectUnitUI.SetActive(false);
		}
	}

	public void SelectMatch(PvPMatchUserData pvpMatchUserData)
	{
		_pvpMatchUI.SetActive(false);
		_pvpSelectUnitUI.SetActive(true);
	}

	
}
