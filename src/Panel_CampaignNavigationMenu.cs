/*
 * Shows which campaign step is current (act, episode, stage or mission setting) and offers back
 * buttons to earlier steps. Awake wires each back button to report its own array index through
 * _naviAction. SetData maps the game mode onto that same index space and switches the title, back
 * button and background of every slot. SetData walks _currentTitleImage and indexes
 * _backStateButton and _bgImage in parallel, so those arrays must be at least as long and share
 * slot order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Panel_CampaignNavigationMenu : TELRATO.UI.Panel  
	{
		[System.Serializable]
		public class Inspactor
		{
			public Image[] _currentTitleImage;
			public Image[] _bgImage;
			public Button[] _backStateButton;
			public Text[] _selectInfoText;
		}
		public System.Action<int> _naviAction;
		
		[SerializeField] 
		private Inspactor _inspactor = new Inspactor();
		
		//===============================================================
		public override void Awake()
		{
			base.Awake();
			/* Button Event */
			for(int i = 0; i < _inspactor._backStateButton.Length; i++)
			{
				// Copy of the loop counter, so each lambda captures its own slot index instead of
				// the single shared for-loop variable.
				int _i = i;
				_inspactor._backStateButton[i].onClick.AddListener(() => OnNaviAction(_i));
			}
		}
		
		/// <summary>
		/// The index sent is the button's slot in _backStateButton, which matches the _index values
		/// SetData assigns per mode.
		/// </summary>
		private void OnNaviAction(int currentModeIndex)
		{
			_naviAction(currentModeIndex);
		}
		
		public void SetSelectText(int index, string str)
		{
			// Indexes past the end of _selectInfoText are ignored instead of throwing.
			if (index >= _inspactor._selectInfoText.Length)
				return;
			
			_inspactor._selectInfoText[index].text = str;
		}
		
		public void SetData(EGameMode gameMode)
		{
			// Any other mode leaves -1, which hides every title image and back button and shows
			// every background.
			int _index = -1;
			switch (gameMode)
			{
			case EGameMode.campaignAct:
				_index = 0;
				break;
			case EGameMode.campaignEpisode:
				_index = 1;
				break;
			case EGameMode.campaignStage:				
				_index = 2;
				break;
			case EGameMode.campaignMissionSetting:
				_index = 3;
				break;
			default:
				break;
			}
			
			// Example for campaignStage (_index 2): slot 2 shows its title, slots 0 and 1 show
			// back buttons, and slot 3 shows its background. No slot at or after the current one
			// gets a back button.
			int _max = _inspactor._currentTitleImage.Length;
			for (int i = 0; i < _max; i++)
			{
				if (_index == i) _inspactor._currentTitleImage[i].gameObject.SetActive(true);
				else _inspactor._currentTitleImage[i].gameObject.SetActive(false);
				
				if (_index <= i) _inspactor._backStateButton[i].gameObject.SetActive(false);
				else _inspactor._backStateButton[i].gameObject.SetActive(true);
				
				if (_index < i) _inspactor._bgImage[i].gameObject.SetActive(true);
				else _inspactor._bgImage[i].gameObject.SetActive(false);
			}
		}
	}
}
