/*
 * Turns the weapon table resource into WeaponBaseData records kept in a dictionary keyed by weapon
 * index. CreateDictionary runs LoadJson, which parses the text as a JSON array, maps each row onto
 * the raw WeaponBaseJson shape, converts it (enum casts, milliseconds to seconds, ten-thousandths
 * to a factor, ';' lists to lists) and adds it to the dictionary. FindIndex is the lookup that
 * other reads go through: GetWeaponTypeIcon uses it, and WeaponBaseGroupData.GetWeaponBaseDataList
 * resolves group weapons through it, so groups yield weapons only once this table has been loaded.
 * GetDummyData hands out one lazily made blank record for callers that have no row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    /// <summary>
    /// Runtime copy of one WeaponBase row. Times are read in milliseconds and kept in seconds;
    /// the PvP bonus is read in ten-thousandths (10000 = 1.0).
    /// </summary>
    public class WeaponBaseData
    {
        /// <summary>
        /// Key of the table's dictionary and the value FindIndex and
        /// WeaponBaseGroupData.WeaponIndexs look weapons up by; a second row with the same index
        /// stops the load.
        /// </summary>
        public int _iWeaponIndex { get; set; }
        /// <summary>
        /// Cast straight from the WeaponType column, so a number with no named member is kept as
        /// that raw value; GetWeaponTypeIcon maps such a value to the gun icon.
        /// </summary>
        public EWeaponType _eWeaponType { get; set; }
        public int _weaponKindIndex { get; set; }

        public int _iNameStringIndex { get; set; }
        public int _iDescriptionStringIndex { get; set; }
        public int _iProfileStringIndex { get; set; }
        public int _iProfileHangarStringIndex { get; set; }
        public int _iWeaponTypeStringIndex { get; set; }

        public int _iTire { get; set; }
        public int _iHangar_Icon { get; set; }
        public int _combat_Icon { get; set; }
        public string _strResourcePath { get; set; }
        public string _strEffect { get; set; }

        /// <summary>
        /// The four behaviour enums below are cast from their columns without a range check;
        /// EFireType and EFireInputType name values from 1, so a column of 0 gives a value with no
        /// member name.
        /// </summary>
        public EFireType _eFireType { get; set; }
        public EFireInputType _eFireInputType { get; set; }
        /// <summary>
        /// A column of 0 has no named member here and stands for automatic reload; 1 is Manual.
        /// </summary>
        public EReloadType _eReloadType { get; set; }
        public EReloadCondition _eReloadCondition { get; set; }

        public int _iAmmoSetIndex { get; set; }
        public int _iAmmoTotalCount { get; set; }
        public int _iAmmoCountOneTrigger { get; set; }
        public int _iTriggerCountOneInput { get; set; }
        /// <summary>
        /// The five float times below are seconds made from whole milliseconds, so their finest
        /// step is 0.001; a FireTimeInterval of 1500 becomes 1.5.
        /// </summary>
        public float _fTriggerTimeInterval { get; set; }
        public float _fFireTimeInterval { get; set; }
        public float _fReloadCoolTime { get; set; }
        public float _fReloadSpeed { get; set; }
        public float _fGuideSystemStartTime { get; set; }

        public int _iAutoTargetType { get; set; }
        /// <summary>
        /// Unit types (EUnitType values) the auto-target picks for this weapon.
        /// </summary>
        public List<int> AutoTargetObjectList { get; set; }
        public int _iAutoTargetCountLimit { get; set; }
        public int _iAutoTargetAttackOrder { get; set; }
        public int _iAutoFireValueIndex { get; set; }
        public int _iTurretMoveIndex { get; set; }
        public int _iTargetManagerGroupIndex { get; set; }

        public int _CameraEffectIndex { get; set; }
        public int _VibrationIndex { get; set; }
        public int _VR_PlayerUnitVibrateIndex { get; set; }

        public int _PVPDistanceProperType { get; set; }
        /// <summary>
        /// Multiplier from PVPAribitraryBouns in ten-thousandths: 12500 becomes 1.25, and a column
        /// of 0 gives 0, not 1.
        /// </summary>
        public float _PVPAribitraryBouns { get; set; }

        public int _AddExp { get; set; }
        /// <summary>
        /// GetPrice compares this, cast to EItemType, with the money asked about; the value means
        /// nothing without its kind.
        /// </summary>
        public int _iPriceKind { get; set; }
        public int _iPriceValue { get; set; }

        /// <summary>
        /// 1 plays SoundList in turn, one per shot.
        /// </summary>
        public int SoundPlayType { get; set; }
        /// <summary>
        /// Filled from the Sound column, and SoundList2 from Sound2; both are empty lists when
        /// their column is empty.
        /// </summary>
        public List<string> SoundList { get; set; }
        public List<string> SoundList2 { get; set; }

        public WeaponBaseData()
        {
            // Lists start empty so a record that never went through LoadJson, such as the dummy,
            // can be iterated without null checks.
            AutoTargetObjectList = new List<int>();
            SoundList = new List<string>();
            SoundList2 = new List<string>();
        }

        /// <summary>
        /// The price in the given money (PriceKind holds the EItemType); 0 when the weapon is
        /// priced in another one.
        /// </summary>
        public int GetPrice(EItemType priceKind)
        {
            // Example: with _iPriceKind 3 the call returns _iPriceValue only for (EItemType)3;
            // asking for any other kind returns 0, which reads the same as a _iPriceValue of 0.
            if ((EItemType)_iPriceKind != priceKind)
            {
                return 0;
            }
            return _iPriceValue;
        }
    }

    /// <summary>
    /// Weapons keyed by WeaponIndex, loaded from table_WeaponBase.
    /// </summary>
    public class WeaponBaseTable
    {
        /// <summary>
        /// Shape of one raw row; list columns are ';'-separated strings.
        /// </summary>
        class WeaponBaseJson
        {
            public WeaponBaseJson() { }
            public int WeaponIndex { get; set; }
            public int WeaponType { get; set; }
            public int WeaponKindIndex { get; set; }
            public int NameStringIndex { get; set; }
            public int DescriptionStringIndex { get; set; }
            public int ProfileStringIndex { get; set; }
            public int ProfileHangarStringIndex { get; set; }
            public int WeaponTypeStringIndex { get; set; }
            public int Tire { get; set; }
            public int Hangar_Icon { get; set; }
            public int Combat_Icon { get; set; }
            public string ResourcePath { get; set; }
            public string Effect { get; set; }
            public int FireType { get; set; }
            public int FireInputType { get; set; }
            public int ReloadType { get; set; }
            public int ReloadCondition { get; set; }
            public int AmmoSetIndex { get; set; }
            public int AmmoTotalCount { get; set; }
            public int AmmoCountOneTrigger { get; set; }
            public int TriggerCountOneInput { get; set; }
            /// <summary>
            /// Raw times arrive as whole milliseconds; LoadJson scales these five columns by 0.001.
            /// </summary>
            public int TriggerTimeInterval { get; set; }
            public int FireTimeInterval { get; set; }
            public int ReloadCoolTime { get; set; }
            public int ReloadSpeed { get; set; }
            public int GuideSystemStartTime { get; set; }
            public int AutoTargetType { get; set; }
            public string AutoTargetObject { get; set; }
            public int AutoTargetCountLimit { get; set; }
            public int AutoTargetAttackOrder { get; set; }
            public int AutoFireValueIndex { get; set; }
            public int TurretMoveIndex { get; set; }
            public int TargetManagerGroupIndex { get; set; }
            public int CameraEffectIndex { get; set; }
            public int VibrationIndex { get; set; }
            public int VR_PlayerUnitVibrateIndex { get; set; }
            public int PVPDistanceProperType { get; set; }
            /// <summary>
            /// Raw ten-thousandths; LoadJson multiplies by 0.0001 into _PVPAribitraryBouns.
            /// </summary>
            public int PVPAribitraryBouns { get; set; }
            public int AddExp { get; set; }
            public int PriceKind { get; set; }
            public int PriceValue { get; set; }
            public int SoundPlayType { get; set; }
            public string Sound { get; set; }
            public string Sound2 { get; set; }
        }

        /// <summary>
        /// Filled only by LoadJson; loading the same file again throws on the first key already
        /// present, so the second load adds nothing.
        /// </summary>
        private Dictionary<int, WeaponBaseData> _dicWeaponBase = new Dictionary<int, WeaponBaseData>();
        /// <summary>
        /// Made on the first GetDummyData call and then returned to every caller.
        /// </summary>
        private WeaponBaseData _dummyData = null;

        public WeaponBaseTable()
        {
        }

        /// <summary>
        /// Public entry for loading; it only forwards to LoadJson and can be called for several
        /// files, which then share one dictionary.
        /// </summary>
        public void CreateDictionary(string fileName)
        {
            LoadJson(fileName);
        }

        /// <summary>
        /// A bad row or a repeated WeaponIndex ends the load at that row; the rows before it stay.
        /// </summary>
        private void LoadJson(string fileName)
        {
            // A missing resource returns quietly with nothing logged, leaving the dictionary as it
            // was.
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);
            if (textAsset == null)
            {
                return;
            }

            try
            {
                // The whole text is parsed once; it must be a JSON array, as rows are read by
                // position from 0 to Count.
                JsonData jsonDatas = JsonMapper.ToObject(textAsset.text);
                for (int i = 0; i < jsonDatas.Count; ++i)
                {
                    // Each row is written back to JSON and mapped again so LitJson can fill the
                    // typed WeaponBaseJson by column name.
                    WeaponBaseJson json = JsonMapper.ToObject<WeaponBaseJson>(jsonDatas[i].ToJson());
                    WeaponBaseData data = new WeaponBaseData();
                    data._iWeaponIndex = json.WeaponIndex;
                    data._eWeaponType = (EWeaponType)json.WeaponType;
                    data._weaponKindIndex = json.WeaponKindIndex;
                    data._iNameStringIndex = json.NameStringIndex;
                    data._iDescriptionStringIndex = json.DescriptionStringIndex;
                    data._iProfileStringIndex = json.ProfileStringIndex;
                    data._iProfileHangarStringIndex = json.ProfileHangarStringIndex;
                    data._iWeaponTypeStringIndex = json.WeaponTypeStringIndex;
                    data._iTire = json.Tire;
                    data._iHangar_Icon = json.Hangar_Icon;
                    data._combat_Icon = json.Combat_Icon;
                    data._strResourcePath = json.ResourcePath;
                    data._strEffect = json.Effect;
                    data._eFireType = (EFireType)json.FireType;
                    data._eFireInputType = (EFireInputType)json.FireInputType;
                    data._eReloadType = (EReloadType)json.ReloadType;
                    data._eReloadCondition = (EReloadCondition)json.ReloadCondition;
                    data._iAmmoSetIndex = json.AmmoSetIndex;
                    data._iAmmoTotalCount = json.AmmoTotalCount;
                    data._iAmmoCountOneTrigger = json.AmmoCountOneTrigger;
                    data._iTriggerCountOneInput = json.TriggerCountOneInput;
                    // Milliseconds to seconds: 250 becomes 0.25.
                    data._fTriggerTimeInterval = json.TriggerTimeInterval * 0.001f;
                    data._fFireTimeInterval = json.FireTimeInterval * 0.001f;
                    // Same scaling: a ReloadCoolTime of 3000 becomes 3.0 seconds.
                    data._fReloadCoolTime = json.ReloadCoolTime * 0.001f;
                    data._fReloadSpeed = json.ReloadSpeed * 0.001f;
                    data._fGuideSystemStartTime = json.GuideSystemStartTime * 0.001f;
                    data._iAutoTargetType = json.AutoTargetType;
                    // The ';' list goes to the converter directly, without the empty check
                    // ToSoundList makes for the sound columns.
                    data.AutoTargetObjectList = TableManager.ConvertStringToIntList(json.AutoTargetObject);
                    data._iAutoTargetCountLimit = json.AutoTargetCountLimit;
                    data._iAutoTargetAttackOrder = json.AutoTargetAttackOrder;
                    data._iAutoFireValueIndex = json.AutoFireValueIndex;
                    data._iTurretMoveIndex = json.TurretMoveIndex;
                    data._iTargetManagerGroupIndex = json.TargetManagerGroupIndex;
                    data._CameraEffectIndex = json.CameraEffectIndex;
                    data._VibrationIndex = json.VibrationIndex;
                    data._VR_PlayerUnitVibrateIndex = json.VR_PlayerUnitVibrateIndex;
                    data._PVPDistanceProperType = json.PVPDistanceProperType;
                    data._PVPAribitraryBouns = json.PVPAribitraryBouns * 0.0001f;
                    data._AddExp = json.AddExp;
                    data._iPriceKind = json.PriceKind;
                    data._iPriceValue = json.PriceValue;
                    data.SoundPlayType = json.SoundPlayType;
                    data.SoundList = ToSoundList(json.Sound);
                    data.SoundList2 = ToSoundList(json.Sound2);
                    // Add, not the indexer, so a repeated WeaponIndex throws, and the catch below
                    // ends the loop there.
                    _dicWeaponBase.Add(data._iWeaponIndex, data);
                }
            }
            catch (Exception e)
            {
                // Only the message is logged; the caller gets no result, and rows read before the
                // failure stay in the dictionary.
                Debug.LogError("WeaponBaseTable Exception caught: " + e.Message);
            }
        }

        /// <summary>
        /// An empty column gives an empty list.
        /// </summary>
        private static List<string> ToSoundList(string column)
        {
            // Empty or null columns are answered here, so the converter only sees a non-empty
            // string.
            if (string.IsNullOrEmpty(column))
            {
                return new List<string>();
            }
            return TableManager.ConvertStringToStringList(column);
        }

        /// <summary>
        /// Returns null for an unknown index; callers in this document skip null rows or fall back
        /// to the gun icon.
        /// </summary>
        public WeaponBaseData FindIndex(int index)
        {
            WeaponBaseData data = null;
            _dicWeaponBase.TryGetValue(index, out data);
            return data;
        }

        /// <summary>
        /// A blank weapon for projectiles that no weapon fires (skills); one shared instance.
        /// </summary>
        public WeaponBaseData GetDummyData()
        {
            // Lazy creation: the first call makes the record and later calls return that same
            // object, so a change made through one caller shows for all.
            if (_dummyData == null)
            {
                _dummyData = new WeaponBaseData();
            }
            return _dummyData;
        }

        /// <summary>
        /// The type icon from the weapon type's family: rockets, missiles, else guns. An unknown
        /// index gives the gun icon.
        /// </summary>
        public EWeaponIconType GetWeaponTypeIcon(int weaponIndex)
        {
            WeaponBaseData data = FindIndex(weaponIndex);
            if (data == null)
            {
                return EWeaponIconType.gun;
            }

            // Matched on the cast weapon type; FlakCannon shares the rocket icon, and a type with
            // no case here, named or not, falls to gun.
            switch (data._eWeaponType)
            {
                case EWeaponType.Rocket:
                case EWeaponType.FlakCannon:
                    return EWeaponIconType.rocket;
                case EWeaponType.MissileAirToGround:
                case EWeaponType.MissileAirToAir:
                case EWeaponType.MissileAirToShip:
                    return EWeaponIconType.missile;
                default:
                    return EWeaponIconType.gun;
            }
        }
    }
}
