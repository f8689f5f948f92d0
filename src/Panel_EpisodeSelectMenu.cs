/*
 * Episode picker page. SetData fills the page counter, localized episode label, subtitle and
 * sprite, and enables prev/next by position. The panel keeps no index of its own: prev and next
 * only send -1 or +1 to _onChangeEpisode, so the page shown changes only when SetData runs again.
 * Select reports through _onSelectEpisode. ShowPurchase switches between offering the package and
 * allowing selection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Panel_EpisodeSelectMenu : TELRATO.UI.Panel  
	{
		public System.Action<int> _onChangeEpisode;
		public System.Action _onSelectEpisode;
		
		[Serializable]
		public class Inspactor
		{
			// [Image]
			public Image _episodeImage;
			
			// [Text]
			public Text _episodePageText;
			public Text _subTitleText;
			public Text _episodeText;
			
			// [Button]
			public Button _prevButton;
			public Button _nextButton;
			public Button _selectedEpisode;
			public Button _buyAllPackage;
		}
		
		[SerializeField] 
		private Inspactor _inspactor = new Inspactor();
		
		//===============================================================
		public override void Awake()
		{
			base.Awake();
			
			/* Button Event */
			_inspactor._prevButton.onClick.AddListener(OnClickSound);
			_inspactor._nextButton.onClick.AddListener(OnClickSound);
			_inspactor._selectedEpisode.onClick.AddListener(OnClickSound);
			
			_inspactor._prevButton.onClick.AddListener(OnPrevEpisode);
			_inspactor._nextButton.onClick.AddListener(OnNextEpisode);
			_inspactor._selectedEpisode.onClick.AddListener(OnSelectEpisode);
			_inspactor._buyAllPackage.onClick.AddListener(OnBuyAllPackage);
		}
		
		/// <summary>
		/// Indexes are 1-based: prev is disabled at 1 or below, and next at maxEpiIndex. For
		/// example, 1 of 3 shows "1 / 3" with only next active.
		/// </summary>
		public void SetData(int maxEpiIndex, int currentEpiIndex, string subTitle, Sprite episodeSprite)
		{
			/* Text */
			_inspactor._episodePageText.text = currentEpiIndex.ToString() + " / " + maxEpiIndex.ToString();
			// D2 pads to two digits, so episode 3 shows the localized label followed by "03".
			_inspactor._episodeText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_EpisodeButton) + " " + currentEpiIndex.ToString("D2");
			_inspactor._subTitleText.text = subTitle;
				
			/* Image */
			_inspactor._episodeImage.sprite = episodeSprite;
			
			/* Buttons */
			if (maxEpiIndex == currentEpiIndex)
				_inspactor._nextButton.interactable = false;
			else 
				_inspactor._nextButton.interactable = true;
			
			if (currentEpiIndex <= 1)
				_inspactor._prevButton.interactable = false;
			else
				_inspactor._prevButton.interactable = true;

		}
		
		private void OnSelectEpisode()
		{
			_onSelectEpisode();
		}
		
		private void OnPrevEpisode()
		{
			_onChangeEpisode(-1);
		}
		
		private void OnNextEpisode()
		{
			_onChangeEpisode(1);
		}
		
		public void ShowPurchase(bool bShow)
		{
			_inspactor._buyAllPackage.gameObject.SetActive(bShow);
			// The package button and episode selection are mutually exclusive: showing one
			// disables the other.
			_inspactor._selectedEpisode.interactable = !bShow;
		}
		
		public System.Action _onBuyAllPackage;
		private void OnBuyAllPackage()
		{
			if(_onBuyAllPackage != null)
				_onBuyAllPackage();
		}
		

	}
}
