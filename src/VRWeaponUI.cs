using UnityEngine;
using System.Collections.Generic;
using TELRATO;

#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#else
#endif

namespace TELRATO
{
    public class VRWeaponUI : MonoBehaviour
    {
        #region Instance
        public static VRWeaponUI _instance = null;

        private void Awake()
        {
            _instance = this;
        }

        private void OnDestroy()
        {
            _instance = null;
        }
        #endregion

        public VRWeaponButtonUI[] _weaponButton;
        public Sprite[] _spriteWeapons;

        private List<Weapon> _listWeapon = new List<Weapon>();
        
        public void Init(List<Weapon> listWeapon)
        {
            SetWeapon(listWeapon);
        }

        void Update()
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }

            if (null == GameManager.instance._gunshipObject)
            {
                return;
            }
        }

        public void SetWeapon(List<Weapon> listWeapon)
        {
            if (listWeapon == null)
            {
                return;
            }

            _listWeapon.Clear();
            for(int i = 0; i < listWeapon.Count; ++i)
            {
                Weapon weapon = listWeapon[i];
                if(EFireType.Normal == weapon.weaponbasedata._eFireType)
                {
                    _listWeapon.Add(weapon);
                }
            }

            for (int i = 0; i < _weaponButton.Length; ++i)
            {
                if (i < _listWeapon.Count)
                {
                    _weaponButton[i].gameObject.SetActive(true);
                    _weaponButton[i].Init(_listWeapon[i], _spriteWeapons[_listWeapon[i].weaponbasedata._combat_Icon]);
                }
                else
                {
                    _weaponButton[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
