#define LOG_CRITICAL

using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{	
	/// <summary>
	/// Carries no data; only its presence on an enum or field matters.
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field)]
	public sealed class EnumFlagsAttribute : PropertyAttribute {
		public EnumFlagsAttribute() { }
	}

    /// <summary>
    /// Rotation limits and speeds for one turret. The defaults are a 45 convergence angle, 25
    /// horizontal and vertical rates, and a vertical range from 0 to 45.
    /// </summary>
    [Serializable]
    public class AITurretMoveProperty
    {
        /// <summary> 수렴각 </summary>
        [ShowOnly]
        public float        AngleOfAttack = 45f;
        /// <summary> 해당 무기 가로 회전 최대 속도 </summary>
        [ShowOnly]
        public float        HorizontalAngularVelocity = 25f;
        /// <summary> 해당 무기 세로 회전 최대 속도 </summary>
        [ShowOnly]
        public float        VerticalAngularVelocity = 25f;
        /// <summary> 해당 무기  최대 가로 회전각 </summary>
        [ShowOnly]
        public float        MaxHorizontalAngle = 45f;
        /// <summary> 해당 무기 세로 회전 정각 </summary>
        [ShowOnly]
        public float        MaxPositiveVerticalAngle = 45f;
        /// <summary> 해당 무기 세로 회전 역각 </summary>
        [ShowOnly]
        public float        MaxNegativeVerticalAngle = 0f;
    } // class AITurretMoveProperty
	
    /// <summary>
    /// Movement and weapon tuning for one unit. When VehicleMoveIndex is not 0,
    /// AIFactory.LoadVehicleTable can overwrite the speed, acceleration, angular and dodge fields
    /// from the vehicle table.
    /// </summary>
    [Serializable]
    public class AIBehaviourProperty
    {
        /// <summary> 기능 지원 테이블 </summary>
        [HideInInspector]
        public int VehicleMoveIndex = 0;
        [HideInInspector]
        public bool AimAlertType = false;
        /// <summary> 최고 전진 속력 (km/h) </summary>
        [ShowOnly]
        public float ForwardMaxSpeed = 100;
        /// <summary> 최저 전진 속력 (km/h) </summary>
        [ShowOnly]
        public float ForwardMinSpeed = 7;
        /// <summary> 전진 가속도 (km^2) </summary>
        [ShowOnly]
        public float ForwardAcceleration = 60;
        /// <summary> 전진 감속도 (km/h) </summary>
        [ShowOnly]
        public float ForwardDeacceleration = 50;
        /// <summary> 본체 회전 최고 각속력 </summary>
        [ShowOnly]
        public float YawMaxAngularSpeed = 25;
        /// <summary> 본체 회전 각가속도 </summary>
        [ShowOnly]
        public float YawAngularAcceleration = 25;
        /// <summary> 무기 거치부 회전 최고 각속력 </summary>
        [ShowOnly]
        public float PitchMaxAngularSpeed = 25;
        /// <summary> 무기 거치부 회전 각가속도 </summary>
        [ShowOnly]
        public float PitchAngularAcceleration = 25;
        /// <summary> 정지거리 </summary>
        [ShowOnly]
        public float StoppingDistance = 6f;
        /// <summary> 수평회피 최고속력(km/h) </summary>
        [ShowOnly]
        public float HorizontalDodgeMaxSpeed;
        /// <summary> 수평회피 가속도 </summary>
        [ShowOnly]
        public float HorizontalDodgeAcceleration;
        /// <summary> 수평회피 감속도 </summary>
        [ShowOnly]
        public float HorizontalDodgeDeAcceleration;
        /// <summary>
        /// Copy does not copy this list, so each instance keeps its own turret settings.
        /// </summary>
        public List<AITurretMoveProperty>
                            TurretMoveProperties = new List<AITurretMoveProperty>();
        /// <summary> 유닛 타입 </summary>
        [HideInInspector]
        public EUnitType UnitType = EUnitType.Infantry;

        /// <summary> 무기 기술 인덱스 배열 </summary>
        public int[] WeaponIndexList;

        /// <summary> 무기 확률 능력 인덱스</summary>
        [Header("+WeaponProbAbility")]
        public int WeaponProbAbilityIndex;

        /// <summary> 무기 확률 능력값 </summary>
        public float[] WeaponProbAbilityList;

        /// <summary>
        /// Copy does not copy SpecialTarget or SpecialTargetAttackType.
        /// </summary>
        public UnitBase[] SpecialTarget;

        public ESpecialTargetAttackType SpecialTargetAttackType;

        /// <summary> 추적 전진 최대 속력 Ratio </summary>
        protected AttributeData _forwardMaxSpeedData = new AttributeData ( 0.0f );

        /// <summary> 추적 전진 최저 속력 </summary>
        protected AttributeData _forwardMinSpeedData = new AttributeData ( 0.0f );

        /// <summary> 추적 전진 가속도 Ratio </summary>
        protected AttributeData _forwardAccelerationData = new AttributeData ( 0.0f );

        /// <summary> 추적 전진 감속도 </summary>
        protected AttributeData _forwardDeaccelerationData = new AttributeData ( 0.0f );

        /// <summary> 정지거리 </summary>
        protected AttributeData _stoppingDistanceData = new AttributeData ( 0.0f );

        /// <summary> 수렴각 </summary>
        protected AttributeData _angleOfAttackData = new AttributeData ( 0.0f );

        /// <summary> 최고 전진 속력 (km/h) </summary>
        public float        _ForwardMaxSpeed
        {
            get
            {
                // The effective value is the AttributeData modifier applied to the base field.
                // Reading it never writes ForwardMaxSpeed, so the base value stays available for
                // later modifiers.
                return _forwardMaxSpeedData.GetValue ( ForwardMaxSpeed );
            }   // get
        }   // _ForwardMaxSpeed
        /// <summary> 최저 전진 속력 (km/h) </summary>
        public float        _ForwardMinSpeed
        {
            get
            {
                return _forwardMinSpeedData.GetValue ( ForwardMinSpeed );
            }   // get
        }   // _ForwardMinSpeed
        /// <summary> 추적 전진 가속도 </summary>
        public float        _ForwardAcceleration
        {
            get
            {
                return _forwardAccelerationData.GetValue ( ForwardAcceleration );
            }   // get
        }   // _ForwardAcceleration
        /// <summary> 추적 전진 감속도 </summary>
        public float        _ForwardDeacceleration
        {
            get
            {
                return _forwardDeaccelerationData.GetValue ( ForwardDeacceleration );
            }   // get
        }   // _ForwardDeacceleration
        /// <summary> 추적 정지거리 </summary>
        public float        _StoppingDistance
        {
            get
            {
                return _stoppingDistanceData.GetValue ( StoppingDistance );
            }   // get
        }   // _StoppingDistance

        /// <summary> 추적 전진 최대 속력 Ratio </summary>
        public AttributeData    _ForwardMaxSpeedData
        {
            get
            {
                return _forwardMaxSpeedData;
            }   // get
        }   // _ForwardMaxSpeedData
        /// <summary> 추적 전진 최저 속력 </summary>
        public AttributeData    _ForwardMinSpeedData
        {
            get
            {
                return _forwardMinSpeedData;
            }   // get
        }   // _ForwardMinSpeedData
        /// <summary> 추적 전진 가속도 Ratio </summary>
        public AttributeData    _ForwardAccelerationData
        {
            get
            {
                return _forwardAccelerationData;
            }   // get
        }   // _ForwardAccelerationData
        /// <summary> 추적 전진 감속도 </summary>
        public AttributeData    _ForwardDeaccelerationData
        {
            get
            {
                return _forwardDeaccelerationData;
            }   // get
        }   // _ForwardDeaccelerationData
        /// <summary> 추적 정지거리 </summary>
        public AttributeData    _StoppingDistanceData
        {
            get
            {
                return _stoppingDistanceData;
            }   // get
        }   // _StoppingDistanceData
        /// <summary> 수렴각 </summary>
        public AttributeData    _AngleOfAttackData
        {
            get
            {
                return _angleOfAttackData;
            }   // get
        }   // _AngleOfAttackData

        /// <summary>
        /// Copies the scalar tuning and the unit type. The weapon arrays are assigned by reference,
        /// so changing an element afterwards affects both objects. The AttributeData modifiers,
        /// turret list and special targets are not copied.
        /// </summary>
        public void Copy(AIBehaviourProperty other)
        {
            this.UnitType = other.UnitType;
            this.VehicleMoveIndex = other.VehicleMoveIndex;
            this.AimAlertType = other.AimAlertType;
            this.ForwardMaxSpeed = other.ForwardMaxSpeed;
            this.ForwardMinSpeed = other.ForwardMinSpeed;
            this.ForwardAcceleration = other.ForwardAcceleration;
            this.ForwardDeacceleration = other.ForwardDeacceleration;
            this.YawMaxAngularSpeed = other.YawMaxAngularSpeed;
            this.YawAngularAcceleration = other.YawAngularAcceleration;
            this.PitchMaxAngularSpeed = other.PitchMaxAngularSpeed;
            this.PitchAngularAcceleration = other.PitchAngularAcceleration;
            this.HorizontalDodgeMaxSpeed = other.HorizontalDodgeMaxSpeed;
            this.HorizontalDodgeAcceleration = other.HorizontalDodgeAcceleration;
            this.HorizontalDodgeDeAcceleration = other.HorizontalDodgeDeAcceleration;
            this.StoppingDistance = other.StoppingDistance;

            this.WeaponIndexList = other.WeaponIndexList;
            this.WeaponProbAbilityIndex = other.WeaponProbAbilityIndex;
            this.WeaponProbAbilityList = other.WeaponProbAbilityList;
        }
    }
	
	
    /// <summary>
    /// One patrol point, holding a position and the speed used for it (default 1).
    /// </summary>
    public class PatrolPointAttribute
    {
        public Vector3 vPos = Vector3.zero;
        public float fVelocity = 1.0f;

        public PatrolPointAttribute(Vector3 position, float velocity)
        {
            vPos = position;
            fVelocity = velocity;
        }
    }
	
}
