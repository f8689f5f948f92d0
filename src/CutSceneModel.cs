/*
 * Builds a display-only copy of a player gunship for a cut scene and animates it. On Start it
 * loads the unit's mobile model under this object, wraps each main and tail rotor dummy it finds
 * in a RotorController, hands all of the model's renderers to the gunship and attaches a weapon
 * model for every weapon in the gunship's WeaponManager. Update then ticks every rotor controller
 * each frame, and the rotor sound is held between OnEnable and OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
    public class CutSceneModel : MonoBehaviour
    {		
		/// <summary>
		/// Source of the unit data, the weapon list and material handling; when it is null,
		/// LoadGunship does nothing.
		/// </summary>
		public User _gunship;
		
		private GameObject _gameObj;
		
		private List<RotorController> _ListMainRotor = new List<RotorController>();
		private List<RotorController> _ListTailRotor = new List<RotorController>();
		
		/// <summary>
		/// Base speeds handed to each RotorController; main rotors get this value with a sign
		/// chosen per rotor.
		/// </summary>
		private float _fMainRotorSpeed = 30f;
		private float _fTailRotorSpeed = 30f;
        protected SoundSource _roterSoundSource;
		
        /// <summary>
        /// Stays empty until LoadGunship runs, so the first OnEnable, which comes before Start,
        /// requests no sound.
        /// </summary>
        private string _strRotorSound = string.Empty;

		void Start()
		{
			LoadGunship();
		}
				
		public void LoadGunship()
		{
			if(_gunship != null)
			{
				PlayerUnitData pPlayerUnitData = _gunship.playerUnitData;
				if(pPlayerUnitData != null)
				{
					string strPath = pPlayerUnitData.MobileResourcePath;				
					_gameObj = ResourceManager.instance.LoadResource<GameObject>(strPath, true);
					if(_gameObj != null)
					{
						Utility.SetParent(_gameObj, this.transform, true);
					}	
					
					// Probes the suffixes 01 to 04 for both main and tail rotor dummies; a model
					// with fewer rotors just misses those lookups.
					for(int i = 1; i < 5; ++i)
					{
						string strmainRotor = "dum_MainRotor_0" + i.ToString();
						Transform pMainRotorTransforom = Utility.SearchHierarchyForTransform(_gameObj.transform, strmainRotor);
						if(pMainRotorTransforom != null)
						{
							// Odd-numbered main rotors get +1 and even ones -1, so rotor 01 and
							// rotor 02 spin in opposite directions.
							float fDir = i % 2 == 0 ? -1 : 1;
							RotorController pRotorController = new RotorController();
							// All four speed arguments receive the same signed value.
							float fNormalAni = fDir * _fMainRotorSpeed, fNormalMaterialAni = fDir * _fMainRotorSpeed
                                , fOverAni = fDir * _fMainRotorSpeed, fOverMaterialAni = fDir * _fMainRotorSpeed;

							pRotorController.Init(pMainRotorTransforom, fNormalAni, fNormalMaterialAni, fOverAni, fOverMaterialAni, Vector3.up, true);
							_ListMainRotor.Add(pRotorController);
						}
						
						string strTailRotor = "dum_TailRotor_0" + i.ToString();
						Transform pTailRotorTransforom = Utility.SearchHierarchyForTransform(_gameObj.transform, strTailRotor);
						if(pTailRotorTransforom != null)
						{
							RotorController pRotorController = new RotorController();
							// Tail rotors spin about the right axis, all in the same direction and
							// at the same speed.
							pRotorController.Init(pTailRotorTransforom, _fTailRotorSpeed, _fTailRotorSpeed, _fTailRotorSpeed, _fTailRotorSpeed, Vector3.right, true);
							_ListTailRotor.Add(pRotorController);
						}
					}
					
					// Includes inactive children, so renderers that are hidden at load time are
					// still handed over.
					_gunship.SetMaterial(new List<Renderer>(_gameObj.GetComponentsInChildren<Renderer>(true)));
					
					WeaponManager pWeaponManager = _gunship.GetComponent<WeaponManager>();				
					List<Weapon> pWeaponList = pWeaponManager._listWeapon;
					for(int i = 0; i < pWeaponList.Count; ++i)
					{
						Weapon pWeapon = pWeaponList[i];
						// The base group index selects the sockets and the weapon index selects
						// the model.
						SetWeaponModel(pWeapon._iWeaponBaseGroupIndex, pWeapon._iWeaponIndex);
					}
					
					// The sound name is stored here; OnEnable starts the sound. Because OnEnable
					// runs before Start, the sound is also started here if already enabled.
					_strRotorSound = pPlayerUnitData.RotorSound;
					if(isActiveAndEnabled)
						OnEnable();
				}
			}
		}
		
		
		/// <summary>
		/// Attaches a separate instance of the weapon's part model to every socket of its group
		/// that exists in the loaded model. Nothing happens when the weapon index has no table
		/// entry, and sockets missing from the hierarchy are skipped.
		/// </summary>
		public void SetWeaponModel(int iWeaponBaseGroupIndex, int iWeaponIndex)
		{
	        WeaponBaseData weapon = TableManager.instance.weaponbasetable.FindIndex(iWeaponIndex);
	        if (weapon != null)
	        {
	            WeaponBaseGroupData weaponGroup = TableManager.instance.weaponBaseGroupTable.Find(iWeaponBaseGroupIndex);
	            for (int i = 0, max = weaponGroup.SocketNames.Count; i < max; ++i)
	            {
	                Transform weaponPosObj = Utility.SearchHierarchyForTransform(_gameObj.transform, weaponGroup.SocketNames[i]);
	                if (weaponPosObj != null)
	                {
						string strPath = "Models/Unit/Parts/" + weapon._strResourcePath;	                    
						GameObject weaponObject = ResourceManager.instance.LoadResource<GameObject>(strPath, true, true);

	                    if (weaponObject != null)
	                    {
	                        weaponObject.transform.SetParent(weaponPosObj);

	                        // Zero local position, identity rotation and unit scale make the part
	                        // sit exactly on its socket.
	                        weaponObject.transform.localPosition = Vector3.zero;
	                        weaponObject.transform.localRotation = Quaternion.identity;
	                        weaponObject.transform.localScale = Vector3.one;
	                    }
	                }
	            }
	        }
		}

		void Update()
		{
			// Advances every main rotor, then every tail rotor, once per frame.
			for(var rotor = _ListMainRotor.GetEnumerator(); rotor.MoveNext();)
				rotor.Current.Update();
			
			for(var rotor = _ListTailRotor.GetEnumerator(); rotor.MoveNext();)
				rotor.Current.Update();
		}

        void OnEnable()
        {
            // Fetches and plays the rotor sound only when no source is held yet and a sound name
            // is known.
            if(_roterSoundSource == null)
            {
                if(!string.IsNullOrEmpty(_strRotorSound))
                {
                    _roterSoundSource = SoundManager.instance.GetSound(_strRotorSound, EAudioGroup.PlayerRotor);
                    _roterSoundSource.Play();
                }
            }      
        }

        void OnDisable()
        {
            // Hands the source back through Release when the object is disabled.
            if (_roterSoundSource != null)
                _roterSoundSource.Release();
        }
    }
}
