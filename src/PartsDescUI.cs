/*
 * Fills a part description panel with a localized title and description, a price and a currency
 * icon. Awake looks up the text and icon references once, by the child names ImageTitle, DescTxt,
 * PriceTxt and ImagePrice, so those children must exist. The engine, radar and weapon overloads
 * then write into the cached references.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class PartsDescUI : MonoBehaviour
	{
		Text _txtTitle;
		Text _txtDesc;
		Text _txtPrice;
		Image _dollar;
		Image _gold;

		void Awake()
		{
			Transform objTransform = null;

			// There is no null check, so if a named child is missing, Awake throws when it reads
			// that child's components.
			objTransform = Utility.SearchHierarchyForTransform(transform, "ImageTitle");
			_txtTitle = objTransform.GetComponentInChildren<Text>();

			objTransform = null;

			objTransform = Utility.SearchHierarchyForTransform(transform, "DescTxt");
			_txtDesc = objTransform.GetComponentInChildren<Text>();

			objTransform = null;

			objTransform = Utility.SearchHierarchyForTransform(transform, "PriceTxt");
			_txtPrice = objTransform.GetComponentInChildren<Text>();

			objTransform = null;

			objTransform = Utility.SearchHierarchyForTransform(transform, "ImagePrice");
			// Inactive images are included so a hidden currency icon is still found; the icons are
			// picked by the object names Dollar and Gold.
			Image[] image = objTransform.GetComponentsInChildren<Image>(true);

			for (int i = 0, j = image.Length; i < j; i++)
			{
				switch (image[i].gameObject.name)
				{
					case "Dollar":
						_dollar = image[i];
						break;
					case "Gold":
						_gold = image[i];
						break;
				}
			}
		}
		void Start()
		{
			Transform _goSpA = Utility.SearchHierarchyForTransform(transform, "ImageSpeAbil");

			if (_goSpA != null)
			{
				if (_goSpA.gameObject.activeSelf)
					_goSpA.gameObject.SetActive(false);
			}
		}
		public void SetPartDesc(EngineData engineData)
		{
			_txtTitle.text = Singleton<TableManager>.instance.language.GetLanguage(engineData._NameStringIndex);
			_txtDesc.text = Singleton<TableManager>.instance.language.GetLanguage(engineData._DescriptionStringIndex);

			SetPriceImage(engineData._iPriceKind);

			_txtPrice.text = engineData._iPriceValue.ToString();
		}
		public void SetPartDesc(RadarData radarData)
		{
			_txtTitle.text = Singleton<TableManager>.instance.language.GetLanguage(radarData._NameStringIndex);
			_txtDesc.text = Singleton<TableManager>.instance.language.GetLanguage(radarData._DescriptionStringIndex);

			SetPriceImage(radarData._iPriceKind);

			_txtPrice.text = radarData._iPriceValue.ToString();
		}
		void SetPriceImage(int priceKind)
		{
			// Kind 1 shows the gold icon and kind 2 the dollar icon; any other kind leaves both
			// icons as they were.
			switch (priceKind)
			{
				case 1:
					if (_dollar.gameObject.activeSelf)
						_dollar.gameObject.SetActive(false);

					if (!_gold.gameObject.activeSelf)
						_gold.gameObject.SetActive(true);
					break;
				case 2:
					if (!_dollar.gameObject.activeSelf)
						_dollar.gameObject.SetActive(true);
					if (_gold.gameObject.activeSelf)
						_gold.gameObject.SetActive(false);
					break;
			}
		}
		public void SetPartDesc(WeaponBaseData weaponBaseData)
		{
			_txtTitle.text = Singleton<TableManager>.instance.language.GetLanguage(weaponBaseData._iNameStringIndex);
			_txtDesc.text = Singleton<TableManager>.instance.language.GetLanguage(weaponBaseData._iDescriptionStringIndex);
			// Weapons always show the dollar icon and their dollar price, without using any price
			// kind.
			_dollar.gameObject.SetActive(true);
			_gold.gameObject.SetActive(false);
			_txtPrice.text = weaponBaseData.GetPrice(EItemType.Dollar).ToString();
		}
	}
}
