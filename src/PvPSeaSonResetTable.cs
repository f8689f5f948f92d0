/*
 * Loads PvP season reset rows from a JSON array asset under "DataTable/" into a dictionary keyed
 * by RankNum. LoadJson builds the resource path, parses the array, and copies RankNum, SeasonMedal
 * and SeasonResetRank from each element into a new data object.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Text;

namespace TELRATO
{
	public class PvPSeasonResetTable
	{
		// 기준정보 딕셔너리.
		private Dictionary<int, PvPSeasonResetData> _dicPvPSeasonResetData = new Dictionary<int, PvPSeasonResetData>();

        public PvPSeasonResetTable() { }

		public void LoadJson(string strFileName)
		{
			StringBuilder sbFileName = new StringBuilder();
			sbFileName.Append("DataTable/");
			sbFileName.Append(strFileName);
			TextAsset fileAsset = ResourceManager.instance.LoadResource<TextAsset>(sbFileName.ToString());

			// A missing asset leaves the dictionary empty and logs nothing.
			if ( fileAsset != null )
			{
				try
				{
				JsonData fileJsonData = JsonMapper.ToObject( fileAsset.text );

				for( int i = 0; i < fileJsonData.Count; i++ )
				{
					PvPSeasonResetJson loadData = JsonMapper.ToObject<PvPSeasonResetJson> ( fileJsonData[i].ToJson() );
					PvPSeasonResetData addData = new PvPSeasonResetData();
					addData.RankNum = loadData.RankNum;
					addData.SeasonMedal = loadData.SeasonMedal;
					addData.SeasonResetRank = loadData.SeasonResetRank;
					// Dictionary.Add throws on a repeated RankNum; the catch logs it, rows added
					// earlier stay, and later rows are not loaded.
					_dicPvPSeasonResetData.Add(addData.RankNum, addData);
				}
				}catch(System.Exception e)
				{
					Debug.LogError("PvPSeasonResetTable Exception caught: " + e.Message );
				}
			}
		}
	}
}
