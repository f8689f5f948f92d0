using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // the screens and events of the game reach Google Analytics through AnalysisController.
    public class AnalyticsTest : GameTest
    {
        readonly GoogleAnalyticsV4 _analytics;

        public AnalyticsTest()
        {
            TableManager.instance.LoadIntrodata();
            TableManager.instance.Load();
            _analytics = AnalysisController.instance.GetComponentInChildren<GoogleAnalyticsV4>(true);
        }

        public override void Dispose()
        {
            // The scene switches started here never reach their last step, which gives input back.
            TELRATO.Input.InputManager.instance.IsUpdate = true;
            base.Dispose();
        }

        [Fact]
        public void ScreensAndEventsOfAStartUpAndAStageReachAnalytics()
        {
            // The intro's switch to the lobby, the stage start's switch, then what the stage scene's Enter logs.
            IXRENIXSceneManager.instance.ChangeScene(Scene.EType.Lobby, true);
            IXRENIXSceneManager.instance.ChangeScene(Scene.EType.CampaignPlay, true, null);
            CampaignManager.instance.LogScreen();
            CampaignManager.LogEvent("played");

            Assert.Equal(new[] { "LobbyLoading", "StageLoading", "Campaign/Episode_1/Stage_1" },
                _analytics.Hits.OfType<AppViewHitBuilder>().Select(h => h.ScreenName));
            EventHitBuilder played = Assert.Single(_analytics.Hits.OfType<EventHitBuilder>());
            Assert.Equal(new object[] { "campaign", "played", "Difficulty00Episode01Stage01", 1L },
                new object[] { played.EventCategory, played.EventAction, played.EventLabel, played.EventValue });
        }

        [Fact]
        public void OnlyLoadingSwitchesLogAScreenAndEventsNeedACampaign()
        {
            CampaignManager.LogEvent("played");
            IXRENIXSceneManager.instance.ChangeScene(Scene.EType.Intro, true);
            Assert.Empty(_analytics.Hits);

            IXRENIXSceneManager.instance.ChangeScene(Scene.EType.Cutscene, true);
            Assert.Equal("CutsceneLoading", Assert.IsType<AppViewHitBuilder>(Assert.Single(_analytics.Hits)).ScreenName);
        }
    }
}
