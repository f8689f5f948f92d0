using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // keys fly the gunship; its weapons' projectiles hit enemies through the damage formula.
    public class FlightWeaponsTest : GameTest
    {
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
            Assert.True(tank.death);
            Assert.Equal(kills + 1, GameManager.instance._iKillCount);

            // 2 selects the rockets; Space fires them on to the helicopter behind.
            UnityEngine.Input.PressKey(KeyCode.Alpha2);
            Stage.Run(2);
            UnityEngine.Input.SetKey(KeyCode.Space, true);
            for (int i = 0; i < 600 && !heli.death; i++) Stage.Run(1);
            UnityEngine.Input.SetKey(KeyCode.Space, false);
            Assert.True(heli.death);
            Assert.Equal(kills + 2, GameManager.instance._iKillCount);

            // Nothing fired at the one off the aim reached it.
            Assert.Equal(asideHp, aside.hp);

            VehicleMoveElem move = TableManager.instance.vehclemanager.FindIndex(user.VehicleMoveIndex);

            // W for one second: forward speed grows by the table's acceleration.
            Vector3 start = user.transform.position;
            UnityEngine.Input.SetKey(KeyCode.W, true);
            Stage.Run(60);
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

        // The formula: full damage within the perfect-damage share of bound radius plus damage range,
        // linear falloff past it, a tenth beyond; pierce over armour in whole percent; no damage to a team-mate.
        [Fact]
        public void DamageFormulaAppliesFalloffArmourAndTeam()
        {
            User user = Stage.Load();
            NonPlayerUnit tank = Stage.Enemy(91001001, 80f);
            AmmoData ammo = new AmmoData { _iDamageValue = 100, _fDamageRange = 4f, _fPerfectDamageBase = 0.5f };
            float reach = tank.boundradius + ammo._fDamageRange;
            Vector3 centre = tank.BoundWorldCenterPos;

            Assert.Equal(100f, Formula(user, tank, ammo, centre, ETeam.Team1), 3);
            Assert.Equal(100f, Formula(user, tank, ammo, centre + Vector3.up * reach * 0.5f, ETeam.Team1), 3);
            Assert.Equal(100f * (1f - 0.8f), Formula(user, tank, ammo, centre + Vector3.up * reach * 0.8f, ETeam.Team1), 3);
            Assert.Equal(10f, Formula(user, tank, ammo, centre + Vector3.up * reach * 2f, ETeam.Team1), 3);

            ammo._fPiercePower = tank.TotalArmorPower / 3f;
            Assert.Equal(33f, Formula(user, tank, ammo, centre, ETeam.Team1), 3);

            var ret = new FormulaEvent.Result();
            var damage = new UnitDamageFormulaEvent();
            damage.Init(tank.teamEnum, centre, null, ammo, tank, 0, 0, false, "", user);
            Assert.False(damage.UpdateFormula(ref ret));
        }

        static float Formula(User attacker, Unit target, AmmoData ammo, Vector3 hit, ETeam team)
        {
            var ret = new FormulaEvent.Result();
            var damage = new UnitDamageFormulaEvent();
            damage.Init(team, hit, null, ammo, target, 0, 0, false, "", attacker);
            Assert.True(damage.UpdateFormula(ref ret));
            return ret.damage;
        }

        // A shield takes a hit first, cut by the hit's distance over 100 plus its damage range; only
        // what it cannot hold reaches HP.
        [Fact]
        public void ShieldTakesDamageBeforeHp()
        {
            Stage.Load();
            NonPlayerUnit heli = Stage.Enemy(91002001, 80f);
            float shield = heli._UnitShield._CurValue;
            int hp = heli.hp;
            Assert.True(shield > 0f);

            heli.Damage(new UnitDamage { _fDamage = shield - 50f });
            Assert.Equal(50f, heli._UnitShield._CurValue, 3);
            Assert.Equal(hp, heli.hp);

            heli.Damage(new UnitDamage { _fDamage = 200f, DamageDistance = 50f });
            Assert.Equal(0f, heli._UnitShield._CurValue, 3);
            Assert.Equal(hp - 50, heli.hp);

            heli.Damage(new UnitDamage { _fDamage = 30f });
            Assert.Equal(hp - 80, heli.hp);
        }

        // Rockets fire their table's rounds per trigger until empty, then reload one round per reload
        // speed once the reload cool time has passed, up to the full count.
        [Fact]
        public void RocketsRunOutAndReloadAsTheirTableSays()
        {
            User user = Stage.Load();
            Weapon rockets = user._weaponManager._listWeapon[1];
            WeaponBaseData data = rockets.weaponbasedata;
            UnityEngine.Input.PressKey(KeyCode.Alpha2);
            Stage.Run(2);

            UnityEngine.Input.SetKey(KeyCode.Space, true);
            for (int i = 0; i < 1200 && rockets.curammocount > 0; i++) Stage.Run(1);
            UnityEngine.Input.SetKey(KeyCode.Space, false);
            Assert.Equal(0, rockets.curammocount);

            int cool = Mathf.RoundToInt(data._fReloadCoolTime * 60f), round = Mathf.RoundToInt(rockets.ReloadSpeedTime * 60f);
            Stage.Run(cool - 5);
            Assert.Equal(0, rockets.curammocount);
            Stage.Run(round + 10);
            Assert.Equal(1, rockets.curammocount);
            Stage.Run(round * (data._iAmmoTotalCount + 2));
            Assert.Equal(data._iAmmoTotalCount, rockets.curammocount);
        }
    }
}
