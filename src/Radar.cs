/*
 * Loads radar definitions from a JSON text resource into a list and looks them up by index.
 * RadarTable.LoadJson parses the top-level array and maps each element into a RadarJson whose
 * property names match the JSON keys. It then copies that into a RadarData, converting the integer
 * ranges and angles to float and the use-limit string into an int list. Find returns null for
 * every index until CreateDictionary has loaded data.
 */
namespace TELRATO {
    /// <summary>
    /// Shape of one JSON element as LitJson maps it. Property names must match the keys in the
    /// resource, and every numeric field is read as an integer.
    /// </summary>
    public class RadarJson {
        public int RadarIndex {
            get;
            set;
        }

        public int GainType {
            get;
            set;
        }

        public int NameStringIndex {
            get;
            set;
        }

        public string ResourcePath {
            get;
            set;
        }

        public int RadarRadius {
            get;
            set;
        }

        public int RadarRadiusMax {
            get;
            set;
        }

        public int RadarRadiusMin {
            get;
            set;
        }

        public int RadarHeight {
            get;
            set;
        }

        public int RadarLevel {
            get;
            set;
        }

        public int AutoTargetMaxCount {
            get;
            set;
        }

        public int PrimaryAutoTargetHorLength {
            get;
            set;
        }

        public int PrimaryAutoTargetVerLength {
            get;
            set;
        }

        public int PrimaryAutoTargetDistance {
            get;
            set;
        }

        public int PrimaryAutoTargetExDistance {
            get;
            set;
        }

        public int SecondaryAutoTargetDegree {
            get;
            set;
        }

        public int SecondaryAutoTargetRadius {
            get;
            set;
        }

        public int SecondaryAutoTargetExRadius {
            get;
            set;
        }

        public int MissileRangeAddValue {
            get;
            set;
        }

        public int PriceKind {
            get;
            set;
        }

        public int PriceValue {
            get;
            set;
        }

        public string UseLimitGroupIndex {
            get;
            set;
        }

        public string Hangar_Icon {
            get;
            set;
        }

        public int DescriptionStringIndex {
            get;
            set;
        }
    }

    /// <summary>
    /// Runtime form of a radar entry, filled only by RadarTable.LoadJson. The f-prefixed members
    /// hold integer JSON values widened to float, so this loader never gives them a fractional
    /// part.
    /// </summary>
    public class RadarData {
        public int _iRadarIndex {
            get;
            set;
        }

        public int _iGainType {
            get;
            set;
        }

        public int _NameStringIndex {
            get;
            set;
        }

        public string _strResourcePath {
            get;
            set;
        }

        public float _fRadarRadius {
            get;
            set;
        }

        public float _fRadarRadiusMax {
            get;
            set;
        }

        public float _fRadarRadiusMin {
            get;
            set;
        }

        public float _fRadarHeight {
            get;
            set;
        }

        public int _iRadarLevel {
            get;
            set;
        }

        public int _iAutoTargetMaxCount {
            get;
            set;
        }

        public float _fPrimaryAutoTargetHorLength {
            get;
            set;
        }

        public float _fPrimaryAutoTargetVerLength {
            get;
            set;
        }

        public float _fPrimaryAutoTargetDistance {
            get;
            set;
        }

        public float _fPrimaryAutoTargetExDistance {
            get;
            set;
        }

        public float _fSecondayAutoTargetDegree {
            get;
            set;
        }

        public float _fSecondayAutoTargetRadius {
            get;
            set;
        }

        public float _fSecondayAutoTargetExRadius {
            get;
            set;
        }

        public int _iMissileRangeAddValue {
            get;
            set;
        }

        public int _iPriceKind {
            get;
            set;
        }

        public int _iPriceValue {
            get;
            set;
        }

        /// <summary>
        /// Built from the UseLimitGroupIndex string by TableManager.ConvertStringToIntList.
        /// </summary>
        public System.Collections.Generic.List<int> _listUseLimitGroupIndex {
            get;
            set;
        }

        public int _DescriptionStringIndex {
            get;
            set;
        }

        public string _hangar_Icon {
            get;
            set;
        }
    }

    public class RadarTable {
        /// <summary>
        /// Entries are kept in file order. A second load appends rather than replaces, so the same
        /// index can appear more than once.
        /// </summary>
        private System.Collections.Generic.List<RadarData> _listRadarData = new System.Collections.Generic.List<RadarData>();

        /// <summary>
        /// Fills the list that Find scans; no dictionary is built.
        /// </summary>
        public void CreateDictionary(string strFileName) {
            this.LoadJson(strFileName);
        }

        /// <summary>
        /// Scans every entry with no early exit, so when several entries share an index, the last
        /// one loaded is returned. Returns null when none matches.
        /// </summary>
        public RadarData Find(int index) {
            RadarData result = null;
            int i = 0;
            int count = this._listRadarData.Count;
            while (i < count) {
                if (this._listRadarData[i]._iRadarIndex == index) {
                    result = this._listRadarData[i];
                }
                i++;
            }

            return result;
        }

        private void LoadJson(string strFileName) {
            UnityEngine.TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<UnityEngine.TextAsset>(strFileName, false, true);
            // A missing resource leaves the list unchanged, and nothing is logged here.
            if (textAsset != null) {
                try {
                    // The root is indexed as an array. Each element is turned back into JSON text
                    // so the typed mapper can build a RadarJson from it.
                    LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
                    int i = 0;
                    int count = jsonData.Count;
                    while (i < count) {
                        RadarJson radarJson = LitJson.JsonMapper.ToObject<RadarJson>(jsonData[i].ToJson());
                        RadarData radarData = new RadarData();
                        radarData._iRadarIndex = radarJson.RadarIndex;
                        radarData._iGainType = radarJson.GainType;
                        radarData._NameStringIndex = radarJson.NameStringIndex;
                        radarData._strResourcePath = radarJson.ResourcePath;
                        radarData._fRadarRadius = (float)radarJson.RadarRadius;
                        radarData._fRadarRadiusMax = (float)radarJson.RadarRadiusMax;
                        radarData._fRadarRadiusMin = (float)radarJson.RadarRadiusMin;
                        radarData._fRadarHeight = (float)radarJson.RadarHeight;
                        radarData._iRadarLevel = radarJson.RadarLevel;
                        radarData._iAutoTargetMaxCount = radarJson.AutoTargetMaxCount;
                        radarData._fPrimaryAutoTargetHorLength = (float)radarJson.PrimaryAutoTargetHorLength;
                        radarData._fPrimaryAutoTargetVerLength = (float)radarJson.PrimaryAutoTargetVerLength;
                        radarData._fPrimaryAutoTargetDistance = (float)radarJson.PrimaryAutoTargetDistance;
                        radarData._fPrimaryAutoTargetExDistance = (float)radarJson.PrimaryAutoTargetExDistance;
                        radarData._fSecondayAutoTargetDegree = (float)radarJson.SecondaryAutoTargetDegree;
                        radarData._fSecondayAutoTargetRadius = (float)radarJson.SecondaryAutoTargetRadius;
                        radarData._fSecondayAutoTargetExRadius = (float)radarJson.SecondaryAutoTargetExRadius;
                        radarData._iMissileRangeAddValue = radarJson.MissileRangeAddValue;
                        radarData._iPriceKind = radarJson.PriceKind;
                        radarData._iPriceValue = radarJson.PriceValue;
                        radarData._listUseLimitGroupIndex = TableManager.ConvertStringToIntList(radarJson.UseLimitGroupIndex);
                        radarData._DescriptionStringIndex = radarJson.DescriptionStringIndex;
                        radarData._hangar_Icon = radarJson.Hangar_Icon;
                        // An entry is added only after all its fields are copied, so a failure
                        // partway through an element adds nothing for it.
                        this._listRadarData.Add(radarData);
                        i++;
                    }
                } catch (System.Exception ex) {
                    UnityEngine.Debug.LogError("RadarManager Exception caught: " + ex.Message);
                }
            }
        }
    }
}
