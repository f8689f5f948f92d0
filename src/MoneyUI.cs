/*
 * Shows the inventory's gold and dollar amounts and rewrites each label only when its value
 * differs from the one seen on the previous frame.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;
using UnityEngine.UI;

using TELRATO;

namespace TELRATO
{
	public class MoneyUI : MonoBehaviour
	{
		public Text _gold;
		public Text _dollar;

		/// <summary>
		/// Starting at -1 makes the first frame with a user write both labels, unless an amount is
		/// itself -1.
		/// </summary>
		int _prevGold = -1;
		int _prevDollar = -1;

		void Update()
		{
			if (!isActiveAndEnabled)
				return;

			if (Singleton<UserData>.instance.User != null)
			{
				if (_prevGold != Singleton<InventoryManager>.instance.GetGold())
				{
					// This format groups thousands and always prints at least one digit, so
					// 1234567 becomes 1,234,567 (with the culture's separator) and 0 becomes 0.
					_gold.text = string.Format("{0:##,##0}", Singleton<InventoryManager>.instance.GetGold());
				}
				_prevGold = Singleton<InventoryManager>.instance.GetGold();

				if (_prevDollar != Singleton<InventoryManager>.instance.GetDollar())
				{
					_dollar.text = string.Format("{0:##,##0}", Singleton<InventoryManager>.instance.GetDollar());
				}
				_prevDollar = Singleton<InventoryManager>.instance.GetDollar();
			}
		}
	}
}
