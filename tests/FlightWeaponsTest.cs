using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace TELRATO.Tests
{
    // J12: keys fly the gunship; its weapons' projectiles hit enemies through the damage formula.
    public class FlightWeaponsTest : GameTest
    {
        readonly ITestOutputHelper _out;
        public FlightWeaponsTest(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void KeysFireBothWeaponsAtEnemiesInTheAimAndFlyTheGunship()
        {
            User user = Stage.Load();
            Weapon gun = user._weaponManager._listWeapon[0], rockets = user._weaponManager._listWeapon[1];
            Assert.Equal(EWeaponType.Bullet, gun.weaponbasedata._eWeaponType);
            Assert.Equal(EWeaponType.Rocket, rockets.weaponbasedata._eWeaponType);

            // A tank near in the aim, a helicopter far behind it, one off to the side.
            NonPlayerUnit tank = Stage.Enemy(91001001, 80f);
            NonPlayerUnit heli = Stage.Enemy(91002001, 250f);
            NonPlayerUnit aside = Stage.Enemy(91002001, 80f);
            aside.transform.position += user.transform.right * 60f;
            int heliHp = heli.hp, asideHp = aside.hp;
            int kills = GameManager.instance._iKillCount;

            // Space fires the selected weapon, the gun: bullets take their damage off the near tank until it dies.
            UnityEngine.Input.SetKey(KeyCode.Space, true);
            for (int i = 0; i < 600 && !tank.death; i++) Stage.Run(1);
            UnityEngine.Input.SetKey(KeyCode.Space, false);
            Stage.Run(1);
            _out.WriteLine("after gun: tank " + tank.hp + " heli " + heli.hp + " aside " + aside.hp + " kills " + GameManager.instance._iKillCount + " was " + kills + " shots " + (gun.ammoTotalCount - gun.curammocount));
            Assert.True(tank.death);
            Assert.Equal(kills + 1, GameManager.instance._iKillCount);

            // 2 selects the rockets; Space fires them on to the helicopter behind.
            UnityEngine.Input.PressKey(KeyCode.Alpha2);
            Stage.Run(2);
            UnityEngine.Input.SetKey(KeyCode.Space, true);
            for (int i = 0; i < 600 && !heli.death; i++) Stage.Run(1);
            UnityEngine.Input.SetKey(KeyCode.Space, false);
            _out.WriteLine("heli " + heliHp + " -> " + heli.hp + " rockets " + (rockets.ammoTotalCount - rockets.curammocount) + " kills " + GameManager.instance._iKillCount);
            Assert.True(heli.death);
            Assert.Equal(kills + 2, GameManager.instance._iKillCount);

            // Nothing fired at the one off the aim reached it.
            Assert.Equal(asideHp, aside.hp);

            VehicleMoveElem move = TableManager.instance.vehclemanager.FindIndex(user.VehicleMoveIndex);

            // W for one second: forward speed grows by the table's acceleration.
            Vector3 start = user.transform.position;
            UnityEngine.Input.SetKey(KeyCode.W, true);
            Stage.Run(60);
            _out.WriteLine("speed " + user.movement._fCurSpeed + " moved " + (user.transform.position - start));
            Assert.Equal(move.ForwardAcceleration, user.movement._fCurSpeed, 1);
            Assert.InRange((user.transform.position - start).magnitude, 4f, 6f);

            // Shift boosts past the normal top speed, up to the engine's.
            UnityEngine.Input.SetKey(KeyCode.LeftShift, true);
            Stage.Run(120);
            Assert.InRange(user.movement._fCurSpeed, move.ForwardMaxSpeed + 1f, user._engineMgr.boostmaxspeed);
            UnityEngine.Input.SetKey(KeyCode.LeftShift, false);
            UnityEngine.Input.SetKey(KeyCode.W, false);
            Stage.Run(300);

            // The right arrow turns the gunship's view and heading at 45 degrees a second.
            float yaw = user.transform.eulerAngles.y;
            Stage.Hold(KeyCode.RightArrow, 60);
            Stage.Run(30);
            Assert.Equal(45f, Mathf.DeltaAngle(yaw, user.transform.eulerAngles.y), 0);
        }
    }
}
