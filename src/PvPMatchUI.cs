/*
 * Lists up to three PvP opponents. OnSearch sends a match request on Initialize and whenever the
 * parent screen activates this panel. OnMatchClick stores the chosen opponent's data on the PvP
 * player data. The static _instance is set in Awake and cleared on destroy.
 */
using UnityEngine;
using TELRATO;
using UnityEngine.UI;
using System.Collections.Generic;

public class PvPMatchUI : FrontEndUIBase
{
	public static PvPMatchUI _instance = null;

	public Text							_text;
	public Text							_buttonText;

	public Sprite[]						_aSprite = new Sprite[3];

	public PvPMatchUserUI[]				_listMatchUserUI = new PvPMatchUserUI[3];

	[HideInInspector]
	public List<PvPMatchData>			_listPvPMatchData = new List<PvPMatchData>();

	void Awake()
	{
		_instance = this;
	}

	public override void Initialize()
	{
		base.Initialize();
		OnSearch();
	}


	void OnDestroy()
	{
		_instance = null;
	}

	public override void SetActive(bool bActive)
	{
		if(gameObject.activeSelf != bActive)
			gameObject.SetActive(bActive);

		if(bActive)
		{
			// Each time the panel is shown, all three opponent panels are hidden.
			Init();
		}
	}

	public void Init()
	{
		for(int i = 0; i < 3; i++)
		{
			_listMatchUserUI[i].SetActive(false);
		}
	}

	public void OnMatchClick(int iIndex)
	{
		_listMatchUserUI[iIndex]._imageBG.sprite = _aSprite[0];

		// A click on a panel with no matching data only changes its sprite.
		if(iIndex < _listPvPMatchData.Count)
		{
			PvPStageManager.instance.PlayerData._selecctPvPMatchData = _listPvPMatchData[iIndex];
		}
	}

	public void OnSearch()
	{
		TSingleton<GameMsgHandler>.instance.OnSend(new PvPMatchRequest());
	}

	public void OnRecvFindMatch()
	{
	}
}
