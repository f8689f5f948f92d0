/*
 * Shows one card pack: OnInsert looks the index up in the pack table and, when found, sets its
 * icon and index text; Remove resets to the Empty label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class PartnerCardPack : MonoBehaviour
	{
		#region Private Fields
		ModulePackElem _CardPackData;
		#endregion

		#region Public Fields
		public Sprite	_Default;
		public Sprite[] _Sprite;
		public Image	_Icon;
		public Text		_Text;
		#endregion

		void Start()
		{
			// Start replaces any inspector-assigned _Text with the first Text found on this object
			// or its children.
			_Text = gameObject.GetComponentInChildren<Text>();
			_Text.text = "Empty";
		}

		public virtual void OnInsert(int index)
		{
			_CardPackData = Singleton<TableManager>.instance.modulePackTable.FindIndex(index);

			if (_CardPackData == null)	return;

			// Pack indices are 1-based here, so index 1 uses the first sprite.
			_Icon.sprite = _Sprite[index - 1];
			_Text.text = "Index : " + index.ToString();
		}

		public virtual void Remove()
		{
			_CardPackData = null;
			_Icon.sprite = null;
			_Text.text = "Empty";
		}
		#region "Properties"
		public ModulePackElem CardData
		{
			get
			{
				return _CardPackData;
			}
		}

		#endregion
	}
}
