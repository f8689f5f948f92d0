/*
 * Caches the ammo panels found under InGameUI.ammoUI in Awake, then shows one panel for each
 * weapon given to SetWeapon. Each panel is expected to hold MAX_WEAPON_COUNT children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace TELRATO
{
	public class AmmoUI : MonoBehaviour
	{
		Transform[]                         _ammoPanelTF = new Transform[ConstKey.MAX_WEAPON_COUNT];
		GameObject[,]                       _imageObj = new GameObject[ConstKey.MAX_WEAPON_COUNT,ConstKey.MAX_WEAPON_COUNT];
		Image[,]                            _image = new Image[ConstKey.MAX_WEAPON_COUNT,ConstKey.MAX_WEAPON_COUNT-1];
		Text[]                              _text = new Text[ConstKey.MAX_WEAPON_COUNT];
		List<Weapon>                        _listWeapon = new List<Weapon>();

		void Awake()
		{
			Init();
		}

		void Start()
		{
		}

		void Init()
		{
			for (int i = 0; i < ConstKey.MAX_WEAPON_COUNT; ++i)
			{
				_ammoPanelTF[i] = InGameUI.ammoUI.transform.GetChild(i);
				for (int j = 0; j < ConstKey.MAX_WEAPON_COUNT; ++j)
				{
					_imageObj[i,j] = _ammoPanelTF[i].GetChild(j).gameObject;
					// The first MAX_WEAPON_COUNT-1 children of a panel supply Image components,
					// and the last child supplies the panel's Text.
					if ( j < ConstKey.MAX_WEAPON_COUNT-1 )
						_image[i,j] = _imageObj[i,j].GetComponent<Image>();
					if ( j == ConstKey.MAX_WEAPON_COUNT-1 )
						_text[i] = _imageObj[i,j].GetComponent<Text>();
				}
			}
		}

		public void SetWeapon(List<Weapon> listWeapon)
		{
			// Every panel is hidden first, so only panels 0 to Count-1 end up visible; listWeapon
			// must not hold more than MAX_WEAPON_COUNT entries.
			for ( int i = 0; i < ConstKey.MAX_WEAPON_COUNT; ++i )
				_ammoPanelTF[i].gameObject.SetActive(false);

			for ( int i = 0; i < listWeapon.Count; ++i )
			{
				Weapon data = listWeapon[i];
				_listWeapon.Add(data);
				_ammoPanelTF[i].gameObject.SetActive(true);
			}
		}

		void Update()
		{
		}
	}
}
