/*
 * Defines the skill base types and the per-unit SkillManager that drives them. Factory methods
 * turn table ability rows into PassiveSkillCondition objects and turn PassiveSkillInfo into
 * concrete PassiveSkill objects, each with an ID from a static counter. SkillManager.ManualUpdate
 * runs the invoke-function updaters, then the conditions (which may add skills), then the skills,
 * removing finished conditions and completed skills in separate passes. Because of this order, a
 * skill that a condition creates can start, complete and be released within one update.
 * ConditionExecute routes event-style triggers to the matching passive conditions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 618

/// <summary>
/// SKILL
/// </summary>
namespace TELRATO
{
    /// <summary>
    /// 스킬 관리 클래스
    /// </summary>
    public class Skill
    {
        protected Unit _unit;

        public int _ID { get; protected set; }
        /// <summary>
        /// A skill sets this true when its work is done; SkillManager then calls Release and
        /// removes it.
        /// </summary>
        public bool _IsComplete { get; protected set; }

        public Skill(Unit unit, int id)
        {
            _unit = unit;
            _ID = id;        // Skill 고유아이디.
            _IsComplete = false;
        }

        public virtual int GetManagementID()
        {
            return _ID;
        }

        public virtual void Start()
        {

        }
        public virtual void ManualUpdate()
        {

        }
        public bool IsComplete()
        {
            bool bTaskComplete = false;
            return bTaskComplete;
        }

        /// <summary>
        /// SkillManager calls this just before the skill leaves its list.
        /// </summary>
        public virtual void Release()
        {
            _unit = null;
        }
    }

    /// <summary>
    /// 스킬 실행 조건
    /// </summary>
    public class SkillCondition
    {
        public enum EType { Passive, Active, }

        public EType _type;
        protected Unit _unit;
        /// <summary>
        /// Polling hook set by subclasses. It stays null for conditions driven only by events, and
        /// those conditions then do nothing per update.
        /// </summary>
        protected Action _updater;

        public void ManualUpdate()
        {
            if (_updater != null)
                _updater();
        }

        /// <summary>
        /// By default a condition is kept forever. PassiveSkillCondition overrides this with its
        /// remaining grant count.
        /// </summary>
        public virtual bool IsRemove()
        {
            return false;
        }
    }
    /// <summary>
    /// 스킬 종류에 따른 클래스 생성
    /// </summary>
    public class SkillFactory
    {
        /// <summary>
        /// Starts at 0 and is shared by all factory calls, so GenerateSkillID hands out 0, 1, 2 and
        /// so on.
        /// </summary>
        private static int _uSkillID = 0;

        public static PassiveSkillCondition CreateModuleSkill(Unit unit, ExtraBaseAbilityElem baseAbility)
        {
            PassiveSkillCondition skillCondition = null;

            // A null unit or null ability yields a null condition.
            if (baseAbility != null && unit != null)
            {
                PassiveSkillInfo skillInfo = new PassiveSkillInfo();

                // Only State, WeaponDamage and InRadar set a passive type. Other ability types
                // leave it at the default 0, which CreatePassiveSkill does not map, so such a
                // condition creates no skill.
                switch ((EAbilityType)baseAbility.AbilityType)
                {
                    case EAbilityType.State:
                        skillInfo._PassiveType = PassiveSkill.EType.DefaultStat;
                        break;
                    case EAbilityType.WeaponDamage:
                        skillInfo._PassiveType = PassiveSkill.EType.AddWeaponDamage;
                        break;
                    case EAbilityType.InRadar:
                        skillInfo._PassiveType = PassiveSkill.EType.AddWeaponDamageRange;
                        break;
                }
                skillInfo._TypeTarget = baseAbility.AbilityTarget;
                skillInfo._Value = baseAbility.AbilityValue;
                skillInfo._Time = baseAbility.AbilityTime;

                PassiveSkillCondition.EValueRangeType valueRange;
                // Table range types other than Below and Above become Same.
                switch ((EAbilityConditionValueRangeType)baseAbility.ConditionValueRangeType)                     //스킬 발동
                {
                    case EAbilityConditionValueRangeType.Below:
                        valueRange = PassiveSkillCondition.EValueRangeType.Below;
                        break;
                    case EAbilityConditionValueRangeType.Above:
                        valueRange = PassiveSkillCondition.EValueRangeType.Above;
                        break;
                    default:
                        valueRange = PassiveSkillCondition.EValueRangeType.Same;
                        break;
                }

                // AbilityCountLimit becomes the condition's take count. A condition type with no
                // case here returns null.
                switch ((EAbilityConditionType)baseAbility.ConditionType)
                {
                    case EAbilityConditionType.DefaultAttribute:
                        skillCondition =
                            new DefaultStatCondition
                            (unit, PassiveSkillCondition.EPassiveType.DefaultAttribute, baseAbility.ConditionTarget, baseAbility.ConditionValue, valueRange, baseAbility.AbilityCountLimit, skillInfo);
                        break;

                    case EAbilityConditionType.AmmoCount:
                        skillCondition =
                             new WeaponCondition(unit, PassiveSkillCondition.EPassiveType.Weapon, baseAbility.ConditionTarget, baseAbility.ConditionValue, valueRange, baseAbility.AbilityCountLimit, skillInfo);
                        break;
                    case EAbilityConditionType.DamagedState:
                        // Damage triggers with target 101 get the time-based condition; any other
                        // target gets a hit-counting condition.
                        switch (baseAbility.ConditionTarget)
                        {
                            case 101:
                                skillCondition =
                                    new TimeCondition(unit, PassiveSkillCondition.EPassiveType.DamagedState, baseAbility.ConditionTarget, baseAbility.ConditionValue, valueRange, baseAbility.AbilityCountLimit, skillInfo);
                                break;

                            default:
                                skillCondition =
                                    new CountingCondition(unit, PassiveSkillCondition.EPassiveType.DamagedState, baseAbility.ConditionTarget, baseAbility.ConditionValue, valueRange, baseAbility.AbilityCountLimit, skillInfo);
                                break;
                        }
                        break;

                    case EAbilityConditionType.AttackedState:
                        skillCondition =
                            new CountingCondition(unit, PassiveSkillCondition.EPassiveType.AttackedState, baseAbility.ConditionTarget, baseAbility.ConditionValue, valueRange, baseAbility.AbilityCountLimit, skillInfo);
                        break;
                }
            }

            return skillCondition;
        }

        /// <summary>
        /// Active 스킬 실행 조건
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static ActiveSkillCondition CreateActiveSkillCondition(Unit unit)
        {
            ActiveSkillCondition skillCondition = null;

            return skillCondition;
        }

        /// <summary>
        /// 유니크 스킬 아이디
        /// </summary>
        /// <returns></returns>
        public static int GenerateSkillID() { return _uSkillID++; }

        /// <summary>
        /// 패시브 스킬를 작성
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="skillInfo"></param>
        /// <returns></returns>
        public static Skill CreatePassiveSkill(Unit unit, PassiveSkillInfo skillInfo)
        {
            // An unknown type leaves skill null. PassiveSkillCondition.Execute skips a null skill.
            Skill skill = null;

            switch (skillInfo._PassiveType)
            {
                case PassiveSkill.EType.DefaultStat:               // 기본 스텟에 변경
                    skill = new DefaultStatSkill(unit, GenerateSkillID(), skillInfo);
                    break;
                case PassiveSkill.EType.AddWeaponDamage:           // 무기의 데미지를 추가 시킴.
                    skill = new WeaponDamageSkill(unit, GenerateSkillID(), skillInfo);
                    break;
                case PassiveSkill.EType.AddWeaponDamageRange:      // 무기의 데미지 범위를 추가 시킴.
                    skill = new WeaponDamageRangeSkill(unit, GenerateSkillID(), skillInfo);
                    break;
                case PassiveSkill.EType.AmmoCount:                 // 무기의 AMMO를 강제 충전.
                    skill = new WeaponAmmoCountSkill(unit, GenerateSkillID(), skillInfo);
                    break;
                case PassiveSkill.EType.Boost:                     // 부스터 능력 변경.
                    skill = new BoostSkill(unit, GenerateSkillID(), skillInfo);
                    break;
                case PassiveSkill.EType.Shield:                    // 실드 패시브.
                    skill = new ShieldSkill(unit, GenerateSkillID(), skillInfo);
                    break;
                case PassiveSkill.EType.DecreaseInDamage:          // 무기에 의한 데미지 감소.
                    skill = new DecreaseInDamageSkill(unit, GenerateSkillID(), skillInfo);
                    break;
            }

            return skill;
        }

        /// <summary>
        /// 엑티브 스킬 실행 구조
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static Skill CreateActiveSkill(Unit unit)
        {
            Skill skill = null;

            return skill;
        }
    }

    /// <summary>
    /// 스킬 매니저
    /// </summary>
    public class SkillManager
    {
        /// <summary>
        /// Input-driven active-skill functions; only their _Updater delegate is run here.
        /// </summary>
        private List<ActiveSkillCondition.InvokeFunction> _functions = new List<ActiveSkillCondition.InvokeFunction>();
        private List<SkillCondition> _conditions = new List<SkillCondition>();       // Active와 Passive에 대한 기다림 상태.
        private List<Skill> _skills = new List<Skill>();

        /// <summary>
        /// Appends the skill and starts it at once. Each passive skill shown completes inside
        /// Start, so it is removed on the next removal pass.
        /// </summary>
        public void Add(Skill skill)
        {
            if (skill != null)
            {
                this._skills.Insert(this._skills.Count, skill);
                skill.Start();
            }
        }

        /// <summary>
        /// Either argument may be null; only the non-null one is appended.
        /// </summary>
        public void Add(SkillCondition condition, ActiveSkillCondition.InvokeFunction function = null)
        {
            if (condition != null)
            {
                _conditions.Insert(_conditions.Count, condition);
            }

            if (function != null)
            {
                _functions.Insert(_functions.Count, function);
            }
        }

        /// <summary>
        /// 업데이트
        /// </summary>
        public void ManualUpdate()
        {
            // Counts are cached before each loop, so an item appended during a pass waits for the
            // next pass. The removal loops step i and max back after each RemoveAt.
            for (int i = 0, max = this._functions.Count; i < max; ++i)
            {
                if(_functions[i]._Updater != null)
                    _functions[i]._Updater();
            }

            for (int i = 0, max = this._conditions.Count; i < max; ++i)
            {
                _conditions[i].ManualUpdate();
            }
            // Removal runs after every condition has updated, so a condition whose count just
            // reached 0 is dropped in the same update.
            for (int i = 0, max = this._conditions.Count; i < max; ++i)
            {
                if (_conditions[i].IsRemove())
                {
                    this._conditions.RemoveAt(i);
                    --i;
                    --max;
                }
            }

            // This count is taken after the condition pass, so skills created by conditions in
            // this update are updated here and, once complete, released in the same call.
            for (int i = 0, max = this._skills.Count; i < max; ++i)
            {
                this._skills[i].ManualUpdate();
            }
            for (int i = 0, max = this._skills.Count; i < max; ++i)
            {
                if (this._skills[i]._IsComplete)
                {
                    this._skills[i].Release();
                    this._skills.RemoveAt(i);
                    --i;
                    --max;
                }
            }
        }

        /// <summary>
        /// Linear search by unique ID; returns false for an empty list.
        /// </summary>
        public bool IsExistSkill(int id)
        {
            bool bExist = false;

            for (int i = 0, max = this._skills.Count; i < max; i++)
            {
                if (this._skills[i]._ID == id)
                {
                    bExist = true;
                    break;
                }
            }

            return bExist;
        }

        /// <summary>
        /// 컨디션에 따른 패시브 스킬 발동
        /// </summary>
        /// <param name="conditionType"></param>
        /// <param name="conditionTarget"></param>
        /// <param name="args"></param>
        public void ConditionExecute(PassiveSkillCondition.EPassiveType conditionType, int conditionTarget, params object[] args)
        {
            switch (conditionType)
            {
                case PassiveSkillCondition.EPassiveType.DamagedState:
                case PassiveSkillCondition.EPassiveType.Position:
                case PassiveSkillCondition.EPassiveType.AttackedState:
                    // Only these three event types are dispatched; other types are ignored.
                    // Scanning stops at the first matching condition that returns true, so later
                    // conditions of the same type do not see that event, and counting conditions
                    // among them do not increment.
                    for (int i = 0, max = _conditions.Count; i < max; i++)
                    {
                        PassiveSkillCondition passiveCondition = _conditions[i] as PassiveSkillCondition;
                        if (passiveCondition != null && passiveCondition._PassiveType == conditionType)
                        {
                            bool bConditionExecute = passiveCondition.ConditionExecute(conditionTarget, args);
                            if (bConditionExecute)
                            {
                                break;
                            }
                        }
                    }
                    break;
            }
        }
    }
}
