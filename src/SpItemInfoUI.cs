/*
 * Shows the count of the first inventory item of the set type whose effect matches itemEffect, or
 * a not-found text with the toggle switched off. The display is refreshed in Start and again on
 * every enable.
 */
using UnityEngine;
using TELRATO;
using UnityEngine.UI;


public class SpItemInfoUI : MonoBehaviour {
	private Text text;

	public EItemType type;
	public int itemKind;

	public int itemEffect;
	int cnt;
	Toggle toggle;
	/// <summary>
	/// The child Text and Toggle are cached here, before SetupItem first runs.
	/// </summary>
	void Awake()
	{
		text = GetComponentInChildren<Text>();
		toggle = GetComponentInChildren<Toggle>();

	}


	void Start () {
		SetupItem();
	}

	 void SetupItem()
	{
		var itemList = TELRATO.Singleton<InventoryManager>.instance.FindItemListOfType(type);

		for (int i = 0; i < itemList.Count; i++) 
		{
			ItemElem elem = (ItemElem)itemList[i].ItemInfo;

			if(elem.effect == itemEffect)
			{
				cnt = elem.ItemValue; 
				text.text = "특수아이템"+ elem.effect + "-"+elem.effect+"번" + cnt+ "개";

				ActiveItem();
				                       
				return;
			}
		}

		text.text = "해당아이템 없음";
		toggle.isOn = false;

		return;

	}

	void OnEnable()
	{
		SetupItem ();
	}
	
	public void ActiveItem()
	{

	}

}
