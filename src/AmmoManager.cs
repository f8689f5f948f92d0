/*
 * Loads the ammo set table from a JSON text resource into a dictionary of AmmoData keyed by ammo
 * set index, and answers lookups by that index. Each JSON row is first mapped onto the private
 * AmmoDataJson shape, whose numbers are mostly integers. It is then copied field by field into
 * AmmoData, with several fields scaled from ten-thousandths into floats. CreateDictionary must run
 * before FindIndex can return anything; until then, or after a load that stops at the resource
 * step, the dictionary keeps whatever it held before. AmmoData can also resolve its propel value
 * indexes into trajectory rows through the propel value table held by the TableManager singleton.
 */
using System.Collections.Generic;
using System;
using LitJson;
namespace TELRATO
{
    #region AmmoData
    /// <summary>
    /// Holds one ammo set row in runtime units; LoadJson sets every property from one JSON row, so
    /// the values here are already scaled and cast.
    /// </summary>
    public class AmmoData
    {
        public AmmoData() { }
        public int _iAmmoSetIndex { get; set; }
        public int _iAmmoType { get; set; }
        public float _fLaunchMaxVelocity { get; set; }
        public float _fLaunchDecelerationValue { get; set; }
        public float _fFlightSpiralRadius { get; set; }
        public float _fFlightSpiralVelocity { get; set; }
        public float _fEffectiveRange { get; set; }
        public EOutRangeProcess _eOutRangeProcess { get; set; }
        public EGuideSystemType _eGuideSystemType { get; set; }
        public float _fGuideTimeInterval { get; set; }
        public float _fGuideTrackMaxDegree { get; set; }
        public float _fGuidePositionValue { get; set; }
        public int _iGuideOnMaxValue { get; set; }
        public int _iDamageValue { get; set; }
        public float _fPiercePower { get; set; }
        public float _fDamageRange { get; set; }
        public float _fPerfectDamageBase { get; set; }
        public EAmmoSeekerTargetOrder _eAmmoSeekerTargetOrder { get; set; }
        public float _fAmmoSeekerAngle { get; set; }
        public float _fAmmoSeekerRadius { get; set; }
        public float _fAmmoSeekerExRadius { get; set; }
        public float _fDamageAccuracy { get; set; }
        public float _fGravityAccBaseValue { get; set; }
        public float _fGravityAccMaxValue { get; set; }
        public float _fBeamLifeTime { get; set; }
        public float _fBeamAttackPeriod { get; set; }
        public float _ExplosionRandomRange { get; set; }
        /// <summary>
        /// Propel value indexes in path order; GetAmmoPropelValueDataList treats values of zero or
        /// below as empty slots.
        /// </summary>
        public List<int> _listAmmoPropelValueIndex { get; set; }
        public string _strResourcePath { get; set; }
        public int _iPlayerHitCameraEffectIndex { get; set; }
        public int _ExplosionCameraEffectIndex { get; set; }
        public int _VR_HitPlayerUnitVibrateIndex { get; set; }
        public int _VR_ExplosionPlayerUnitVibrateIndex { get; set; }
        public string _strExplosionEffect { get; set; }
        public string _strWaterExplosionEffect { get; set; }
        public int _iProbability { get; set; }
        public float _fFXTime { get; set; }

        public float _fSoundChangeThreshold { get; set; }
        public string _strSound { get; set; }
        public string _strSound2 { get; set; }
        public string _strWaterSound { get; set; }
        public string _strWaterSound2 { get; set; }
        public string _strTerrainSound { get; set; }
        public string _strTerrainSound2 { get; set; }
        public float _fTraceHeightRatio { get; set; }
        /// <summary>
        /// True only when the row's EMPtype is exactly 1; any other number gives false.
        /// </summary>
        public bool _eEMPtype { get; set; }
        /// <summary>
        /// True when _fFXTime is exactly zero; LoadJson sets it after _fFXTime so it reads the
        /// converted value.
        /// </summary>
        public bool _bFx { get; set; }
        //---------------------------------------------------------------
        
        /// <summary>
        /// 사용되는 탄도 데이터 리스트를 구한다.
        /// </summary>
        /// <returns></returns>
        public List<AmmoPropelValueData> GetAmmoPropelValueDataList()
        {
            // Builds a new list in index order, skipping entries that are zero or negative and any
            // index the propel value table does not contain, so the result can be shorter than the
            // index list; for indexes { 3, 0, 7 } with 7 absent from the table, only row 3 is
            // returned.
            List<AmmoPropelValueData> listData = new List<AmmoPropelValueData>();
            // _listAmmoPropelValueIndex has to be set before this runs, as LoadJson does; a null
            // list throws when Count is read.
            for (int i = 0, iCount = _listAmmoPropelValueIndex.Count; i < iCount; i++)
            {
                if (_listAmmoPropelValueIndex[i] > 0)
                {
                    // Find returns null for an index not in the table, and the next check drops
                    // that entry.
                    AmmoPropelValueData data = Singleton<TableManager>.instance.ammoPropelValueTable.Find(_listAmmoPropelValueIndex[i]);
                    if (data != null)
                    {
                        listData.Add(data);
                    }
                }
            }
            return listData;
        }

        //---------------------------------------------------------------
    }
    #endregion

    #region AmmoManager
    /// <summary>
    /// Owns the ammo set dictionary, which stays empty until CreateDictionary loads the table
    /// resource.
    /// </summary>
    public class AmmoManager
    {
        #region AmmoDataJson
        /// <summary>
        /// Mirrors one raw JSON row so LitJson can map it by property name; only FXTime is a
        /// double, and the rest are integers or strings that LoadJson converts.
        /// </summary>
        class AmmoDataJson
        {
            public AmmoDataJson() { }
            public int AmmoSetIndex { get; set; }
            public int AmmoType { get; set; }
            public int LaunchMaxVelocity { get; set; }
            public int LaunchDecelerationValue { get; set; }
            public int FlightSpiralRadius { get; set; }
            public int FlightSpiralVelocity { get; set; }
            public int EffectiveRange { get; set; }
            public int OutRangeProcess { get; set; }
            public int GuideSystemType { get; set; }
            public int GuideTimeInterval { get; set; }
            public int GuideTrackMaxDegree { get; set; }
            public int GuidePositionValue { get; set; }
            public int GuideOnMaxValue { get; set; }
            public int DamageValue { get; set; }
            public int PiercePower { get; set; }
            public int DamageRange { get; set; }
            public int PerfectDamageBase { get; set; }
            public int AmmoSeekerTargetOrder { get; set; }
            public int AmmoSeekerAngle { get; set; }
            public int AmmoSeekerRadius { get; set; }
            public int AmmoSeekerExRadius { get; set; }
            public int DamageAccuracy { get; set; }
            public int GravityAccBaseValue { get; set; }
            public int GravityAccMaxValue { get; set; }
            public int BeamLifeTime { get; set; }
            public int BeamAttackPeriod { get; set; }
            public int ExplosionRandomRange { get; set; }
            /// <summary>
            /// Holds the propel indexes as one string, which TableManager.ConvertStringToIntList
            /// turns into a list.
            /// </summary>
            public string AmmoPropelValueIndex { get; set; }
            public string ResourcePath { get; set; }
            public int PlayerHitCameraEffectIndex { get; set; }
            public int ExplosionCameraEffectIndex { get; set; }
            public int VR_HitPlayerUnitVibrateIndex { get; set; }
            public int VR_ExplosionPlayerUnitVibrateIndex { get; set; }
            public string ExplosionEffect { get; set; }
            public string WaterExplosionEffect { get; set; }
            public int Probability { get; set; }
            public double FXTime { get; set; }
            public int TraceHeightRatio { get; set; }
            public int EMPtype { get; set; }

            public int SoundChangeThreshold { get; set; }
            public string Sound { get; set; }
            public string Sound2 { get; set; }
            public string WaterSound { get; set; }
            public string WaterSound2 { get; set; }
            public string TerrainSound { get; set; }
            public string TerrainSound2 { get; set; }
        }
        #endregion
        /// <summary>
        /// Keyed by _iAmmoSetIndex; each index can appear only once, because Add throws on a
        /// repeat.
        /// </summary>
        Dictionary<int, AmmoData> _dicAmmoData = new Dictionary<int, AmmoData>();
        public AmmoManager() { }
        /// <summary>
        /// AmmoSet 재로딩. 
        /// </summary>
        public void CreateDictionary()
        {
            // Reloads from the resource; a second call replaces the earlier contents only when the
            // resource is found.
            LoadJson();
        }
        public AmmoData FindIndex(int iIndex)
        {
            // Returns null when no row has the index, so callers need to check the result.
            AmmoData data = null;
            if (_dicAmmoData.ContainsKey(iIndex))
            {
                data = _dicAmmoData[iIndex];
            }
            return data;
        }
        /// <summary>
        /// Json
        /// </summary>
        void LoadJson()
        {
            UnityEngine.TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<UnityEngine.TextAsset>("table_AmmoSet", false, true);

            // A missing resource returns before Clear, leaving the earlier rows in place.
            if (textAsset == null)
            {
                return;
            }
            // Clearing first lets a reload replace rows instead of throwing on indexes already
            // present.
            _dicAmmoData.Clear();
                try
                {
                    // Each element of the parsed table is written back to JSON and mapped to
                    // AmmoDataJson, so its fields convert by name.
                    JsonData jsonDatas = JsonMapper.ToObject(textAsset.text);
                    for (int i = 0; i < jsonDatas.Count; i++)
                    {
                        AmmoDataJson data = JsonMapper.ToObject<AmmoDataJson>(jsonDatas[i].ToJson());
                        AmmoData item = new AmmoData();
                        item._iAmmoSetIndex = data.AmmoSetIndex;
                        item._iAmmoType = data.AmmoType;
                        item._fLaunchMaxVelocity = data.LaunchMaxVelocity;
                        // Integers stored in ten-thousandths become floats here; a
                        // LaunchDecelerationValue of 2500 gives 0.25. The other fields multiplied
                        // by 0.0001f below use the same scale, while plain assignments keep the
                        // integer value as a float.
                        item._fLaunchDecelerationValue = data.LaunchDecelerationValue * 0.0001f;
                        item._fFlightSpiralRadius = data.FlightSpiralRadius;
                        item._fFlightSpiralVelocity = data.FlightSpiralVelocity;
                        item._fEffectiveRange = data.EffectiveRange;
                        // Enum casts keep any number, even one that matches no enum member.
                        item._eOutRangeProcess = (EOutRangeProcess)data.OutRangeProcess;
                        item._eGuideSystemType = (EGuideSystemType)data.GuideSystemType;
                        item._fGuideTimeInterval = data.GuideTimeInterval;
                        item._fGuideTrackMaxDegree = data.GuideTrackMaxDegree;
                        item._fGuidePositionValue = data.GuidePositionValue;
                        item._iGuideOnMaxValue = data.GuideOnMaxValue;
                        item._iDamageValue = data.DamageValue;
                        item._fPiercePower = data.PiercePower;
                        item._fDamageRange = data.DamageRange;
                        item._fPerfectDamageBase = data.PerfectDamageBase * 0.0001f;
                        item._eAmmoSeekerTargetOrder = (EAmmoSeekerTargetOrder)data.AmmoSeekerTargetOrder;
                        item._fAmmoSeekerAngle = data.AmmoSeekerAngle;
                        item._fAmmoSeekerRadius = data.AmmoSeekerRadius;
                        item._fAmmoSeekerExRadius = data.AmmoSeekerExRadius;
                        item._fDamageAccuracy = data.DamageAccuracy * 0.0001f;
                        item._fGravityAccBaseValue = data.GravityAccBaseValue * 0.0001f;
                        item._fGravityAccMaxValue = data.GravityAccMaxValue * 0.0001f;
                        item._fBeamLifeTime = data.BeamLifeTime * 0.0001f;
                        item._fBeamAttackPeriod = data.BeamAttackPeriod * 0.0001f;
                        item._ExplosionRandomRange = data.ExplosionRandomRange * 0.0001f;
                        item._listAmmoPropelValueIndex = TableManager.ConvertStringToIntList(data.AmmoPropelValueIndex);
                        item._strResourcePath = data.ResourcePath;
                        item._iPlayerHitCameraEffectIndex = data.PlayerHitCameraEffectIndex;
                        item._VR_HitPlayerUnitVibrateIndex = data.VR_HitPlayerUnitVibrateIndex;
                        item._VR_ExplosionPlayerUnitVibrateIndex = data.VR_ExplosionPlayerUnitVibrateIndex;
                        item._ExplosionCameraEffectIndex = data.ExplosionCameraEffectIndex;
                        item._strExplosionEffect = data.ExplosionEffect;
                        item._strWaterExplosionEffect = data.WaterExplosionEffect;
                        item._iProbability = data.Probability;
                        // FXTime is read as a double, so a fractional table value keeps its
                        // fraction here.
                        item._fFXTime = (float)data.FXTime;
                        item._fTraceHeightRatio = data.TraceHeightRatio * 0.0001f;
                        item._eEMPtype = data.EMPtype == 1 ? true : false;
                        item._fSoundChangeThreshold = data.SoundChangeThreshold;
                        item._strSound = data.Sound;
                        item._strSound2 = data.Sound2;
                        item._strWaterSound = data.WaterSound;
                        item._strWaterSound2 = data.WaterSound2;
                        item._strTerrainSound = data.TerrainSound;
                        item._strTerrainSound2 = data.TerrainSound2;
                        
                        item._bFx = (item._fFXTime == 0) ? true : false  ;	
                        // A repeated AmmoSetIndex makes Add throw; the catch below then logs and
                        // stops, keeping only the rows added before it.
                        _dicAmmoData.Add(item._iAmmoSetIndex, item);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception ends the load part way, so the dictionary may hold some rows
                    // but not all.
                    UnityEngine.Debug.LogError("AmmoManager Exception caught: " + ex.Message); 
                }
        }
    }
    #endregion
}
