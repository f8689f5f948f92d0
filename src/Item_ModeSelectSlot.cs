/*
 * Writes a mode name and three title and info pairs into a mode card's text fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Item_ModeSelectSlot : MonoBehaviour
	{
		[SerializeField]
		Inspactor _inspactor = new Inspactor();
		public void Set(string modeName,
			string title1,string title2,string title3,
			string info1, string info2, string info3)
		{
			_inspactor._modeText.text = modeName;
			// Both text arrays need at least three elements. Set does not touch the mode image.
			_inspactor._subTitle[0].text = title1;
			_inspactor._subTitle[1].text = title2;
			_inspactor._subTitle[2].text = title3;

			_inspactor._subInfo[0].text = info1;
			_inspactor._subInfo[1].text = info2;
			_inspactor._subInfo[2].text = info3;
		}
		[Serializable]
		public class Inspactor
		{
			[Header("[Image]")]
			public Image _modeImage;
		
			[Header("[Text]")]
			public Text _modeText;
			public Text[] _subTitle;
			public Text[] _subInfo;
		}
	}
}
