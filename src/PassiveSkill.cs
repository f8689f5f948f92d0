/*
 * Turns table-driven ability data into effects on a unit. A PassiveSkillCondition subclass decides
 * when to fire. Most do this by polling Check in their update delegate (HP, ammo, elapsed time,
 * position), while CountingCondition counts events passed in through ConditionExecute. When a
 * polling condition fires, Execute asks SkillFactory for a PassiveSkill built from the stored
 * PassiveSkillInfo and hands it to the unit's SkillManager. Each PassiveSkill subclass does its
 * work in Start: it marks itself complete and queues a task on the unit, so the lasting effect
 * belongs to that task and the skill object is dropped on the manager's next update.
 */
using UnityEngine;

#pragma warning disable 618

namespace TELRATO
{
    /// <summary>
    /// 패시브 스킬 데이터
    /// </summary>
    public class PassiveSkillInfo
    {
        /// <summary>
        /// Selects which PassiveSkill subclass SkillFactory.CreatePassiveSkill builds. A value with
        /// no case there yields no skill.
        /// </summary>
        public PassiveSkill.EType _PassiveType;        
        public int _TypeTarget;  // PassiveSkill VS EffectTargetData.
        /// <summary>
        /// Effect amount, passed unchanged to the task that the skill queues.
        /// </summary>
        public int _Value;
        public int _Time;     // 시간 연계가 아니라면 -1.        
    }

    /// <summary>
    /// 패시브 스킬
    /// </summary>
    public class PassiveSkill : Skill
    {
        /// <summary>
        /// 유닛 능력에 변화를 주는 패시브 스킬(Pattern : 원인 -> 결과)
        /// </summary>
        public enum EType
        {
            /// <summary>
            /// These numbers must match the table data: 1 to 5 run in order, then 7 and 10, so 6, 8
            /// and 9 map to no type.
            /// </summary>
            DefaultStat = 1,      // 기본 스텟에 변경
            AddWeaponDamage,      // 무기의 데미지를 추가 시킴.
            AddWeaponDamageRange, // 무기의 데미지 범위(사거리)를 추가 시킴.
            AmmoCount,            // 무기의 AMMO를 강제 충전.
            Boost,                // 부스터 능력 변경.
            Shield = 7,           // 실드 패시브.
            DecreaseInDamage = 10, // 무기에 의한 데미지 감소 추가.
        }


		/// <summary>
		/// Read by each subclass either as an EAbilityConditionTarget value or cast to EWeaponType,
		/// depending on the subclass.
		/// </summary>
		protected int _typeTarget;
		protected int _value;
		/// <summary>
		/// Filled from the integer _Time, so -1 arrives as -1.0f for effects not tied to a
		/// duration.
		/// </summary>
		protected float _time;


		/// <summary>
		/// 패시브 스킬 타입.
		/// </summary>
		public EType _Type { get; protected set; }

        // ------------------------------------------------------------------------------
        public PassiveSkill(Unit unit, int id, PassiveSkillInfo info) : base(unit, id)
        {
            _typeTarget = info._TypeTarget;
            _value = info._Value;
            _time = info._Time;
			_Type = info._PassiveType;
        }
    }

    /// <summary>
    /// 기본 속성 변화 패시브 스킬
    /// </summary>
    public class DefaultStatSkill : PassiveSkill
    {
        // ------------------------------------------------------------------------------
        public DefaultStatSkill(Unit unit, int id, PassiveSkillInfo info) : base(unit, id, info)
        {
        }

        // ------------------------------------------------------------------------------
        public override void Start()
        {
            Execute();
        }

        // ------------------------------------------------------------------------------
        protected void Execute()
        {
            // Completion is set before the task is queued. SkillManager releases and removes the
            // skill on its next removal pass, while the queued task carries the effect.
            _IsComplete = true;

            // Only HP, speed and armor targets queue a task. Any other target still completes the
            // skill, with no effect. Speed goes through a player move-speed task; HP and armor go
            // through unit tasks.
            switch (_typeTarget)
            {
                case (int)EAbilityConditionTarget.State_HP:
                    _unit.AddTask(new SmallTask.Units.UnitHPTask(_unit, _value, _time));
                    break;

                case (int)EAbilityConditionTarget.State_Speed:
                    _unit.AddTask(new SmallTask.Players.PlayerMoveSpeedTask(_unit, _value, _time));
                    break;

                case (int)EAbilityConditionTarget.State_Armor:
                    _unit.AddTask(new SmallTask.Units.UnitArmorPowerTask(_unit, _value, _time));
                    break;
            }
        }
    }

    /// <summary>
    /// 무기 데미지 변화 패시브 스킬
    /// </summary>
    public class WeaponDamageSkill : PassiveSkill
    {
        // ------------------------------------------------------------------------------
        public WeaponDamageSkill(Unit unit, int id, PassiveSkillInfo info)
            : base(unit, id, info)
        {
        }

        // ------------------------------------------------------------------------------
        public override void Start()
        {
            Execute();
        }

        // ------------------------------------------------------------------------------
        protected void Execute()
        {
            _IsComplete = true;
            // Here _typeTarget is read as a weapon type, so the table must store an EWeaponType
            // value in this field for this skill.
            _unit.AddTask(new SmallTask.Players.PlayerWeaponDamageTask(_unit, (EWeaponType)_typeTarget, _value, _time));
        }
    }

    /// <summary>
    /// 무기 데미지 범위 변화 패시브 스킬
    /// </summary>
    public class WeaponDamageRangeSkill : PassiveSkill
    {
        // ------------------------------------------------------------------------------
        public WeaponDamageRangeSkill(Unit unit, int id, PassiveSkillInfo info)
            : base(unit, id, info)
        {
        }

        // ------------------------------------------------------------------------------
        public override void Start()
        {
            Execute();
        }

        // ------------------------------------------------------------------------------
        protected void Execute()
        {
            _IsComplete = true;
            _unit.AddTask(new SmallTask.Players.PlayerWeaponDamageRange(_unit, (EWeaponType)_typeTarget, _value, _time));
        }
    }

    /// <summary>
    /// 무기 재충전 패시브 스킬
    /// </summary>
    public class WeaponAmmoCountSkill : PassiveSkill
    {
        // ------------------------------------------------------------------------------
        public WeaponAmmoCountSkill(Unit unit, int id, PassiveSkillInfo info) : base(unit, id, info)
        {
        }

        // ------------------------------------------------------------------------------
        public override void Start()
        {
            Execute();
        }

        // ------------------------------------------------------------------------------
        protected void Execute()
        {
            _IsComplete = true;
            // As with the damage skills, the weapon type comes from _typeTarget, and _value and
            // _time pass through unchanged.
            _unit.AddTask(new SmallTask.Players.PlayerChargeAmmoCount(_unit, (EWeaponType)_typeTarget, _value, _time));
        }
    }

    /// <summary>
    /// 부스터 설정
    /// </summary>
    public class BoostSkill : PassiveSkill
    {
        public BoostSkill(Unit unit, int id, PassiveSkillInfo info) : base(unit, id, info)
        {
        }

        public override void Start()
        {
            Execute();
        }

        protected void Execute()
        {
            _IsComplete = true;

            // Only the HP and speed targets are handled, reused here as boost power and boost
            // speed. Other targets complete the skill but queue nothing.
            switch (_typeTarget)
            {
                case (int)EAbilityConditionTarget.State_HP:          // Boost 파워 추가
                    _unit.AddTask(new SmallTask.Players.BoostPowerTask(_unit, _value, _time));
                    break;

                case (int)EAbilityConditionTarget.State_Speed:          // Boost 스피드 추가
                    _unit.AddTask(new SmallTask.Players.BoostSpeedTask(_unit, _value, _time));
                    break;
            }
        }
    }

    /// <summary>
    /// 쉴드
    /// </summary>
    public class ShieldSkill : PassiveSkill
    {
        /// <summary>
        /// 패시브 스킬 타겟 : 쉴드(능력(몇초)/쉴드(사운드 포함))
        /// </summary>
        public ShieldSkill(Unit unit, int id, PassiveSkillInfo info) : base(unit, id, info)
        {
        }

        public override void Start()
        {
            Execute();
        }

        protected void Execute()
        {
            _IsComplete = true;
            // _typeTarget is not read; only the amount and time reach the shield task.
            _unit.AddTask(new SmallTask.Units.AddShieldTask(_unit, _value, _time));
        }
    }

    /// <summary>
    /// 무기 데미지 감소
    /// </summary>
    public class DecreaseInDamageSkill : PassiveSkill
    {
        /// <summary>
        /// 무기{1: Gun,2:Missile,3:Lazer,4...} 피격시,
        /// 피격에 대한 데미지 감소
        /// </summary>
        public DecreaseInDamageSkill(Unit unit, int id, PassiveSkillInfo info) : base(unit, id, info)
        {
        }

        public override void Start()
        {
            Execute();
        }

        protected void Execute()
        {
            _IsComplete = true;
            // _typeTarget is cast to EWeaponType and passed to the task together with the amount
            // and time.
            _unit.AddTask(new SmallTask.Units.DecreaseInDamageTask(_unit, (EWeaponType)_typeTarget, _value, _time));
        }
    }

    /// <summary>
    /// 패시브 스킬 실행 조건
    /// </summary>
    public class PassiveSkillCondition : SkillCondition
    {
        /// <summary>
        /// 능력 발생 조건 대상 : 기본값은 EAbilityConditionType
        /// </summary>
        public enum EPassiveType
        {
            None,
            DefaultAttribute,           // 기본 스텟 대상 
            Weapon,                     // 무기 탄수
            DamagedState,               // 모듈 장착 유닛이 피격시.
            Position,                   // 포지션이 변화 하면.
            AttackedState,              // 공격을 하게 될경우
        }

        /// <summary>
        /// 조건 범위
        /// </summary>
        public enum EValueRangeType
        {
            /// <summary>
            /// Numbering starts at 1. SkillFactory maps any table range type other than Below and
            /// Above to Same.
            /// </summary>
            Below = 1,           // 이하
            Above,               // 이상
            Same,                // 정확하게 같은
        }

        /// <summary>
        /// Threshold used by Check. For stat and ammo conditions it is ten-thousandths of a
        /// maximum; for the other conditions it is a raw count, a number of seconds or a z
        /// coordinate.
        /// </summary>
        protected int _value;
        protected EValueRangeType _valueRangeType;
        /// <summary>
        /// Remaining skill grants. Execute and IsRemove define how 0 and negative values behave.
        /// </summary>
        protected int _takeCount;
        /// <summary>
        /// Shared template: every skill this condition creates is built from this same info object.
        /// </summary>
        protected PassiveSkillInfo _skillInfo;

        public EPassiveType _PassiveType { get; protected set; }
        public int _TypeTarget { get; protected set; }      // _SkillType VS EffectTargetData.

        /// <summary>
        /// 패시브 스킬의 실행 조건
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="skillInfo"></param>
        /// <param name="takeCount"></param>
        public PassiveSkillCondition(Unit unit, EPassiveType type, int typeTarget, int value, EValueRangeType valueRangeType, int takeCount, PassiveSkillInfo skillInfo)
        {
            _unit = unit;
            _PassiveType = type;
            _TypeTarget = typeTarget;
            _value = value;
            _valueRangeType = valueRangeType;
            _takeCount = takeCount;
            _skillInfo = skillInfo;
            _type = SkillCondition.EType.Passive;
        }

        protected bool IsExistSkill()
        {
            bool bExist = false;
            return bExist;
        }
        /// <summary>
        /// Used as the update delegate by the polling subclasses. IsExistSkill as written returns
        /// false, so every update in which Check passes creates another skill, as long as IsRemove
        /// has not yet dropped the condition.
        /// </summary>
        protected void ContinuousCheck()
        {
            if (IsExistSkill() == false && Check())
            {
                Execute();
            }
        }
        /// <summary>
        /// The base condition always passes; the polling subclasses override it.
        /// </summary>
        public virtual bool Check() { return true; }

        /// <summary>
        /// Compares currentValue with fValue using _valueRangeType. Below and Above both include
        /// equality, Same needs exact float equality, and an unlisted type yields false.
        /// </summary>
        protected bool CheckValue(EValueRangeType rangeType, float currentValue, float fValue)
        {
            bool bCondition = false;
            switch (_valueRangeType)
            {
                case EValueRangeType.Below:
                    if (currentValue <= fValue)
                        bCondition = true;
                    break;
                case EValueRangeType.Above:
                    if (currentValue >= fValue)
                        bCondition = true;
                    break;
                case EValueRangeType.Same:
                    if (currentValue == fValue)
                        bCondition = true;
                    break;
            }

            return bCondition;
        }
        protected virtual void Execute()
        {
            // The factory returns null for an unmapped passive type. In that case nothing is added
            // and _takeCount is not spent.
            Skill skill = SkillFactory.CreatePassiveSkill(_unit, _skillInfo);
            if (skill != null)
            {
                // Add calls Start on the skill at once, so the effect is queued right here.
                _unit._SkillManager.Add(skill);

                // Example: _takeCount 2 allows two skills; after the second it is 0 and IsRemove
                // drops the condition. A negative count is never decremented, so that condition is
                // never removed.
                if (_takeCount > 0)
                    _takeCount--;
            }
        }
        public virtual bool ConditionExecute(int conditionTarget, params object[] args) { return false; }
        public override bool IsRemove()
        {
            // A condition built with takeCount 0 is removed after its first SkillManager update.
            // That update's check can still create one skill first, because conditions update
            // before the removal pass.
            return _takeCount == 0;
        }
    }

    /// <summary>
    /// (SKILL) 기본 속성에 의한 스킬 실행 조건
    /// </summary>
    public class DefaultStatCondition : PassiveSkillCondition
    {
        public DefaultStatCondition(Unit unit, EPassiveType type, int typeTarget, int value, EValueRangeType valueRangeType, int takeCount, PassiveSkillInfo skillInfo)
            : base(unit, type, typeTarget, value, valueRangeType, takeCount, skillInfo)
        {
            // Registers polling, so SkillCondition.ManualUpdate runs ContinuousCheck on every
            // SkillManager update.
            _updater = this.ContinuousCheck;
        }

        public override bool Check()
        {
            bool bCondition = false;

            // _value is in ten-thousandths of max HP. Example: maxHP 500 and _value 3000 give 500
            // * 0.3 = 150, so Below holds while hp <= 150.
            bCondition = CheckValue(_valueRangeType, _unit.hp, _unit.maxHP * (_value * 0.0001f));

            return bCondition;
        }
    }

    /// <summary>
    /// (SKILL) 무기에 따른 스킬 실행 조건
    /// </summary>
    public class WeaponCondition : PassiveSkillCondition
    {
        protected WeaponManager _weaponManager;

        public WeaponCondition(Unit unit, EPassiveType type, int typeTarget, int value, EValueRangeType valueRangeType, int takeCount, PassiveSkillInfo skillInfo)
            : base(unit, type, typeTarget, value, valueRangeType, takeCount, skillInfo)
        {
            // Fetched once here. Check dereferences it, so the unit needs a WeaponManager
            // component.
            _weaponManager = _unit.GetComponent<WeaponManager>();
            _updater = this.ContinuousCheck;
        }

        public override bool Check()
        {
            bool bCondition = false;

            // _TypeTarget names the weapon type. If the unit has no weapon of that type, the
            // condition stays false.
            Weapon weapon = _weaponManager.GetWeaponTypeToWeapon((EWeaponType)_TypeTarget);
            if (weapon != null)
            {
                // Example: ammoTotalCount 40 and _value 2500 give a threshold of 40 * 0.25 = 10
                // rounds.
                bCondition = CheckValue(_valueRangeType, weapon.curammocount, weapon.ammoTotalCount * (_value * 0.0001f));
            }

            return bCondition;
        }
    }
    /// <summary>
    /// (SKILL) 횟수에 따른 스킬 실행 조건
    /// </summary>
    public class CountingCondition : PassiveSkillCondition
    {
        /// <summary>
        /// Events counted so far. It is never reset, so Below holds for the first _value events,
        /// Same only on event number _value, and Above on that event and every later one.
        /// </summary>
        protected int _count;

        public CountingCondition(Unit unit, EPassiveType type, int typeTarget, int value, EValueRangeType valueRangeType, int takeCount, PassiveSkillInfo skillInfo) : base(unit, type, typeTarget, value, valueRangeType, takeCount, skillInfo)
        {
            _count = 0;
        }

        public override bool ConditionExecute(int conditionTarget, params object[] args)
        {
            // A _TypeTarget of 0 accepts any conditionTarget; otherwise only a matching target is
            // counted.
            if (_TypeTarget == 0 || _TypeTarget == conditionTarget)
            {
                _count++;
                return CheckValue(_valueRangeType, _count, _value);
            }

            return false;
        }
    }

    /// <summary>
    /// (SKILL) 시간에 따른 스킬 실행 조건
    /// </summary>
    public class TimeCondition : PassiveSkillCondition
    {
        /// <summary>
        /// Seconds since creation or since the last ConditionExecute call.
        /// </summary>
        protected float _elapsedTime;

        public TimeCondition(Unit unit, EPassiveType type, int typeTarget, int value, EValueRangeType valueRangeType, int takeCount, PassiveSkillInfo skillInfo) : base(unit, type, typeTarget, value, valueRangeType, takeCount, skillInfo)
        {
            _updater = this.ContinuousCheck;
            _elapsedTime = 0.0f;
        }

        public override bool Check()
        {
            // Time accumulates only while this is polled, which happens once per SkillManager
            // update.
            _elapsedTime += Time.deltaTime;
            return CheckValue(_valueRangeType, _elapsedTime, _value);
        }

        /// <summary>
        /// Any event of this condition's type restarts the timer and never reports a match, so
        /// SkillManager keeps offering the event to later conditions.
        /// </summary>
        public override bool ConditionExecute(int conditionTarget, params object[] args)
        {
            _elapsedTime = 0.0f;
            return false;
        }
    }

    /// <summary>
    /// (SKILL) 위치에 따른 스킬 실행 조건
    /// </summary>
    public class PositionCondition : PassiveSkillCondition
    {
        protected WeaponManager _weaponManager;

        public PositionCondition(Unit unit, EPassiveType type, int typeTarget, int value, EValueRangeType valueRangeType, int takeCount, PassiveSkillInfo skillInfo)
            : base(unit, type, typeTarget, value, valueRangeType, takeCount, skillInfo)
        {
            _weaponManager = _unit.GetComponent<WeaponManager>();
            _updater = this.ContinuousCheck;
        }

        public override bool Check()
        {
            bool bCondition = false;
            if (_unit != null)
            {
                // Only the world z coordinate is compared with _value. Example: Above with _value
                // 100 holds once the unit reaches z >= 100.
                bCondition = CheckValue(_valueRangeType, _unit.transform.position.z, _value);
            }

            return bCondition;
        }
    }
}
