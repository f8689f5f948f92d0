/*
 * Adds a flat damage bonus to every weapon of a User for the task's time, and takes the same
 * amount back from every weapon when the time ends.
 */
namespace TELRATO.SmallTask.Players
{
    /// <summary>
    /// 플레이어 모든 무기 데미지 증가 처리
    /// </summary>
    public class PlayerAllWeaponDamageTask : DefaultTask
    {
        protected int _iDamage;

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="value">데미지</param>
        /// <param name="time">유효 시간</param>
        public PlayerAllWeaponDamageTask(Unit unit, int value, float time)
            : base(unit, value, time)
        {
            // value arrives as an int, is stored as a float by the base and is cast back here, so
            // whole numbers pass through unchanged.
            _iDamage = (int)_value;
        }

        /// <summary>
        /// Task 시작
        /// </summary>
        public override void Start()
        {
            User user = _unit as User;
            if (user != null)
            {
                System.Collections.Generic.List<Weapon> listWeapon = user._weaponManager._listWeapon;
                for (int i = 0; i < listWeapon.Count; ++i)
                {
                    // A bonus of 15 on two weapons raises each weapon's AddDamageValue by 15.
                    listWeapon[i].AddDamageValue += _iDamage;
                }
            }

            _state = EState.Update;

            // Base Start does nothing, so this call leaves the state at Update.
            base.Start();
        }

        /// <summary>
        /// 효과 취소(시간만료)
        /// </summary>
        protected override void UnApply()
        {
            User user = _unit as User;
            if (user != null)
            {
                System.Collections.Generic.List<Weapon> listWeapon = user._weaponManager._listWeapon;
                for (int i = 0; i < listWeapon.Count; ++i)
                {
                    // The removal walks the weapon list as it is at expiry and is not clamped at
                    // zero.
                    listWeapon[i].AddDamageValue -= _iDamage;
                }
            }
        }
    }
}
