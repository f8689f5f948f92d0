/*
 * Owns the parts mounted on this GameObject, keyed by part index. It creates them from the parts
 * table at Start, forwards Update to each one every frame, and calls Detach on each when
 * destroyed. Radar and Booster parts are also cached in their own fields, which are set on attach
 * and cleared on detach. Attaching an index that is already present is ignored, so each index maps
 * to at most one part.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
	public class PartsSystem : MonoBehaviour
	{
		public int[]						_aPartsIndex;
		
		private Dictionary<int, Parts>		_dicParts = new Dictionary<int, Parts>();
		
		public RadarParts					_radarParts;
		public BoosterParts					_boosterParts;
		
		void Start()
		{
			for(int i = 0, count = _aPartsIndex.Length ; i < count ; ++i)
			{
				AttachParts(_aPartsIndex[i]);
			}
		}
		
		/// <summary>
		/// Registers a part that is already built, without calling Initialize or Attach on it.
		/// </summary>
		public void AttachParts(Parts parts)
		{
			bool bResult = _dicParts.ContainsKey(parts._partsData._iIndex);
			if(bResult == false)
			{
				_dicParts.Add(parts._partsData._iIndex, parts);

				if(parts._partsData._ePartsType == EPartsType.Radar)
				{
					// The as cast gives null when a Radar-typed part is not a RadarParts instance.
					_radarParts = parts as RadarParts;
				}
				else if(parts._partsData._ePartsType == EPartsType.Booster)
				{
					_boosterParts = parts as BoosterParts;
				}
			}
		}
		
		public void AttachParts(int iPartsIndex)
		{
			bool bResult = _dicParts.ContainsKey(iPartsIndex);
			if(bResult == false)
			{
				// The lookup needs TableManager's parts table to be loaded first. An unknown
				// index, or a type that CreateParts does not handle, adds nothing.
				PartsData partsData = TableManager.instance.partsmanager.FindIndex(iPartsIndex);
				if(partsData != null)
				{
					Parts newParts = CreateParts(partsData);
					if(newParts != null)
					{
						_dicParts.Add(newParts._partsData._iIndex, newParts);

						if(newParts._partsData._ePartsType == EPartsType.Radar)
						{
							_radarParts = newParts as RadarParts;
						}
						else if(newParts._partsData._ePartsType == EPartsType.Booster)
						{
							_boosterParts = newParts as BoosterParts;
						}
					}
				}
			}
		}
		
		public void DetachParts(Parts parts)
		{
			bool bResult = _dicParts.ContainsKey(parts._partsData._iIndex);
			if(bResult == true)
			{
				// Detaches the instance stored under that index, which may not be the argument
				// itself, then clears the cached field that matches the argument's type.
				_dicParts[parts._partsData._iIndex].Detach();
				_dicParts.Remove(parts._partsData._iIndex);

				if(parts._partsData._ePartsType == EPartsType.Radar)
				{
					_radarParts = null;
				}
				else if(parts._partsData._ePartsType == EPartsType.Booster)
				{
					_boosterParts = null;
				}
			}
		}
		
		public void DetachParts(int iPartsIndex)
		{
			bool bResult = _dicParts.ContainsKey(iPartsIndex);
			if(bResult == true)
			{
				Parts parts = _dicParts[iPartsIndex];
				parts.Detach();
				_dicParts.Remove(iPartsIndex);

				if(parts._partsData._ePartsType == EPartsType.Radar)
				{
					_radarParts = null;
				}
				else if(parts._partsData._ePartsType == EPartsType.Booster)
				{
					_boosterParts = null;
				}
			}
		}
		
		/// <summary>
		/// Initialize runs Attach, so the model is already on its socket when the part is
		/// registered. Types other than None, Radar and Booster return null.
		/// </summary>
		private Parts CreateParts(PartsData partsData)
		{
			Parts newParts = null;
			switch(partsData._ePartsType)
			{
				case EPartsType.None:
				{
					newParts = new Parts();
					newParts.Initialize(gameObject, partsData);
				}
				break;
					
				case EPartsType.Radar:
				{
					RadarParts radarParts = new RadarParts();
					radarParts.Initialize(gameObject, partsData);
					newParts = radarParts;
				}
				break;
					
				case EPartsType.Booster:
				{
					BoosterParts boosterParts = new BoosterParts();
					boosterParts.Initialize(gameObject, partsData);
					newParts = boosterParts;
				}
				break;
			}
			return newParts;
		}
		
		void Update()
		{
			if(TSingleton<GameEnviroment>.instance.isPauseGame)
				return;

			Dictionary<int, Parts>.Enumerator enumerator = _dicParts.GetEnumerator();
			while(enumerator.MoveNext())
			{
				Parts parts = enumerator.Current.Value;
				parts.Update();
			}
		}
		
		void OnDestroy()
		{
			// Returns the spawned models when this component is destroyed; the dictionary itself
			// is not cleared.
			Dictionary<int, Parts>.Enumerator enumerator = _dicParts.GetEnumerator();
			while(enumerator.MoveNext())
			{
				Parts parts = enumerator.Current.Value;
				parts.Detach();
			}
		}
	}
}
