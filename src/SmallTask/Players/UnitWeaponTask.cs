/*
 * Base for timed weapon effects. Start picks the target weapons: every weapon when the type is
 * EWeaponType.Max, otherwise the one GetWeaponTypeToWeapon returns. It calls ApplyPerWeapon on
 * each and records the weapon with the amount returned. Update counts the time down by frame
 * delta. On completion, CompleteWeaponTask hands each recorded amount back to UnApplyPerWeapon, so
 * the undo removes what was applied rather than recomputing it.
 */
using System.Collections.Generic;

namespace TELRATO.SmallTask.Players
{
    public class UnitWeaponTask : Task
    {
        protected Unit _unit;
        protected EWeaponType _typeTarget;
        protected float _value;
        protected float _time;
        /// <summary>
        /// Holds one entry per affected weapon, in the order the effect was applied.
        /// </summary>
        protected List<ValueData> _listValueData = new List<ValueData>();

        public UnitWeaponTask(Unit unit, EWeaponType typeTarget, float value, float time)
        {
            _unit = unit;
            _typeTarget = typeTarget;
            _value = value;
            _time = time;
            _completeAction = CompleteWeaponTask;
        }

        public override void Start()
        {
            WeaponManager weaponManager = _unit.GetComponent<WeaponManager>();
            if (weaponManager == null)
            {
                // Returning here leaves the state at Start, so ManualUpdate does nothing with this
                // task.
                return;
            }

            switch (_typeTarget)
            {
                // Max stands for all weapons here, not for a single weapon type.
                case EWeaponType.Max:
                    for (int i = 0; i < weaponManager._listWeapon.Count; ++i)
                    {
                        _listValueData.Add(new ValueData(weaponManager._listWeapon[i], ApplyPerWeapon(weaponManager._listWeapon[i])));
                    }
                    break;
                default:
                    Weapon weapon = weaponManager.GetWeaponTypeToWeapon(_typeTarget);
                    // With no weapon of that type nothing is recorded and the undo has nothing to
                    // do.
                    if (weapon != null)
                    {
                        _listValueData.Add(new ValueData(weapon, ApplyPerWeapon(weapon)));
                    }
                    break;
            }
            _state = EState.Update;
        }

        protected virtual int ApplyPerWeapon(Weapon weapon) { return 0; }

        /// <summary>
        /// Task Update
        /// </summary>
        protected override void Update()
        {
            // A time of zero or less is never counted down.
            if (_time > 0)
            {
                _time -= UnityEngine.Time.deltaTime;
                if (_time <= 0)
                {
                    _state = EState.Complete;
                }
            }
        }

        protected void CompleteWeaponTask()
        {
            for (int i = 0, n = _listValueData.Count; i < n; ++i)
            {
                // Entries with a null weapon are skipped.
                if (_listValueData[i]._weapon != null)
                {
                    UnApplyPerWeapon(_listValueData[i]._weapon, _listValueData[i]._addValue);
                }
            }
        }

        protected virtual void UnApplyPerWeapon(Weapon weapon, int addedValue) { }

        /// <summary>
        /// Pairs a weapon with the amount added to it, so the undo can pass back the same number.
        /// </summary>
        protected class ValueData
        {
            public Weapon _weapon;
            public int _addValue;

            public ValueData(Weapon weapon, int addValue)
            {
                _weapon = weapon;
                _addValue = addValue;
            }
        }

    }
}
