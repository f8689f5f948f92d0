/*
 * One enchant slot that loads a card-information panel on Start, parents it under itself at the
 * Ratio scale, and hides it through Clear. OnSetData records the chosen PartnerCardSlot and its
 * card data, fills the panel in Enchant mode and shows it. Clear drops the data and hides the
 * panel again.
 */
using UnityEngine;

namespace TELRATO {
	public class PartnerCardEnchantSlot : MonoBehaviour {

		#region Private Fields
		UnityEngine.UI.Button _pButton;
		PartnerCardInformation _pPartCardInformation;
		ModuleItemElem _pPartnerCardData = null;
		PartnerCardSlot _pCurrentSlot;
		#endregion
		#region Public Fields


		#endregion

		#region Public Properties
		public ModuleItemElem CardData
		{
			get
			{
				return _pPartnerCardData;
			}
		}

		public PartnerCardSlot CardSlot
		{
			get
			{
				return _pCurrentSlot;
			}
		}

		/// <summary>
		/// Local scale given to the loaded information panel in Start; it also reaches attribute
		/// rows, which copy that panel's scale.
		/// </summary>
		public Vector3 Ratio;

		#endregion

		void Start()
		{
			GameObject pCardInformation = Singleton<ResourceManager>.instance.LoadResource<GameObject>("UI/FE/Partner/CardInfomation", true, true);
			_pPartCardInformation = pCardInformation.GetComponent<PartnerCardInformation>();
			_pPartCardInformation.transform.SetParent(transform);
			var rtinfo = _pPartCardInformation.gameObject.GetComponent<RectTransform>();
			rtinfo.localScale = Ratio;
			rtinfo.anchoredPosition = Vector2.zero;
			_pButton = this.GetComponent<UnityEngine.UI.Button>();
			Clear();
		}

		#region Public Methods
		/// <summary>
		/// Uses the panel loaded in Start, so Start must have run before this is called.
		/// </summary>
		public void OnSetData(PartnerCardSlot slot)
		{
			_pCurrentSlot = slot;
			_pPartnerCardData = slot.CardData;

			_pPartCardInformation.SetCardInformation(_pPartnerCardData, EModuleUIType.Enchant);
			if (!_pPartCardInformation.gameObject.activeSelf)
			{
				_pPartCardInformation.gameObject.SetActive(true);
			}
		}
		
		public void Clear()
		{
			// _pCurrentSlot is kept, so CardSlot still returns the last slot after clearing.
			_pPartnerCardData = null;

			if (_pPartCardInformation != null)
			{
				_pPartCardInformation.Clear();
				_pPartCardInformation.gameObject.SetActive(false);
			}
		}

		public void SetEnable(bool enable)
		{
			// Disabling the Button component blocks clicks without hiding the slot.
			if (_pButton != null)
			{
				_pButton.enabled = enable;
			}
		}

		#endregion
	}
}
