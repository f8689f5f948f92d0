/*
 * Renders one module card's details. SetCardInformation clears the panel, hides the equipped
 * marker and shows the module's localized name, looked up in the module table by ItemIndex.
 * SetAttribute loads an attribute-row prefab, parents it under the given section, copies this
 * panel's scale and records the row in a list. Clear empties the name and hands every recorded row
 * back to the ResourceManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TELRATO {
	public class PartnerCardInformation : MonoBehaviour {

		#region Private Fields
		/// <summary>
		/// Rows placed under each section; only rows added to one of these lists are returned by
		/// Clear.
		/// </summary>
		private List<PartnerCardAttribute>  _lstBasicAttributes = new List<PartnerCardAttribute>();
		private List<PartnerCardAttribute>  _lstSpecialAttributes = new List<PartnerCardAttribute>();
		private List<PartnerCardAttribute>  _lstPassiveAttributes = new List<PartnerCardAttribute>();

		#endregion

		#region Public Fields
		public Image 		_ImgGrade;
		public Image		_ImgPartnerCard;
		public Image		_ImgEquiped;

		public RectTransform	_trBasicAttribute;
		public Text				_TxtName;
		public RectTransform	_trSpecialAttribute;
		public RectTransform	_trPassiveAttribute;
		#endregion


		#region "Properties"
		/// <summary>
		/// The equipped state is the visibility of the marker image, so reading it gives whatever
		/// was last set.
		/// </summary>
		public bool Equiped
		{
			get
			{
				return _ImgEquiped.gameObject.activeSelf;
			}
			set
			{
				_ImgEquiped.gameObject.SetActive(value);
			}		
		}
		#endregion

		#region Public Methods
		void Start () {
		
		}

		public void SetCardInformation(ModuleItemElem data, EModuleUIType type)
		{
			Clear();
			if (_ImgEquiped.gameObject.activeSelf)
			{
				_ImgEquiped.gameObject.SetActive(false);
			}

			ModuleElem moduleInfo = Singleton<TableManager>.instance.moduleTable.FindIndex(data.ItemIndex);
			// If the index is missing from the table, the name stays empty from Clear.
			if (moduleInfo != null)
			{
				_TxtName.text = Singleton<TableManager>.instance.language.GetLanguage(moduleInfo.NameStringIndex);
			}
		}

		public void SetAttribute(RectTransform _parentRT, List<PartnerCardAttribute> list, int index, string strDescription)
		{
			GameObject attriPref = Singleton<ResourceManager>.instance.LoadResource<GameObject>("UI/FE/Partner/PartnerCardAttribute", true, true);
			var pAttri = attriPref.GetComponent<PartnerCardAttribute>();
			if (pAttri != null)
			{
				pAttri.transform.SetParent(_parentRT.transform);
				pAttri.OnSetAttribute(index, strDescription);
				var rtinfo = pAttri.gameObject.GetComponent<RectTransform>();
				rtinfo.anchoredPosition = Vector2.zero;
				var parentrt = this.gameObject.GetComponent<RectTransform>();
				// Matches the row to this panel's own local scale, such as the Ratio an enchant
				// slot applies.
				rtinfo.localScale = parentrt.localScale;
				list.Add(pAttri);
			}
		}

		public void Clear()
		{
			_TxtName.text = string.Empty;

			foreach (var pIter in _lstBasicAttributes)
			{
				ResourceManager.ReturnObject(pIter.gameObject);
			}
			_lstBasicAttributes.Clear();

			foreach (var pIter in _lstSpecialAttributes)
			{
				ResourceManager.ReturnObject(pIter.gameObject);
			}
			_lstSpecialAttributes.Clear();

			foreach (var pIter in _lstPassiveAttributes)
			{
				ResourceManager.ReturnObject(pIter.gameObject);
			}
			_lstPassiveAttributes.Clear();		
		}

		#endregion
	}
}
