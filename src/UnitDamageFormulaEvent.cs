/*
 * Turns one projectile hit on a unit into a damage figure for FormulaManager. Init stores the hit,
 * ammo, target and attacker. UpdateFormula then fills the shared Result and returns true only when
 * the target exists, is on another team or team is ignored, and has a non-zero bound radius.
 * Damage starts from the ammo value, is raised by attacker bonuses and NPC difficulty, and is then
 * scaled by distance falloff, the pierce-to-armor ratio and a table multiplier. The victim's and
 * attacker's passive skill conditions also fire during the calculation.
 */
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// 유닛에게 대미지를 주기 위해서 데미지 공식을 처리하는 이벤트 클래스입니다
    /// </summary>
    public class UnitDamageFormulaEvent : FormulaEvent
    {
        #region -- 데미지를 주는 쪽에 대한 정보 --

        /// <summary>
        /// 공용데미지 계산이 필요한 클래스.
        /// </summary>
        public EWeaponType _eWeaponType;
		public ETeam _team = ETeam.Team1;
        public Vector3 _hitPos = new Vector3();
        
        public AmmoData _ammoData;
        
        #endregion

        #region -- 데미지를 받는 쪽에 대한 처리--

        public Unit _unit;
        public Unit _attackUnit;
        public int _iAddDamageValue;

        /// <summary>
        /// 무조건 신경 안쓰고 데미지를 입힙니다.
        /// </summary>
        public bool _bIgnoreTeam = false;

        /// <summary>
        /// NPC인지 플레이어인지 판단하여 Damage 증감 처리
        /// </summary>
        public EUnitControlType _attackUnitControlType = EUnitControlType.eNonPlayerControl;

        /// <summary>
        /// 데미지를 가한 유닛의 이름. PVP 처치 내역에서 사용하기 위해 추가됨.
        /// </summary>
        public string _strAttackUnitName = string.Empty;

        /// <summary>
        /// 방치형북의 유닛 공격력에 대한 테이블 데이터
        /// </summary>
        private TargetManagerData _targetManagerData;
        public int _iTargetGroupManagerIndex;

        #endregion
		
        public override Unit GetTargetUnit()
        {
            return _unit;  
        }

        /// <summary>
        /// 피해를 입금 객체에 관련된 정보를 갯;트한다.
        /// </summary>
        /// <param name="team"></param>
        public void Init(ETeam team, Vector3 hitPos, WeaponBaseData weaponbaseData, AmmoData ammoData, Unit unit, int iTargetGroupManagerIndex, int iAddDamageValue, bool bIgnoreTeam = false, string strAttackUnitName = "", Unit attackUnit = null)
        {
            _eFormulaType = EFormulaType.Projectile;
			_team = team;
			_hitPos = hitPos;
            // When weaponbaseData is null, the previous _eWeaponType is kept.
            if( weaponbaseData != null )
            _eWeaponType = weaponbaseData._eWeaponType;

            _ammoData = ammoData;
            _unit = unit;
            _attackUnit = attackUnit;
            // Without an attacker, the control type keeps its current value, by default
            // eNonPlayerControl. Such hits therefore still get the NPC difficulty boost.
            if(_attackUnit != null)
            _attackUnitControlType = attackUnit.controlType;

            _iTargetGroupManagerIndex = iTargetGroupManagerIndex;
            _bIgnoreTeam = bIgnoreTeam;

            _strAttackUnitName = strAttackUnitName;

            _iAddDamageValue = iAddDamageValue;
        }
     

        // 관통력과 방어력의 비율로 데미지 배율을 구한다.
        private float PierceArmorRatio(float fArmorPower, float fPiercePower)
        {
            float fRatio = 1.0f;

            // 각 수치가 유효하지 않다면 1.0 원시 데미지를 그대로 사용한다.
            if (fArmorPower <= 0.0f || fPiercePower <= 0.0f)
            {
                fRatio = 1.0f;
            }
            else
            {
                // 수치로 계산된 백분률을 만들어 낸다.
                fRatio = fPiercePower / fArmorPower;
                // Pierce at or above armor gives full damage. Example: armor 300 and pierce 200
                // give 0.666…, which is floored to 66 percent, so 0.66.
                fRatio = Mathf.Clamp(fRatio, 0.0f, 1.0f);

                // 소숫점은 버린다.
                int nPercent = Mathf.FloorToInt(fRatio * 100.0f);
                fRatio = nPercent * 0.01f;
            }

            return fRatio;
        }
        public override bool UpdateFormula(ref FormulaEvent.Result ret)
        {
            // The Result passed in is shared across events, so every field is reset before any
            // early return.
            ret.damage = 0;
            ret.hitPos = _hitPos;
            ret.cameraEffectIndex = 0;
            ret.vibrationEffectIndex = 0;
            ret.unitName = _strAttackUnitName;
            ret.attackUnit = _attackUnit;

            ret.damageRange = 0;
            ret.damageDistance = 0;
            // _ammoData is read here before any check, so Init must have been given non-null ammo
            // data.
            ret.ammoSetIndex = _ammoData._iAmmoSetIndex;
            ret.eWeaponType = _eWeaponType;

            if (_unit != null && _unit.cachedGameObject != null)
            {
                #region 동맹군이라도 피해를 입는다 처리
                if ((_unit.teamEnum != _team) || _bIgnoreTeam)
                {
                    ret.damageDistance = Vector3.Distance(_hitPos, _unit.BoundWorldCenterPos);
                    if (_unit.boundradius != 0)
                    {
                        // 데미지는 데미지 브로드 케스팅 처리를 보기 전에 계산 한다...
                        float fIntersection = 1.0f;
                        float fValue =0;


                        /// 유닛간이나 유닛과 타워의 경우에 피해 공식에 의해서 처리를 해준다.
                        if (ret.attackUnit != null)
                        {
                            fValue = ret.attackUnit._AddDamageRange.GetValue(); 
                        }
                        
                        // The attacker's range bonus is truncated to a whole number before it is
                        // added. Example: range 3.5 with bonus 0.5 adds (int)1.75 = 1, giving 4.5.
                        ret.damageRange = _ammoData._fDamageRange + (int)(_ammoData._fDamageRange * fValue);

                        // Falloff uses distance divided by (bound radius + damage range). Example:
                        // radius 1, range 4 and distance 3 give 0.6. That is above a perfect base
                        // of 0.4, so the factor is 1 - 0.6 = 0.4. At distance 6 the factor would
                        // be -0.2 and is raised to 0.1, so far hits still do some damage.
                        if (ret.damageDistance == 0.0f)
                        {
                            fIntersection = 1.0f;
                        }
                        else if (ret.damageDistance / (_unit.boundradius + ret.damageRange) <= _ammoData._fPerfectDamageBase)
                        {
                            fIntersection = 1.0f;
                        }
                        else
                        {
                            fIntersection = 1.0f - (ret.damageDistance / (_unit.boundradius + ret.damageRange));
                            if (fIntersection <= 0)
                            {
                                fIntersection = 0.1f;
                            }

                        }

                        float fPiercePowerRatio = PierceArmorRatio(_unit.TotalArmorPower, _ammoData._fPiercePower);

                        // 방치형북에 대한 유닛 공격력을 곱해 줍니다.
                        float fpairingAtkPower = 1.0f;
                        int nUnitType = (int)_unit.UnitType;
                        // Looked up on first use and cached on this instance. If no row is found,
                        // the multiplier stays 1 and the lookup is tried again on the next call.
                        if (_targetManagerData == null)   _targetManagerData = Singleton<TableManager>.instance.targetManagerGroupTable.Find(_iTargetGroupManagerIndex, nUnitType, _unit.UnitIndex);
                        if (_targetManagerData != null) fpairingAtkPower = _targetManagerData._fDamageAddValue;

                        float fValue1 = 0;
                        if (ret.attackUnit != null)
                        {
                            // _iAddDamageValue only counts when there is an attacker, and the sum
                            // is treated as a percentage below.
                            fValue1 = ret.attackUnit._AddDamageValue.GetValue() + _iAddDamageValue;
                        }

                        // Example: base 100 with attacker bonus 10 and _iAddDamageValue 5 gives
                        // 100 + (int)15 = 115.
                        int nAddDmgValue = _ammoData._iDamageValue + (int)(_ammoData._iDamageValue * fValue1 * 0.01);

                        // NPC인 경우에는 난이도에 맞게 NPC 데미지를 올려 준다.
                        if (_attackUnitControlType == EUnitControlType.eNonPlayerControl &&
                            Singleton<CampaignManager>.instance != null &&
                            Singleton<CampaignManager>.instance._difficultyData != null)
                        {
                            // Example: 115 with a fortify ratio of 0.2 adds floor(23) = 23, giving
                            // 138.
                            int nFortifyAdd = Mathf.FloorToInt(nAddDmgValue * Singleton<CampaignManager>.instance._difficultyData._fAtkPowerFortifyRatio);
                            nAddDmgValue += nFortifyAdd;
                        }

                        // Continuing the examples, 138 × 0.4 × 0.66 × 1 ≈ 36.4. The value stays
                        // fractional here and is summed with other hits in FormulaManager.
                        ret.damage = nAddDmgValue * fIntersection * fPiercePowerRatio * fpairingAtkPower;
                        ret.hitPos = _hitPos;

                        ret.cameraEffectIndex = _ammoData._iPlayerHitCameraEffectIndex;
                        ret.vibrationEffectIndex = _ammoData._VR_HitPlayerUnitVibrateIndex;
                        
                        /// 패시브 관련 처리를 해줍니다.
                        if (_unit != null)
                        {
                            // Passives fire while the damage is being computed, before
                            // FormulaManager applies it, and also when the entry is later skipped
                            // for a dead unit.
                            _unit._SkillManager.ConditionExecute(PassiveSkillCondition.EPassiveType.DamagedState, (int)_eWeaponType);
                        }

                        if (_attackUnit != null)
                        {
                            _attackUnit._SkillManager.ConditionExecute(PassiveSkillCondition.EPassiveType.AttackedState, (int)_eWeaponType);
                        }
                        
                    }
                    else
                    {
                        // A zero bound radius produces no damage entry, and the passives above are
                        // not triggered.
                        return false; 
                    }
                }
                else
                {
                    return false; 
                }
                #endregion
            }
            else
            {
                // A missing unit or GameObject also returns false, leaving the Result in its reset
                // state.
                return false; 
            }

            return true;
        }

    }
}
