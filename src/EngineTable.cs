/*
 * Loads the engine table from a JSON text resource into a list of EngineData rows and looks rows
 * up by engine index. LoadJson parses the top-level array and maps each element onto EngineJson
 * through LitJson. It copies the fields into an EngineData, widening integers to float for the
 * boost values and converting the limit-group string to an int list, then appends the row. Find
 * scans that list linearly.
 */
using System.Collections.Generic;
using UnityEngine;

using LitJson;

namespace TELRATO
{
    /// <summary>
    /// JsonMapper fills these properties by name from each element's keys; every numeric column is
    /// read as an integer.
    /// </summary>
    public class EngineJson
    {
        public int EngineIndex { get; set; }
        public int GainType { get; set; }
        public int NameStringIndex { get; set; }
        public string ResourcePath { get; set; }
        public int BoostPowerMax { get; set; }
        public int BoostPowerUseAmount { get; set; }
        public int BoostPowerRecoverAmount { get; set; }
        public int BoostPowerRecoverCool { get; set; }
        public int BoostMaxSpeed { get; set; }
        public int BoostAccelerateSpeed { get; set; }
        public int BoostDecelerateSpeed { get; set; }
        public int FovMinValue { get; set; }
        public int FovMaxValue { get; set; }
        public int FovAccelerateSpeed { get; set; }
        public int FovDecelerateSpeed { get; set; }
        public string UseLimitGroupIndex { get; set; }
        public int PriceKind { get; set; }
        public int PriceValue { get; set; }
        public string Hangar_Icon { get; set; }
        public int DescriptionStringIndex { get; set; }
        public string EffectOn { get; set; }
        public string EffectOff { get; set; }
        public string BoosterSound { get; set; }
    }

    /// <summary>
    /// Runtime form of one engine row. The boost values are floats holding the table's integer
    /// values, so the table cannot supply fractional amounts.
    /// </summary>
    public class EngineData
    {
        public int _iEngineIndex
        {
            get;
            set;
        }

        public int _iGainType
        {
            get;
            set;
        }

        public int _NameStringIndex
        {
            get;
            set;
        }

        public string _strResourcePath
        {
            get;
            set;
        }

        /// <summary>
        /// Upper bound for current boost power; EngineMgr reads it through an attribute wrapper.
        /// </summary>
        public float _fBoostPowerMax
        {
            get;
            set;
        }

        /// <summary>
        /// EngineMgr multiplies this by frame time, so it acts as a per-second drain rate.
        /// </summary>
        public float _fBoostPowerUseAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Per-second refill rate, applied only after the recover cooldown has elapsed.
        /// </summary>
        public float _fBoostPowerRecoverAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Seconds without spending before the refill resumes.
        /// </summary>
        public float _fBoostPowerRecoverCool
        {
            get;
            set;
        }

        public float _fBoostMaxSpeed
        {
            get;
            set;
        }

        public float _fBoostAccelerateSpeed
        {
            get;
            set;
        }

        public float _fBoostDeceletateSpeed
        {
            get;
            set;
        }

        public int _iFovMinValue
        {
            get;
            set;
        }

        public int _iFovMaxValue
        {
            get;
            set;
        }

        public int _iFovAccelerateSpeed
        {
            get;
            set;
        }

        public int _iFovDecelerateSpeed
        {
            get;
            set;
        }

        public List<int> _listUseLimitGroupIndex
        {
            get;
            set;
        }

        public int _iPriceKind
        {
            get;
            set;
        }

        public int _iPriceValue
        {
            get;
            set;
        }

        public string _strHangar_Icon
        {
            get;
            set;
        }

        public int _DescriptionStringIndex
        {
            get;
            set;
        }

        public string _strEffectOn
        {
            get;
            set;
        }

        public string _strEffectOff
        {
            get;
            set;
        }

        public string _strBoosterSound
        {
            get;
            set;
        }
    }

    public class EngineTable
    {
        public EngineTable()
        {
        }

        /// <summary>
        /// This is the only entry point for loading; each call appends rows to the existing list.
        /// </summary>
        public void CreateDictionary(string strFileName)
        {
            LoadJson(strFileName);
        }

        /// <summary>
        /// Rows are kept in file order, and Find searches this list.
        /// </summary>
        List<EngineData> _listEngineData = new List<EngineData>();
        private void LoadJson(string strFileName)
        {
            // If the resource is not found, nothing is loaded and Find returns null for every
            // index.
            TextAsset asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(strFileName, false, true);
            if (asset != null)
            {
                // A parse or mapping error logs its message and keeps the rows added before it, so
                // one bad element cuts off the rest of the table.
                try
                {
                    JsonData data = JsonMapper.ToObject(asset.text);
                    // Each element is serialized back to JSON text and mapped into EngineJson on
                    // its own.
                    for (int i = 0; i < data.Count; ++i)
                    {
                        EngineJson json = JsonMapper.ToObject<EngineJson>(data[i].ToJson());
                        EngineData itemData = new EngineData();
                        itemData._iEngineIndex = json.EngineIndex;
                        itemData._iGainType = json.GainType;
                        itemData._NameStringIndex = json.NameStringIndex;
                        itemData._strResourcePath = json.ResourcePath;
                        // The int columns convert implicitly to float, e.g. a BoostPowerMax of 100
                        // becomes 100.0f.
                        itemData._fBoostPowerMax = json.BoostPowerMax;
                        itemData._fBoostPowerUseAmount = json.BoostPowerUseAmount;
                        itemData._fBoostPowerRecoverAmount = json.BoostPowerRecoverAmount;
                        itemData._fBoostPowerRecoverCool = json.BoostPowerRecoverCool;
                        itemData._fBoostMaxSpeed = json.BoostMaxSpeed;
                        itemData._fBoostAccelerateSpeed = json.BoostAccelerateSpeed;
                        itemData._fBoostDeceletateSpeed = json.BoostDecelerateSpeed;
                        itemData._iFovMinValue = json.FovMinValue;
                        itemData._iFovMaxValue = json.FovMaxValue;
                        itemData._iFovAccelerateSpeed = json.FovAccelerateSpeed;
                        itemData._iFovDecelerateSpeed = json.FovDecelerateSpeed;
                        // TableManager converts the UseLimitGroupIndex string into a list of ints.
                        itemData._listUseLimitGroupIndex = TableManager.ConvertStringToIntList(json.UseLimitGroupIndex);
                        itemData._iPriceKind = json.PriceKind;
                        itemData._iPriceValue = json.PriceValue;
                        itemData._strHangar_Icon = json.Hangar_Icon;
                        itemData._DescriptionStringIndex = json.DescriptionStringIndex;
                        itemData._strEffectOn = json.EffectOn;
                        itemData._strEffectOff = json.EffectOff;
                        itemData._strBoosterSound = json.BoosterSound;
                        _listEngineData.Add(itemData);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("EngineTable Exception caught: " + e.Message);
                }
            }
        }

        /// <summary>
        /// The scan checks every row without stopping early, so with duplicate indices the last
        /// matching row is returned; with no match the result is null.
        /// </summary>
        public EngineData Find(int index)
        {
            EngineData engineData = null;
            for(int i=0,cnt=_listEngineData.Count; i<cnt;++i)
            {
                if(_listEngineData[i]._iEngineIndex == index)
                {
                    engineData = _listEngineData[i];
                }
            }
            return engineData;
        }
    }
}
