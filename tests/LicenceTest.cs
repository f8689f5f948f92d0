using System;
using System.Reflection;
using TELRATO.Scene;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // Intro's licence step asks GoogleLVL, whose licence server refuses.
    public class LicenceTest : GameTest
    {
        [Fact]
        public void TheLicenceServerRefusesAndIntroShowsTheFailureAndQuits()
        {
            TableManager.instance.LoadIntrodata();
            TableManager.instance.Load();
            // As Framework's second start-up step.
            GoogleLVL.instance.Initialize();
            Intro intro = new GameObject("vr_sceneinit").AddComponent<Intro>();
            // The step before shows the intro screen. Nothing in Intro enters the licence step
            // (the permission step goes on to IntroCompleteWait), so its FSM is put there here.
            ContentsManager contents = TSingleton<ContentsManager>.instance;
            contents._introSceneUI.Show();
            Field(intro, "_introSceneUI").SetValue(intro, contents._introSceneUI);
            object fsm = Field(intro, "_fsm").GetValue(intro);
            Type state = fsm.GetType().GetGenericArguments()[0];
            fsm.GetType().GetMethod("ChangeState").Invoke(fsm, new[] { Enum.Parse(state, "GoogleLVL") });

            Assert.True((bool)Field(intro, "_reciveLicense").GetValue(intro));
            Assert.Equal(EGoogleLicense.NOT_LICENSED, Field(intro, "_reciveResult").GetValue(intro));

            intro.IntroProcess();
            // Only LICENSED goes on; the refusal shows the licence failure, whose OK quits.
            Assert.Equal("GoogleLVL", fsm.GetType().GetMethod("GetCurrKey").Invoke(fsm, null).ToString());
            Assert.True(contents._messageBoxUI.IsVisible());
            Assert.Equal(TableManager.instance.language.GetLanguage(11013), Screens.Inspector<UnityEngine.UI.Text>(contents._messageBoxUI, "_descText").text);
            Screens.Inspector<UnityEngine.UI.Button>(contents._messageBoxUI, "_ok").onClick.Invoke();
            Assert.True(Application.quitRequested);
        }

        static FieldInfo Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
    }
}
