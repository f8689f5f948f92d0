/*
 * Loads player hit sounds from the "table_PlayerHitSound" JSON array and groups them by weapon
 * type. LoadJson reads each row through the private PlayerHitSoundElemJson shape and converts its
 * AllowWeaponType string into an int list. Then, for every EWeaponType value, it caches the list
 * of elements that allow that type. HitSoundList only reads that cache, so LoadJson must run first
 * and only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

namespace TELRATO
{
    public class PlayerHitSoundElem	
	{
        public PlayerHitSoundElem()
        {
        }
		
		public int Index;
		public string Sound = string.Empty;
		public List<int> AllowWeaponTypes = new List<int>();
		public int Weight;
    }
	
	public class PlayerHitSoundTable 
	{
	    private readonly List<PlayerHitSoundElem> _data = new List<PlayerHitSoundElem>();

		/// <summary>
		/// Holds one entry per EWeaponType after LoadJson, including null entries for types that no
		/// element allows.
		/// </summary>
		private readonly Dictionary<EWeaponType, List<PlayerHitSoundElem>> _cache 
			= new Dictionary<EWeaponType,List<PlayerHitSoundElem>>();

		private List<EWeaponType> _weaponTypeList = Enum.GetValues(typeof(EWeaponType))
                                         .Cast<EWeaponType>()
                                         .ToList();

	    public PlayerHitSoundTable()
	    {
	    }

	    public void LoadJson()
	    {
			TextAsset LToast	= Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PlayerHitSound", false, true);
			if(LToast != null)
			{
				try
				{
					JsonData jdObject	= JsonMapper.ToObject(LToast.text);

					for(int i = 0; i < jdObject.Count; ++i)
					{
					    var data = JsonMapper.ToObject<PlayerHitSoundElemJson>(jdObject[i].ToJson());

						PlayerHitSoundElem elem = new PlayerHitSoundElem();
						elem.Index = data.Index;
						elem.Sound = data.Sound;
						elem.Weight = data.Weight;
						elem.AllowWeaponTypes
							= TableManager.ConvertStringToIntList(data.AllowWeaponType);

						_data.Add(elem);
					}
				}
				catch(Exception e)
				{
					Console.WriteLine("  Exception caught: {0}", e.Message);
				}

                // Runs after the try block, so the cache is still built from whatever rows loaded
                // before a parse failure; it is skipped only when the resource is missing. A
                // second LoadJson call would throw here, because _cache.Add meets existing keys
                // outside any catch.
                for (int i=0, iMax=_weaponTypeList.Count; i<iMax; ++i)
                {
                    _cache.Add( _weaponTypeList[i],
                                CacheHitSoundList(_weaponTypeList[i]) );
				}
			}
	    }

		/// <summary>
		/// AllowWeaponTypes 목록에 해당 무기 타입이 있는지 검사하는 함수
		/// </summary>
		private bool HasAllowWeaponType(List<int> AllowWeaponTypes, EWeaponType eWeaponType)
		{
			// Compares each entry with the enum's integer value in a linear scan, e.g. [2, 5]
			// matches only the weapon type whose value is 5.
			for (int i = AllowWeaponTypes.Count, cnt=0; cnt < i; ++cnt) 
			{
				if (AllowWeaponTypes[cnt] == (int)eWeaponType) 
				{
					return true;
				}
			}

			return false;
		}

        /// <summary>
        /// 게임 런타임 실행중 게임 도중에 Cache에는 데이터를 저장하지않지만 데이터를 가져옴
        /// </summary>
        public List<PlayerHitSoundElem> HitSoundList(EWeaponType eWeaponType)
	    {
            List<PlayerHitSoundElem> result = null;
            // Returns null when LoadJson has not built the cache or when no element allows that
            // weapon type; a non-null result is the cached list itself.
            _cache.TryGetValue(eWeaponType, out result);
            return result;
	    }

        /// <summary>
        /// LoadJson 할 때 데아터를 Cache에 저장
        /// </summary>
        public List<PlayerHitSoundElem> CacheHitSoundList(EWeaponType eWeaponType)
        {
            List<PlayerHitSoundElem> result = null;

            int iCount	= _data.Count;
			PlayerHitSoundElem ele = null;
			for(int i = 0; i < iCount; i++)
            {
                ele = _data[i];

                if(HasAllowWeaponType(ele.AllowWeaponTypes , eWeaponType))
				{
                    // The list is created only on the first match, so a type with no matching
                    // elements gets null, not an empty list.
                    if (result == null)
				    {
				        result = new List<PlayerHitSoundElem>();
				    }
				    result.Add(ele);
				}
			}

	        return result;
	    }
        /// <summary>
        /// * (**필독**)
        /// json string 파일에서 AllowWeaponTypes -->  string 상태로 들어오기때문에
        /// json string 파일에서 사용하기 위한 class
        /// </summary>
        private class PlayerHitSoundElemJson
        {
            public PlayerHitSoundElemJson()
            {
            }
            public int Index;
            public string Sound = string.Empty;
            public string AllowWeaponType = string.Empty;
            public int Weight;
        }
    }
}
