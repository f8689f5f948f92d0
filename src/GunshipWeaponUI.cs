/*
 * Turns a weapon list into on-screen fire buttons and turns presses on those buttons into UI input
 * commands. SetWeapon keeps only weapons whose fire type is Normal, binds them in order to the
 * first buttons and hides the rest. The press handlers then map a button index to one of five fire
 * commands through InputManager.
 */
using UnityEngine;
using TELRATO.Input;
using System.Collections.Generic;

namespace TELRATO
{
    public class GunshipWeaponUI : MonoBehaviour
    {
        public GunshipWeaponButton[]    _weaponButton;
        public Sprite[]                 _spriteWeapons;
        private List<Weapon>            _listWeapon = new List<Weapon>();

        #region 무기단축키
        /// <summary>
        /// Index i in a press handler selects Fire(i+1), so indices passed to the handlers must lie
        /// in 0 to 4.
        /// </summary>
        ECommand[] FireCommand = new ECommand[5]{ ECommand.Fire1, ECommand.Fire2, ECommand.Fire3, ECommand.Fire4, ECommand.Fire5 };
        #endregion

        public bool FireLimit { get; set; }

        void Awake()
        {
            Init();
        }

        public void Init()
        {
            if (_weaponButton.Length > 0)
            {
                for (int i = 0; i < _weaponButton.Length; i++)
                {
                    // Runs from Awake, so every button starts with Fire cleared.
                    _weaponButton[i].Fire = false;
                }
            }
        }

        public void SetWeapon(List<Weapon> listWeapon)
        {
            if (listWeapon == null)
                return;

            _listWeapon.Clear();

            for(int i = 0; i < listWeapon.Count; i++)
            {
                Weapon weapon = listWeapon[i];
                if (weapon.weaponbasedata._eFireType == EFireType.Normal)
                {
                    _listWeapon.Add(weapon);
                }
            }


			// Example: four buttons and two Normal weapons give buttons 0 and 1 their weapons and
			// icons, while buttons 2 and 3 are hidden; the activeSelf checks skip SetActive calls
			// that would change nothing.
			for (int i = 0; i < _weaponButton.Length; i++) 
			{	
				if(i < _listWeapon.Count)
				{
					if(false == _weaponButton[i].gameObject.activeSelf)
					{
						_weaponButton[i].gameObject.SetActive(true);
					}
					_weaponButton[i].WeaponData = _listWeapon[i];
					// _combat_Icon is used directly as an index into _spriteWeapons.
					_weaponButton[i].SetWeaponIcon(_spriteWeapons[_listWeapon[i].weaponbasedata._combat_Icon]);
				}
				else 
				{
					if(_weaponButton[i].gameObject.activeSelf)
					{
						_weaponButton[i].gameObject.SetActive(false);
					}

				}
			}
        }

        public void OnWeaponFire(int index)
        {
            InputManager.instance.SetUIInputCommand(FireCommand[index],1.0f,TELRATO.Input.Device.EButtonStatus.Down);
        }

        public void OnWeaponUp(int index)
        {
            // Release, pointer exit and ResetWeaponFireButton all send the same Up command with
            // value 0, so leaving the button ends a press just as releasing it does.
            InputManager.instance.SetUIInputCommand(FireCommand[index],0.0f,TELRATO.Input.Device.EButtonStatus.Up);
        }

        public void OnWeaponExit(int index)
        {
            InputManager.instance.SetUIInputCommand(FireCommand[index],0.0f,TELRATO.Input.Device.EButtonStatus.Up);
        }

        public void ResetWeaponFireButton(int index)
        {
            InputManager.instance.SetUIInputCommand(FireCommand[index],0.0f,TELRATO.Input.Device.EButtonStatus.Up);
        }
    }
}
