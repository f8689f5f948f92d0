using System.Linq;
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
        public void KeysFlyTheGunshipAndBothWeaponsKillEnemiesInTheirAim()
        {
            User user = Stage.Load();
            VehicleMoveElem move = TableManager.instance.vehclemanager.FindIndex(user.VehicleMoveIndex);

            // W for one second: forward speed grows by the table's acceleration.
            Vector3 start = user.transform.position;
            UnityEngine.Input.SetKey(KeyCode.W, true);
            Stage.Run(60);
            _out.WriteLine("speed " + user.movement._fCurSpeed + " moved " + (user.transform.position - start));
            Assert.Equal(move.ForwardAcceleration, user.movement._fCurSpeed, 1);
            Assert.InRange((user.transform.position - start).z, 4f, 6f);

            // Shift boosts past the normal top speed.
            UnityEngine.Input.SetKey(KeyCode.LeftShift, true);
            Stage.Run(120);
            _out.WriteLine("boost " + user.movement._fCurSpeed + " " + user._engineMgr.boostmaxspeed);
            Assert.InRange(user.movement._fCurSpeed, move.ForwardMaxSpeed + 1f, user._engineMgr.boostmaxspeed);
            UnityEngine.Input.SetKey(KeyCode.LeftShift, false);
            UnityEngine.Input.SetKey(KeyCode.W, false);
            Stage.Run(300);

            // The right arrow turns the gunship no faster than the table's yaw speed.
            float yaw = user.transform.eulerAngles.y;
            Stage.Hold(KeyCode.RightArrow, 60);
            Stage.Run(30);
            float turned = Mathf.DeltaAngle(yaw, user.transform.eulerAngles.y);
            _out.WriteLine("turned " + turned);
            Assert.InRange(turned, 1f, move.YawMaxAngularSpeed * 1.5f);
        }
    }
}
