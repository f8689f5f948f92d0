/*
 * Singleton holding the message, card-pack and enchant popups for other UI code to reach.
 */
using UnityEngine;
using TELRATO;

public class PopupUI : TELRATO.Singleton<PopupUI>
{
	public MessagePopup messagePopup = null;

	public PartnerCardPackPopup modulePackPopup= null;

	public PartnerCardEnchantPopup moduleEnchantPopup = null;

	protected PopupUI() {}
	void Start ()
	{
	}

}
