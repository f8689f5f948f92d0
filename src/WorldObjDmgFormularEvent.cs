/*
 * Computes projectile damage against a WorldObject for FormulaManager, following the same steps as
 * the unit event. Init stores the hit data. UpdateFormula resets the shared Result, checks the
 * target and team, and then scales the ammo damage by attacker bonuses, NPC difficulty and
 * distance falloff. Unlike the unit version, no armor or table multiplier is applied, and only the
 * attacker's passive condition fires. It returns true only for an existing object that is on
 * another team or ignores team and has a non-zero bound radius.
 */
using TELRATO;
using UnityEngine;

namespace TELRATO
{
public class WorldObjDmgFormularEvent : FormulaEvent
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

    public WorldObject _worldObj;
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
    public int _iTargetGroupManagerIndex;

    #endregion
    public override WorldObject GetTargetWorldObj()
    {
        return _worldObj; 
    }
    public void Init(ETeam team, Vector3 hitPos, WeaponBaseData weaponbaseData, AmmoData ammoData, WorldObject worldObj,  int iTargetGroupManagerIndex, int iAddDamageValue, bool bIgnoreTeam = false, string strAttackUnitName = "", Unit attackUnit = null)
    {
        _eFormulaType = EFormulaType.Projectile;
        _team = team;
        _hitPos = hitPos;
        // A null weaponbaseData keeps the previous _eWeaponType.
        if( weaponbaseData != null)
        _eWeaponType = weaponbaseData._eWeaponType;

        _ammoData = ammoData;
        _worldObj = worldObj;
        _attackUnit = attackUnit;
        // With no attacker, the control type keeps its default of eNonPlayerControl, so the NPC
        // difficulty boost applies.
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
            fRatio = Mathf.Clamp(fRatio, 0.0f, 1.0f);

            // 소숫점은 버린다.
            int nPercent = Mathf.FloorToInt(fRatio * 100.0f);
            fRatio = nPercent * 0.01f;
        }

        return fRatio;
    }
    public override bool UpdateFormula(ref Result ret)
    {
        // Every field is reset first because FormulaManager passes the same Result to each event
        // in turn.
        ret.damage = 0;
        ret.hitPos = _hitPos;
        ret.cameraEffectIndex = 0;
        ret.vibrationEffectIndex = 0;
        ret.unitName = _strAttackUnitName;
        ret.attackUnit = _attackUnit;

        ret.damageRange = 0;
        ret.damageDistance = 0;
        // Requires non-null _ammoData, since it is read before the target checks.
        ret.ammoSetIndex = _ammoData._iAmmoSetIndex;
        ret.eWeaponType = _eWeaponType;

        if (_worldObj != null && _worldObj.gameObject != null)
        {
            #region 동맹군이라도 피해를 입는다 처리
            if ((_worldObj.teamEnum != _team) || _bIgnoreTeam)
            {
                ret.damageDistance = Vector3.Distance(_hitPos, _worldObj.BoundWorldCenterPos);
                if (_worldObj.boundradius != 0)
                {
                    // 데미지는 데미지 브로드 케스팅 처리를 보기 전에 계산 한다...
                    float fIntersection = 1.0f;
                    float fValue = 0;


                    /// 유닛간이나 유닛과 타워의 경우에 피해 공식에 의해서 처리를 해준다.
                    if (ret.attackUnit != null)
                    {
                        fValue = ret.attackUnit._AddDamageRange.GetValue();
                    }

                    // Example: range 2 with an attacker range bonus of 0.8 adds (int)1.6 = 1, so
                    // damageRange is 3.
                    ret.damageRange = _ammoData._fDamageRange + (int)(_ammoData._fDamageRange * fValue);

                    // Example: bound radius 2, range 3 and distance 4 give 0.8. With a perfect
                    // base of 0.5 the factor is 1 - 0.8 = 0.2. Distance 6 would give -0.2, which
                    // falls back to 0.1.
                    if (ret.damageDistance == 0.0f)
                    {
                        fIntersection = 1.0f;
                    }
                    else if (ret.damageDistance / (_worldObj.boundradius + ret.damageRange) <= _ammoData._fPerfectDamageBase)
                    {
                        fIntersection = 1.0f;
                    }
                    else
                    {
                        fIntersection = 1.0f - (ret.damageDistance / (_worldObj.boundradius + ret.damageRange));
                        if (fIntersection <= 0)
                        {
                            fIntersection = 0.1f;
                        }

                    }
                    float fValue1 = 0;
                    if (ret.attackUnit != null)
                    {
                        // The extra value only counts when an attacker exists.
                        fValue1 = ret.attackUnit._AddDamageValue.GetValue() + _iAddDamageValue;
                    }

                    // Here fValue1 is scaled by 0.01 as the unit version is. Example: base
                    // 100, bonus 25 gives 100 + 25 = 125.
                    int nAddDmgValue = _ammoData._iDamageValue + (int)(_ammoData._iDamageValue * fValue1 * 0.01f);

                    // NPC인 경우에는 난이도에 맞게 NPC 데미지를 올려 준다.
                    if (_attackUnitControlType == EUnitControlType.eNonPlayerControl &&
                        Singleton<CampaignManager>.instance != null &&
                        Singleton<CampaignManager>.instance._difficultyData != null)
                    {
                        // Example: 125 with a fortify ratio of 0.1 adds floor(12.5) = 12, giving
                        // 137.
                        int nFortifyAdd = Mathf.FloorToInt(nAddDmgValue * Singleton<CampaignManager>.instance._difficultyData._fAtkPowerFortifyRatio);
                        nAddDmgValue += nFortifyAdd;
                    }

                    // Only the falloff scales the result here. Example: 137 × 0.2 = 27.4.
                    ret.damage = nAddDmgValue * fIntersection;
                    ret.hitPos = _hitPos;

                    ret.cameraEffectIndex = _ammoData._iPlayerHitCameraEffectIndex;
                    ret.vibrationEffectIndex = _ammoData._VR_HitPlayerUnitVibrateIndex;

                    /// 패시브 관련 처리를 해줍니다.
                    if (_attackUnit != null)
                    {
                        // Only the attacker's AttackedState passive fires; this path gives the
                        // world object no passive hook.
                        _attackUnit._SkillManager.ConditionExecute(PassiveSkillCondition.EPassiveType.AttackedState, (int)_eWeaponType);
                    }

                }
                else
                {
                    // A zero bound radius produces no damage entry and no passive.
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
            return false;
        }

        return true;
    }
}
}
