/*
 * Fills an episode card with its texts and either the normal or the locked picture, keeping only
 * one of the two images enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Item_EpisodeSelectSlot : MonoBehaviour
	{
		[SerializeField]
		Inspactor _inspactor = new Inspactor();
		public void Set(int epiNum,string title, string subTitle, string titleName, bool isLock)
		{
			// epiNum counts from 1, so episode 1 uses sprite index 0 in whichever array matches
			// the lock state. The enabled checks write only when the value changes.
			if (isLock) {
				if (_inspactor._episodeImage.enabled) {
					_inspactor._episodeImage.enabled = false;
				}
				if (!_inspactor._episodeLockImage.enabled) {
					_inspactor._episodeLockImage.enabled = true;
				}
				_inspactor._episodeLockImage.sprite = UIManager.instance._uiResources._spriteEpisodeLockImage[epiNum - 1];
			} else {
				if (!_inspactor._episodeImage.enabled) {
					_inspactor._episodeImage.enabled = true;
				}
				if (_inspactor._episodeLockImage.enabled) {
					_inspactor._episodeLockImage.enabled = false;
				}
				_inspactor._episodeImage.sprite = UIManager.instance._uiResources._spriteEpisodeImage[epiNum - 1];
			}
			_inspactor._title.text = title;
			_inspactor._subTitle.text = subTitle;
			_inspactor._titleName.text = titleName;
		}
		[Serializable]
		public class Inspactor
		{
			public Image _episodeImage;
			public Image _episodeLockImage;
			public Text _title;
			public Text _titleName;
			public Text _subTitle;
		}
	}
}
