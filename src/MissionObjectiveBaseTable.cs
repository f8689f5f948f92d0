/*
 * Loads mission objective definitions from a JSON text resource and looks them up by index.
 * LoadJson fetches the text asset through ResourceManager and parses it with LitJson as an array.
 * It maps each element onto MissionObjectiveBaseJson by property name and wraps it in a
 * MissionObjectiveBaseData. That wrapper turns MissionType into EMissionType and ShowCounter into
 * a bool. The records sit in one list that GetMissionObjectiveBaseData searches. LoadJson must run
 * before any lookup, and each call replaces the earlier contents.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;

namespace TELRATO
{
    /*
	json parse
	*/

    public class MissionObjectiveBaseJson
    {
        public int MissionObjectiveIndex { get; set; }

        public string Name { get; set; }

        public int TitleCaptionIndex { get; set; }

        public int MissionType { get; set; }

        public string ArgumentUnitTag1 { get; set; }

        public string ArgumentUnitTag2 { get; set; }

        public int Argument1 { get; set; }

        public int Argument2 { get; set; }

        public int Argument3 { get; set; }

        public int MissionUiType { get; set; }

        public int MissionUiArgument { get; set; }

        public int OtherUiType { get; set; }
        public int OtherUiArgument { get; set; }

        public int ShowCounter { get; set; }
    }


    /////////////////////////////////////////////////////////////////////////////////

    public class MissionObjectiveBaseData
    {
        /// <summary>
        /// Copies every field from the parsed record; only MissionType and ShowCounter change type.
        /// </summary>
        public MissionObjectiveBaseData(MissionObjectiveBaseJson missionObjectiveBaseJson)
        {
            MissionObjectiveIndex   = missionObjectiveBaseJson.MissionObjectiveIndex     ;
            Name                    = missionObjectiveBaseJson.Name                      ;
            TitleCaptionIndex       = missionObjectiveBaseJson.TitleCaptionIndex         ;
            // The cast accepts any int, so a number with no matching EMissionType member is kept
            // as it is rather than rejected.
            MissionType             = (EMissionType)missionObjectiveBaseJson.MissionType ;
            ArgumentUnitTag1        = missionObjectiveBaseJson.ArgumentUnitTag1          ;
            ArgumentUnitTag2        = missionObjectiveBaseJson.ArgumentUnitTag2          ;
            Argument1               = missionObjectiveBaseJson.Argument1                 ;
            Argument2               = missionObjectiveBaseJson.Argument2                 ;
            Argument3               = missionObjectiveBaseJson.Argument3                 ;
            MissionUiType           = missionObjectiveBaseJson.MissionUiType             ;
            MissionUiArgument       = missionObjectiveBaseJson.MissionUiArgument         ;
            OtherUiType             = missionObjectiveBaseJson.OtherUiType               ;
            OtherUiArgument         = missionObjectiveBaseJson.OtherUiArgument           ;
            // Only exactly 1 counts as true; 0, 2 or -1 all give false.
            ShowCounter             = missionObjectiveBaseJson.ShowCounter == 1;
        }

        public int MissionObjectiveIndex { get; set; }

        public string Name { get; set; }

        public int TitleCaptionIndex { get; set; }

        public EMissionType MissionType { get; set; }

        public string ArgumentUnitTag1 { get; set; }

        public string ArgumentUnitTag2 { get; set; }

        public int Argument1 { get; set; }

        public int Argument2 { get; set; }

        public int Argument3 { get; set; }

        public int MissionUiType { get; set; }

        public int MissionUiArgument { get; set; }

        public int OtherUiType { get; set; }
        public int OtherUiArgument { get; set; }

        public bool ShowCounter { get; set; }
	}

    public class MissionObjectiveBaseTable
    {
        /// <summary>
        /// Filled by LoadJson in file order and may hold several entries with the same index.
        /// </summary>
        private List<MissionObjectiveBaseData> _listMissionObjectiveBaseData = new List<MissionObjectiveBaseData>();

        public void LoadJson(string strFileName)
        {
            // Cleared first, so a reload never mixes in old records, and a missing asset leaves
            // the table empty.
            _listMissionObjectiveBaseData.Clear();

            TextAsset txtAssetParseFile = ResourceManager.instance.LoadResource<TextAsset>( strFileName , false);

            if (txtAssetParseFile != null)
            {
                try
                {
                    // The top-level value is expected to be an array, and Count is the number of
                    // its elements.
                    JsonData jsonData = JsonMapper.ToObject(txtAssetParseFile.text);
                    for (int iLoop = 0; iLoop < jsonData.Count; ++iLoop)
                    {
                        // Each element is written back to JSON text and mapped to the typed class,
                        // matching keys to property names.
                        MissionObjectiveBaseJson missionObjectiveBaseJson = JsonMapper.ToObject<MissionObjectiveBaseJson>(jsonData[iLoop].ToJson());

                        MissionObjectiveBaseData missionObjectiveBaseData = new MissionObjectiveBaseData( missionObjectiveBaseJson );

                        _listMissionObjectiveBaseData.Add(missionObjectiveBaseData);
                    }
                }
                catch (System.Exception e)
                {
                    // Records added before the failing element stay in the list, so a bad entry
                    // leaves a partial table rather than an empty one.
                    Debug.LogError("MissionObjectiveBaseTable Exception caught: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Returns the first record whose MissionObjectiveIndex matches, or null when none does.
        /// With duplicates, the one earliest in the file wins. Each call scans the whole list.
        /// </summary>
        public MissionObjectiveBaseData GetMissionObjectiveBaseData( int iMissionObjectiveIndex )
        {
            MissionObjectiveBaseData retVal = null;

            List<MissionObjectiveBaseData> data = _listMissionObjectiveBaseData.Where(x => (x.MissionObjectiveIndex == iMissionObjectiveIndex)).ToList();

            // 1개
            if ( data.Count > 0 )
                retVal = data[ 0 ];

            return retVal;
        }

    }
}
