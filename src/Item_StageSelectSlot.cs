/*
 * Sets up one stage button from its number, its clear, lock and entry flags, and the current
 * episode, difficulty and purchase state. A stage is shown locked when the caller says so, or when
 * nothing has been purchased and the stage lies beyond the free range. Otherwise it is clickable,
 * and its clear text and ammo cost icon depend on the flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Item_StageSelectSlot : MonoBehaviour
	{
		[SerializeField]
		Inspactor _inspactor = new Inspactor();
		Color32 enableTextColor = new Color32(255, 255, 255, 255);
		Color32 disableTextColor = new Color32(169, 184, 191, 255);
		public void SetData(int stNumber, bool isClear,bool IsLock,bool IsEnter)
		{
			string stageText = 
				Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_StageButton);
			// D2 pads to two digits, so stage 3 shows 03.
			string numberText = stNumber.ToString("D2");
			_inspactor._stageText.text = stageText;
			_inspactor._numberText.text = numberText;

			var episode = Singleton<CampaignManager>.instance.episode;
			var difficulty = Singleton<CampaignManager>.instance.difficulty;
			// Without a purchase, stages 1 to 4 of episode 1 stay open, while stage 5 and every
			// stage of a later episode are forced locked.
			bool hasPurchase = Singleton<IAPManager>.instance.HasProduct();

			//튜토리얼 아닌것도 잠그기
			if( hasPurchase == false ) {
				//무료일때는 더가지 못하도록
				if( stNumber > 4 || episode > 1 )
					IsLock = true;
			}
			//튜토리얼은 구입여부에 상관없이 열수 있도록.

			if (IsLock) {
				// The Button must sit on the same object as this slot.
				GetComponent<Button>().interactable = false;
				_inspactor._stageText.color = disableTextColor;
				_inspactor._numberText.color = disableTextColor;
				_inspactor._clearText.text = string.Empty;
				_inspactor._lockText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.EpSelect_Lock);
				_inspactor._expbarImage.enabled = false;
				_inspactor._expImage.enabled = false;
				_inspactor._ammoCostImage.enabled = false;
			} else {
				GetComponent<Button>().interactable = true;
				_inspactor._stageText.color = enableTextColor;
				_inspactor._numberText.color = enableTextColor;
				if (!isClear) {
					_inspactor._clearText.text = string.Empty;
				} else {
					_inspactor._clearText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.EpSelect_Cleaer);
				}
				_inspactor._lockText.text = string.Empty;
				_inspactor._expbarImage.enabled = false;
				_inspactor._expImage.enabled = false;
				// The ammo cost icon shows only when IsEnter is false.
				if (IsEnter) {
					_inspactor._ammoCostImage.enabled = false;
				} else {
					_inspactor._ammoCostImage.enabled = true;
				}

			}

			if (_inspactor != null && _inspactor._trainingText != null) {
				// The training label appears only for episode 1, stage 1 at difficulty 0.
				bool bVisible = (episode == 1 && stNumber == 1 && difficulty == 0) ? true : false;
				if (_inspactor._trainingText.gameObject.activeSelf != bVisible) {
					_inspactor._trainingText.gameObject.SetActive(bVisible);
				}
			}

			// The free badge marks stages 1 to 3 of episode 1 when nothing has been purchased.
			// Stage 4 is open but has no badge.
			if( _inspactor._FreeImage != null ) {
				_inspactor._FreeImage.gameObject.SetActive(
					( hasPurchase == false &&
					  episode == 1 &&
					  stNumber < 4
					) );
			}
		}
		[Serializable]
		public class Inspactor
		{
			[Header("[Image]")]
			public Image _expImage;
			public Image _expbarImage;
			public Image _ammoCostImage;
			public Image _FreeImage;

			[Header("[Text]")]
			public Text _stageText;
			public Text _numberText;
			public Text _clearText;
			public Text _lockText;
			public Text _trainingText;
		}
	}
}
