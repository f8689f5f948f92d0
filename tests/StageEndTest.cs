using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace TELRATO.Tests
{
    // J11
    public class StageEndTest : GameTest
    {
        readonly ITestOutputHelper _out;
        public StageEndTest(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void Probe()
        {
            Campaign.Start();
            ContentsManager c = TSingleton<ContentsManager>.instance;
            int n = Debug.lines.Count;
            try
            {
                Campaign.StartStage(1, false);
                Campaign.Run(600);
                _out.WriteLine("shutter " + c._shutterUI.IsVisible() + " pause " + GameEnviroment.instance.isPauseGame);
                _out.WriteLine("panels " + string.Join(",", Campaign.Field<System.Collections.IList>(UIManager.instance, "_panels").Cast<Component>().Select(p => p.name + ":" + p.gameObject.activeSelf)) + " type " + TELRATO.Input.InputManager.instance.GetCurrentType());
                UnityEngine.Input.PressKey("Backspace");
                Campaign.Run(30);
                _out.WriteLine("shutter " + c._shutterUI.IsVisible() + " directing " + c._startDirectingUI.IsVisible() + " pause " + GameEnviroment.instance.isPauseGame);
                Object.FindObjectOfType<Panel_StartDirecting>().GetComponentInChildren<AnimationEventer>().SetEndEvent();
                _out.WriteLine("pause " + GameEnviroment.instance.isPauseGame);
                c._missionUI.Show();
                _out.WriteLine("scene " + SceneManager.GetActiveScene().name + " player " + GameManager.Player + " state " + MissionManager.instance._eMissionComplateType);
                var enemies = Enumerable.Range(0, 3).Select(i => Campaign.Enemy(91001001, new Vector3(i * 50, 0, 300))).ToList();
                Campaign.Run(10);
                foreach (var e in enemies) e.Damage(new UnitDamage { _fDamage = 10000f, _attackUnit = GameManager.Player });
                Campaign.Run(10);
                var lm = Campaign.Field<System.Collections.IList>(MissionManager.instance, "_listMission");
                _out.WriteLine("missions " + lm.Count + " " + string.Join(",", lm.Cast<Mission>().SelectMany(m => m._listSubMission).Select(sm => sm._eMissionComplateType)));
                _out.WriteLine("kills " + MissionManager.instance.GetUnitTagDeathCount("Enemy") + " state " + MissionManager.instance._eMissionComplateType);
                _out.WriteLine("before lvl " + UserData.instance.User.Level + " exp " + UserData.instance.User.Exp + " $" + InventoryManager.instance.GetDollar());
                new StageSuccess().ExecuteAction(GameManager.instance, null);
                Campaign.Run(10);
                _out.WriteLine("after lvl " + UserData.instance.User.Level + " exp " + UserData.instance.User.Exp + " $" + InventoryManager.instance.GetDollar() + " result " + c._inGameResultUI.IsVisible() + " clear " + UserData.instance.Stage.IsClearStage(1, 1, 0));
                for (int i = 0; i < 4; i++) { UnityEngine.Input.PressKey("Return"); Campaign.Run(200); _out.WriteLine("state " + Campaign.Field<object>(c._inGameResultUI, "_fsm")); }
            }
            finally
            {
                foreach (var l in Debug.lines.Skip(n)) _out.WriteLine(l);
            }
        }
    }
}
