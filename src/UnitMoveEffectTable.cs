/*
 * Loads unit movement effect rows from a JSON array into a dictionary keyed by MoveID. The float
 * columns are scaled down on load, and FindIndex returns the stored row or null.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

namespace TELRATO
{
    public class UnitMoveEffectElem
    {
        public int    MoveID       {get; set;}
        public int    BaseDirection{get; set;}
        public float  MaxSpeedFst  {get; set;}
        public float  MaxTimeFst   {get; set;}
        public float  MaxSpeedSnd  {get; set;}
        public float  MaxTimeSnd   {get; set;}
        public float  BaseRot      {get; set;}
        public int    MoveType     { get; set; }
    }

    public class UnitMoveEffect
    {
        private Dictionary<int, UnitMoveEffectElem> _Dictionary = new Dictionary<int, UnitMoveEffectElem>();
               
        public UnitMoveEffect ()
        {

        }

        public void LoadJson (string fileName)
        {
            var getTableText = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);

            if (getTableText != null)
            {
                try
                {
                    JsonData load_data = JsonMapper.ToObject(getTableText.text);

                    for (int a = 0; a < load_data.Count; ++a)
                    {
                        UnitMoveEffectElem getJsonData = JsonMapper.ToObject<UnitMoveEffectElem>(load_data[a].ToJson());

                        // The table stores these five values multiplied by 10000. For example, a
                        // stored 25000 becomes 2.5. MoveID, BaseDirection and MoveType are kept as
                        // read.
                        getJsonData.MaxSpeedFst *= 0.0001f;
                        getJsonData.MaxTimeFst *= 0.0001f;
                        getJsonData.MaxSpeedSnd *= 0.0001f;
                        getJsonData.MaxTimeSnd *= 0.0001f;
                        getJsonData.BaseRot *= 0.0001f;

                        // A repeated MoveID makes Add throw. The catch prints the message and
                        // skips every later row.
                        _Dictionary.Add(getJsonData.MoveID, getJsonData);
                    }
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Returns null when the id was not loaded.
        /// </summary>
        public UnitMoveEffectElem FindIndex(int index)
        {
                       
            UnitMoveEffectElem getData = null;

		    if(_Dictionary.ContainsKey(index))
		    {
                getData = _Dictionary[index];
            }
			
			return getData;
        }

    }
}
