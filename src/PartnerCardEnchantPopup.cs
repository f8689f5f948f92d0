/*
 * A popup that starts hidden and opens only when the item's ItemIndex resolves to a module-table
 * entry; closing just deactivates it.
 */
using UnityEngine;

namespace TELRATO
{
	public class PartnerCardEnchantPopup : MonoBehaviour
	{
		#region Monobehaviour
		void Start()
		{
			SetActive(false);
		}
		#endregion

		#region Public Methods

		public void SetPackData(ModuleItemElem data)
		{
			ModuleElem cardSetInfo = Singleton<TableManager>.instance.moduleTable.FindIndex(data.ItemIndex);

			if (cardSetInfo == null)
				return;

			SetActive(true);
		}

		public void SetActive(bool active)
		{
			// Comparing activeSelf first skips redundant SetActive calls.
			if (gameObject.activeSelf != active)
				gameObject.SetActive(active);
		}


		public void OnClose()
		{
			SetActive(false);
		}

		#endregion
	}
}
