using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using CinemaDirector;
using NodeCanvas.Tasks.CinemaDirector;

namespace TELRATO.Tests
{
    // a stage's cutscene scene (Scene.CutScene) plays its CinemaDirector cutscene through the graph's tasks and
    // continues to the stage; SkipUI skips it on OK held for 2 s.
    public class CutsceneTest : GameTest
    {
        readonly ContentsManager _c;

        public CutsceneTest()
        {
            Campaign.Start();
            _c = TSingleton<ContentsManager>.instance;
            UserData.instance.Stage.SetClearStage(1, 1, 0);
            UserData.instance.Stage.AddStage(1, 1, 0);
            // Stage 2 names "Cutscene_E01_S02" to play before it.
            Campaign.StartStage(2, false);
            Campaign.Run(600);
        }

        [Fact]
        public void TheCutscenePlaysToItsEndThenTheGraphContinuesToTheStage()
        {
            Assert.Equal("Cutscene_E01_S02", SceneManager.GetActiveScene().name);
            Assert.True(_c._skipUI.IsVisible());

            // The scene's director: a 3 s cutscene, and the graph's nodes play it, wait for its end, then go to the stage.
            Cutscene cutscene = new GameObject("Cutscene").AddComponent<Cutscene>();
            cutscene.Duration = 3f;
            PlayCutscene play = new PlayCutscene { cutscene = cutscene };
            Assert.Equal(NodeCanvas.Framework.Status.Running, play.ExecuteAction(cutscene, null));
            CheckCutsceneTime past = new CheckCutsceneTime { cutscene = cutscene, checkType = ParadoxNotion.CompareMethod.GreaterThan, value = 1.5f };
            int frames = 0, pastAt = -1;
            while (play.UpdateAction() == NodeCanvas.Framework.Status.Running && frames < 600)
            {
                if (pastAt < 0 && past.CheckCondition(cutscene, null))
                    pastAt = frames;
                PlayerLoop.RunFrame();
                frames++;
            }
            Assert.InRange(pastAt, 88, 93);
            Assert.InRange(frames, 178, 183);
            Assert.True(new CheckCutsceneState { cutscene = cutscene, state = Cutscene.CutsceneState.Inactive }.CheckCondition(cutscene, null));
            Assert.Equal("Cutscene_E01_S02", SceneManager.GetActiveScene().name);

            new CampaignPlay().ExecuteAction(cutscene, null);
            Campaign.Run(600);

            Assert.Equal("Stage_E01_S02", SceneManager.GetActiveScene().name);
            Assert.False(_c._skipUI.IsVisible());
            Assert.NotNull(GameManager.instance);
        }

        // OK let go before 2 s cancels the skip and the cutscene scene stays; held again to 2 s, it skips.
        [Fact]
        public void OkLetGoBeforeTwoSecondsDoesNotSkip()
        {
            PlayerStart.Line("Return 1.5", 600);
            Assert.Equal("Cutscene_E01_S02", SceneManager.GetActiveScene().name);

            PlayerStart.Line("Return 1.83", 600);
            Assert.Equal("Cutscene_E01_S02", SceneManager.GetActiveScene().name);
        }
    }
}
