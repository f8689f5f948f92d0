/*
 * Loads several effect tables from JSON text assets through ResourceManager and keeps each one in
 * a dictionary keyed by its id column. Every loader parses the asset as a JSON array with LitJson,
 * re-serializes each element to map it onto a typed row, applies any fixed-point scaling, and adds
 * the row. Lookups return null for unknown ids. A failing row is logged and ends that load,
 * leaving only the rows read before it.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using UnityEngine;

namespace TELRATO
{
    #region [AirCraft_DamageEffect]
    //응업기 데미지 정의, UnityIndex ( 모든 비행물의 고유값 ), PlayerYn ( 플레이어 0:eneme 1:player ), CameraEffectId ( 카메라 효과 Index ) VibrationEffectId ( 진동 효과 Index )
    public class AirCraftDamageEffectElem
    {
        public int UnitIndex { get; set; }
        public int PlayerYn { get; set; }
        public int CameraEffectId { get; set; }
        public int VibrationEffectId { get; set; }
    }

    /// <summary>
    /// Damage effects are keyed by UnitIndex alone, so PlayerYn does not separate entries. A second
    /// row with the same UnitIndex makes Add throw and ends the load.
    /// </summary>
    public class AirCraftDamageEffect
    {
        Dictionary<int, AirCraftDamageEffectElem> _Dictionary = new Dictionary<int, AirCraftDamageEffectElem>();
		private readonly string _FileName = "table_AirCraftDamageEffect";

        /// <summary>
        /// A missing asset leaves the table empty. Calling this again fails on the first repeated
        /// key, so the table stays as it was.
        /// </summary>
        public void LoadJson()
        {
            var asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(_FileName, false);
            if (asset != null)
            {
                try
                {
                    var jsonData = JsonMapper.ToObject(asset.text);
                    for (int i = 0; i < jsonData.Count; ++i)
                    {
                        // Each element is turned back into JSON text so LitJson can map it onto
                        // the typed row by property name.
                        var d = JsonMapper.ToObject<AirCraftDamageEffectElem>(jsonData[i].ToJson());
                        _Dictionary.Add(d.UnitIndex, d);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Returns null for an id that was not loaded.
        /// </summary>
        public AirCraftDamageEffectElem Find(int index)
        {
            AirCraftDamageEffectElem elem = null;
            if (_Dictionary.ContainsKey(index))
                elem = _Dictionary[index];
            return elem;
        }
    }
    #endregion

    #region [AirCraftDeathEffect]
    //항공기 사망 선언, UnitIndex ( 모든 비행물의 고유값 ), PlayerYn ( 플레이어 0:eneme 1:player ), XMoveId ~ ZMoveId ( xyz 이동 효과 Index ) XRotatingId ~ ZRotatingId ( xyz 회전 효과 Index ) RevolutionId ( 선회 효과 Index ) CameraEffectId ( 카메라 효과 Index ) CockpitVibrateId ( 진동 효과 Index )
    public class AirCraftDeathEffectElem
    {
        public int UnitIndex { get; set; }
        public int PlayerYn { get; set; }
        public int XMoveId { get; set; }
        public int YMoveId { get; set; }
        public int ZMoveId { get; set; }
        public int XRotatingId { get; set; }
        public int YRotatingId { get; set; }
        public int ZRotatingId { get; set; }
        public int RevolutionId { get; set; }
        /// <summary>
        /// LimitTime is kept as read; unlike the vibration table, this loader applies no scaling.
        /// </summary>
        public int LimitTime { get; set; }
        public int CameraEffectId { get; set; }
        public int CockpitVibrateId { get; set; }
    }

    /// <summary>
    /// Death effects, also keyed by UnitIndex alone, with the same duplicate-key and missing-asset
    /// behavior as the damage table.
    /// </summary>
    public class AirCraftDeathEffect
    {
        Dictionary<int, AirCraftDeathEffectElem> _Dictionary = new Dictionary<int, AirCraftDeathEffectElem>();
		private readonly string _FileName = "table_AirCraftDeathEffect";

        public void LoadJson()
        {
            var asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(_FileName, false);
            if (asset != null)
            {
                try
                {
                    var jsonData = JsonMapper.ToObject(asset.text);
                    for (int i = 0; i < jsonData.Count; ++i)
                    {
                        var d = JsonMapper.ToObject<AirCraftDeathEffectElem>(jsonData[i].ToJson());
                        _Dictionary.Add(d.UnitIndex, d);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Returns null when the unit has no death effect row.
        /// </summary>
        public AirCraftDeathEffectElem Find(int index)
        {
            AirCraftDeathEffectElem elem = null;
            if (_Dictionary.ContainsKey(index))
                elem = _Dictionary[index];
            return elem;
        }
    }
    #endregion

    #region [AirCraftVibrationEffect]
    //진동 효과, Index ( 진동효과 인덱스 ), Name ( 테이블명 ), Decay ( 흔들림을 잡아주는 수치, 흔들림 효과가 즉시 멈추는게 아닌 강도가 점점 약해지다가 멈추려면 necay를 0.1단위로 높혀줌 ), Intensity ( 진동 강도, Decay 에 대한 차감값 ), Time ( 진동효과 끝나고 다음 진동효과가 발동하기 전까지의 시간 ), 만약 Decay 가 1 Intensity 도 1 이라면 효과의 발동과 동시에 모듈이 즉시 멈춤
    public class AirCraftVibrationEffectJson
    {
        /// <summary>
        /// Raw row shape: the asset stores these values as integers, which are converted into the
        /// float row below.
        /// </summary>
        public int Index { get; set; }
        public string Name { get; set; }
        public int Decay { get; set; }
        public int Intensity { get; set; }
        public int Time { get; set; }
    }
    /// <summary>
    /// Runtime row in which Decay, Intensity and Time hold fractions of the stored integers.
    /// </summary>
    public class AirCraftVibrationEffectElem
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public float Decay { get; set; }
        public float Intensity { get; set; }
        public float Time { get; set; }
    }

    public class AirCraftVibrationEffect
    {
        Dictionary<int, AirCraftVibrationEffectElem> _Dictionary = new Dictionary<int, AirCraftVibrationEffectElem>();
        private readonly string _FileName = "table_AirCraftVibrationEffect";

        public void LoadJson()
        {
            var asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(_FileName, false);
            if (asset != null)
            {
                try
                {
                    var jsonData = JsonMapper.ToObject(asset.text);
                    for (int i = 0; i < jsonData.Count; ++i)
                    {
                        // Mapped with the integer shape, then copied field by field into a new
                        // runtime row.
                        var d = JsonMapper.ToObject<AirCraftVibrationEffectJson>(jsonData[i].ToJson());
						
						AirCraftVibrationEffectElem elem = new AirCraftVibrationEffectElem();
						elem.Index = d.Index;
                        // Casting before dividing keeps the fraction: a stored 5000 becomes 0.5,
                        // where integer division would give 0.
                        elem.Intensity = (float)d.Intensity / 10000;
                        elem.Name = d.Name;
                        elem.Decay = (float)d.Decay / 10000;
                        // Time is scaled the same way, so a stored 15000 gives 1.5.
                        elem.Time = (float)d.Time / 10000;
                        // Keyed by Index; a repeated Index throws and stops the load.
                        _Dictionary.Add(elem.Index, elem);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown vibration index.
        /// </summary>
        public AirCraftVibrationEffectElem Find(int index)
        {
            AirCraftVibrationEffectElem elem = null;
            if (_Dictionary.ContainsKey(index))
                elem = _Dictionary[index];
            return elem;
        }
    }
    #endregion

    #region [AirCraft_MoveEffect]
    //움직임 정의 MoveID ( 이동 정책 효과 Index ), BaseDirection ( 0 : 진행 방향 Local -Z 방향 1 : 진행 방향 World -Z 방향 2 : 진행 방향 World X 방향 3 : 비행정의 진행 방향 ) MaxSpeed ( 최대 초기 속도 ), Accelation ( 초기 가속 ), MaxTime ( 최대 이동시간 ), BaseRot ( 기본 회전값 (라디안) ), BaseRadius ( (기본 반경) 
    public class AirCraft_MoveEffectElem
    {
        public int MoveID { get; set; }
        public int BaseDirection { get; set; }
        public float MaxSpeed { get; set; }
        public float Accelation { get; set; }
        public float MaxTime { get; set; }
        public float BaseRot { get; set; }
        public float BaseRadius { get; set; }
    }

    public class AirCraft_MoveEffect
    {
        Dictionary<int, AirCraft_MoveEffectElem> _Dictionary = new Dictionary<int, AirCraft_MoveEffectElem>();

        /// <summary>
        /// Unlike the other loaders here, the caller supplies the asset name, so each instance can
        /// load a different move table.
        /// </summary>
        public void LoadJson(string fileName)
        {
            var asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false);
            if (asset != null)
            {
                try
                {
                    var jsonData = JsonMapper.ToObject(asset.text);
                    for(int i=0; i<jsonData.Count; ++i)
                    {
                        var d = JsonMapper.ToObject<AirCraft_MoveEffectElem>(jsonData[i].ToJson());
                        // MaxSpeed, Accelation and BaseRot are scaled by 0.0001 in place; for
                        // example, a stored BaseRot of 15708 becomes 1.5708. MaxTime and
                        // BaseRadius are kept as read.
                        d.MaxSpeed = d.MaxSpeed * 0.0001f;
                        d.Accelation = d.Accelation * 0.0001f;
                        d.BaseRot = d.BaseRot * 0.0001f;
                        // Keyed by MoveID; a duplicate throws and ends the load, as in the other
                        // tables.
                        _Dictionary.Add(d.MoveID, d);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Returns null when the move id was not loaded.
        /// </summary>
        public AirCraft_MoveEffectElem FindIndex(int index)
        {
            AirCraft_MoveEffectElem elem = null;
            if (_Dictionary.ContainsKey(index))
                elem = _Dictionary[index];
            return elem;
        }
    }
    #endregion

    #region [WeaponProbAbilityTable]
    /// <summary>
    /// Marked Serializable with public fields, so serializers that honor the attribute, such as
    /// Unity's, can store it.
    /// </summary>
    [Serializable]
    public class WeaponProbAbilityElem
    {
        public int Index;
        public float Weapon1Probability;
        public float Weapon2Probability;
        public float Weapon3Probability;
        public float Weapon4Probability;
    }

    #endregion
}
