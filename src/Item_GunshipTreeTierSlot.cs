/*
 * Holds the tier label Text and replaces its string on request.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
	public class Item_GunshipTreeTierSlot : MonoBehaviour
	{
		public Text TierText;

		public void SetText(string text)
		{
			TierText.text = text;
		}
	}
}
