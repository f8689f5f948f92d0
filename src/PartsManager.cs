/*
 * Loads the parts table from a JSON text resource into a dictionary keyed by part index, and
 * serves lookups by index. CreateDictionary must run before FindIndex can return anything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TELRATO
{
	public class PartsManager
	{
		private Dictionary<int, PartsData>		_dicPartsData = new Dictionary<int, PartsData> ();

		public PartsManager()
		{
		}

		public void CreateDictionary(string strFileName)
		{
			LoadJson(strFileName);
		}

		private void LoadJson(string strFileName)
		{
			TextAsset text = ResourceManager.instance.LoadResource<TextAsset>(strFileName, false, true);
			if (text != null)
			{
				// A parse error, or a duplicate Index that makes Dictionary.Add throw, is logged
				// and stops the load; rows added before it are kept.
				try
				{
					LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(text.text);
					for (int i = 0; i < jsonData.Count; ++i)
					{
						JsonPartsData tData = new JsonPartsData ();
						tData._iIndex = Convert.ToInt32 (jsonData[i] ["Index"].ToString());
						tData._iPartsType = Convert.ToInt32 (jsonData [i] ["PartsType"].ToString());
						tData._strModelPath = jsonData [i] ["ModelPath"].ToString();
						tData._strBoneName = jsonData [i] ["BoneName"].ToString();
						
						PartsData partsData = new PartsData();
						partsData._iIndex = tData._iIndex;
						// The integer is cast without a range check, so any number becomes an
						// EPartsType value, whether or not it names a member.
						partsData._ePartsType = (EPartsType)tData._iPartsType;
						partsData._strModelPath = tData._strModelPath;
						partsData._strBoneName = tData._strBoneName;
						
						_dicPartsData.Add (partsData._iIndex, partsData);
					}
				}
				catch(Exception e)
				{
					Debug.LogError ("Exception caught: " + e.Message);
				}
			}
		}
		
		/// <summary>
		/// Returns null when the index is not in the table.
		/// </summary>
		public PartsData FindIndex(int iIndex)
		{
			PartsData partsData = null;
			this._dicPartsData.TryGetValue(iIndex, out partsData);
			return partsData;
		}
	}
}
