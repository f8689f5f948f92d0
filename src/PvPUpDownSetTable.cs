/*
 * Loads the PvP up/down setting rows from a JSON array asset under "DataTable/" into a dictionary
 * keyed by UpDownSetIndex. Each element is first mapped onto the Json class, then its five integer
 * fields are copied into a separate data object. That object is what the dictionary stores.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Text;

namespace TELRATO
{
    public class PvPUpDownSetJson
    {
        public int UpDownSetIndex;
        public int NormalWinUpValue;
        public int NormalLoseDownValue;
        public int RevengeWinUpExtraValue;
        public int RevengeLoseDownExtraValue;
    }

	public class PvPUpDownSetData
	{
        public int UpDownSetIndex;
        public int NormalWinUpValue;
        public int NormalLoseDownValue;
        public int RevengeWinUpExtraValue;
        public int RevengeLoseDownExtraValue;
	}

	public class PvPUpDownSetTable
	{
		/// <summary>
		/// Holds one entry per UpDownSetIndex, filled only by LoadJson. Calling LoadJson twice with
		/// the same file throws on the first repeated key.
		/// </summary>
		private Dictionary<int, PvPUpDownSetData> _dicPvPUpDownSetData = new Dictionary<int, PvPUpDownSetData>();

        public PvPUpDownSetTable() { }

        public void LoadJson(string strFileName)
		{
			StringBuilder sbFileName = new StringBuilder();
			sbFileName.Append("DataTable/");
			sbFileName.Append(strFileName);
			// The name is the caller's file name prefixed with "DataTable/", e.g. "pvp" becomes
			// "DataTable/pvp".
			TextAsset fileAsset = ResourceManager.instance.LoadResource<TextAsset>(sbFileName.ToString());

			// When the asset cannot be loaded, nothing is logged and the table stays as it was.
			if(fileAsset != null)
			{
				try
				{
				JsonData fileJsonData = JsonMapper.ToObject(fileAsset.text);	
				for(int i=0;i<fileJsonData.Count;i++)
				{
					PvPUpDownSetJson loadData = JsonMapper.ToObject<PvPUpDownSetJson>(fileJsonData[i].ToJson());
					PvPUpDownSetData addData = new PvPUpDownSetData();
					addData.UpDownSetIndex = loadData.UpDownSetIndex;
					addData.NormalWinUpValue = loadData.NormalWinUpValue;
					addData.NormalLoseDownValue = loadData.NormalLoseDownValue;
					addData.RevengeWinUpExtraValue = loadData.RevengeWinUpExtraValue;
					addData.RevengeLoseDownExtraValue = loadData.RevengeLoseDownExtraValue;
					// A duplicate UpDownSetIndex makes Add throw. The catch below logs the message
					// and stops the loop, so only the rows before the duplicate are kept.
					_dicPvPUpDownSetData.Add(addData.UpDownSetIndex, addData);
				}
				}catch(System.Exception e)
				{
					Debug.LogError("PvPUpDownSetTable Exception caught: " + e.Message );
				}
			}
		}
	}
}
