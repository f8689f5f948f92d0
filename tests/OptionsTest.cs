using System.IO;
using System.Reflection;
using TELRATO.Contents.UI;
using TELRATO.Input;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TELRATO.Tests
{
    public class OptionsTest : GameTest
    {
        static T Inspector<T>(object ui, string field)
        {
            object panel = ui.GetType().BaseType.GetField("_panel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui);
            object inspector = panel.GetType().GetField("_inspactor", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(panel)
                ?? panel.GetType().GetField("_inspector", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
            return (T)inspector.GetType().GetField(field).GetValue(inspector);
        }

        static void Frames(int n) { for (int i = 0; i < n; i++) PlayerLoop.RunFrame(); }

        [Fact]
        public void Probe()
        {
            Framework.instance.Initialize();
            Frames(300);
            var c = ContentsManager.instance;
            c._optionUI.Show();
            Inspector<Toggle[]>(c._optionUI, "_bgm")[2].isOn = true;
            Inspector<Toggle[]>(c._optionUI, "_sound")[5].isOn = true;
            System.Console.WriteLine("FILE " + File.ReadAllText(Path.Combine(DataPath, "GameOptionSaveData.json")));
            Inspector<Button>(c._optionUI, "_simulationBtn").onClick.Invoke();
            Inspector<Button>(c._controlPopupUI, "_SelectBtn").onClick.Invoke();
            System.Console.WriteLine("DEVICE " + InputManager.instance.GetCurrentType());
            Inspector<Button>(c._optionUI, "_controlBtn").onClick.Invoke();
            c._optionControlUI.OnBack();
            Inspector<Button>(c._optionUI, "_languageBtn").onClick.Invoke();
            Inspector<ToggleCustom>(c._optionLanguageUI, "_koreaBtn").isOn = true;
            System.Console.WriteLine("MSG " + Inspector<Text>(c._messageBoxUI, "_descText").text);
            Inspector<Button>(c._messageBoxUI, "_yes").onClick.Invoke();
            Frames(300);
            System.Console.WriteLine("LINES:\n" + string.Join("\n", Debug.lines));
            System.Console.WriteLine("FILE " + File.ReadAllText(Path.Combine(DataPath, "GameOptionSaveData.json")));
        }
    }
}
