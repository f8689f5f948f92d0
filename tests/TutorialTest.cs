/*
 * Tests of the lobby's Help pages and of single tutorial steps (take-off, gun fire, head turn)
 * driven outside their graph. The lobby test feeds key lines through PlayerStart and reads which
 * page GameObjects are active through Screens lookups. The stage tests go through TutorialStage,
 * which reloads the stage and gives the gunship a rotor. Each then calls a task's ExecuteAction
 * once and drives it with Step, which runs a frame and one UpdateAction per iteration until the
 * status leaves Running. The shown caption is read from the tutorial UI's Message Text.
 */
using System.Reflection;
using NodeCanvas.Framework;
using TELRATO.Contents.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TELRATO.Tests
{
    // tutorials: the lobby's Help (LobbyTutorialUI) and a tutorial stage's steps (the Guide* tasks its graph runs).
    public class TutorialTest : GameTest
    {
        [Fact]
        public void HelpShowsTheTutorialPageOfEachLobbyModeAndBackClosesIt()
        {
            Lobby.Start();
            try
            {
                ContentsManager contents = TSingleton<ContentsManager>.instance;
                LobbyTutorialUI tutorial = contents._lobbyTutorialUI;
                Assert.Equal(EGameMode.lobby, contents._tmpLobbyUI._mode);

                PlayerStart.Line("H");
                Assert.True(tutorial.IsVisible());
                // Exactly one entry means H opened only the current mode's page.
                Assert.Equal(new[] { "Lobby" }, Pages(tutorial));
                // OK is taken from the lobby while the page shows; it stays open.
                PlayerStart.Line("Return");
                Assert.True(tutorial.IsActive());
                PlayerStart.Line("Backspace");
                Assert.False(tutorial.IsActive());
                Assert.False(tutorial.IsVisible());
                Assert.Empty(Pages(tutorial));

                contents._tmpLobbyUI.ChangeMode(EGameMode.gunshipTree);
                PlayerStart.Line("H");
                Assert.Equal(new[] { "GunshipTree" }, Pages(tutorial));
                // A mode change while a page shows only closes the page.
                contents._tmpLobbyUI.ChangeMode(EGameMode.lobby);
                Assert.False(tutorial.IsActive());
                // The mode is still gunshipTree: the ChangeMode call only closed the page.
                Assert.Equal(EGameMode.gunshipTree, contents._tmpLobbyUI._mode);
            }
            finally
            {
                // Stopping in finally keeps a failed assertion from leaving the lobby running for
                // the next test.
                Lobby.Stop();
            }
        }

        [Fact]
        public void StageTutorialTakesOffOnBackAndEndsOnAGunShot()
        {
            User user = TutorialStage();
            ContentsManager contents = TSingleton<ContentsManager>.instance;
            float ground = user.transform.position.y;
            GuideTakeOffVR takeOff = TakeOff(ground);
            GuideGunFireVR gunFire = new GuideGunFireVR();
            gunFire.SubtitleIndexArcade = 950002;
            gunFire.SuccessIndex = 950003;
            gunFire.SuccessDisplayTime = 1f;

            // ExecuteAction returns Running, so the rest of the step happens in the UpdateAction
            // calls that Step makes.
            Assert.Equal(Status.Running, takeOff.ExecuteAction(user, null));
            Step(takeOff, 2);
            Assert.Equal("Press Back to start the rotors.", Message(contents));
            Assert.True(contents._tutorialUI.IsVisible());

            // Only Back counts while the take-off waits: OK and a move key are ignored.
            Vector3 start = user.transform.position;
            // Neither OK nor W held for 30 frames may start the rotors (the FX stays off) or move
            // the gunship (the position is unchanged).
            UnityEngine.Input.PressKey("Return");
            Stage.Hold(KeyCode.W, 30);
            Step(takeOff, 30);
            Assert.False(takeOff.TakeOffFx.value.activeSelf);
            Assert.Equal(start, user.transform.position);

            UnityEngine.Input.PressKey("Backspace");
            // 600 is only a cap: Step returns as soon as the status turns Success.
            Assert.Equal(Status.Success, Step(takeOff, 600));
            Assert.True(takeOff.TakeOffFx.value.activeSelf);
            // TakeOffAltitude was set to ground + 10, so success means the gunship climbed past
            // that height.
            Assert.True(user.transform.position.y > ground + 10f);
            Assert.False(contents._tutorialUI.IsVisible());

            // Input is whole again: the gun step waits for a shot.
            Weapon gun = user._weaponManager._listWeapon[0];
            // The ammo count is read before firing; a lower count after Space is held shows a shot
            // was fired.
            int ammo = gun.curammocount;
            Assert.Equal(Status.Running, gunFire.ExecuteAction(user, null));
            Step(gunFire, 2);
            Assert.Equal("Press Fire to shoot the gun.", Message(contents));
            Assert.True(contents._tutorialUI.IsVisible());
            UnityEngine.Input.SetKey(KeyCode.Space, true);
            Step(gunFire, 10);
            UnityEngine.Input.SetKey(KeyCode.Space, false);
            Assert.True(gun.curammocount < ammo);
            Assert.Equal("Good shot.", Message(contents));
            Assert.Equal(Status.Success, Step(gunFire, 120));
            Assert.False(contents._tutorialUI.IsVisible());
        }

        [Fact]
        public void AMoveHeldWhenTheTakeOffGatesInputIsReleasedAndCountsAgainAfter()
        {
            User user = TutorialStage();
            GuideTakeOffVR takeOff = TakeOff(user.transform.position.y);
            UnityEngine.Input.SetKey(KeyCode.W, true);
            Stage.Run(30);
            // Speed above zero first proves that W moves the gunship before the take-off gates
            // input.
            Assert.True(user.movement._fCurSpeed > 0f);

            takeOff.ExecuteAction(user, null);
            Step(takeOff, 60);
            // W is still held, yet the speed is back to zero, so the take-off released the held
            // move.
            Assert.Equal(0f, user.movement._fCurSpeed);

            UnityEngine.Input.PressKey("Backspace");
            Assert.Equal(Status.Success, Step(takeOff, 600));
            Stage.Run(30);
            UnityEngine.Input.SetKey(KeyCode.W, false);
            // After success the same held W gives speed again.
            Assert.True(user.movement._fCurSpeed > 0f);
        }

        // The head-turn step adds up the head's turning, as the headset reports it (the start's "look" lines), until it
        // passes its threshold.
        [Fact]
        public void TheHeadTurnStepEndsOnceTheHeadHasTurnedPastItsThreshold()
        {
            User user = TutorialStage();
            // 40 degrees one way stays below the 60 threshold (Running); turning back 40 adds up
            // to 80, which passes it (Success).
            GuideCameraRotationVR turn = new GuideCameraRotationVR { RotationThreshold = 60f, SuccessElapsedTime = 0.5f };
            Assert.Equal(Status.Running, turn.ExecuteAction(user, null));
            Step(turn, 2);
            PlayerStart.Line("look 40 0", 0);
            Assert.Equal(Status.Running, Step(turn, 60));
            PlayerStart.Line("look 0 0", 0);
            Assert.Equal(Status.Success, Step(turn, 60));
        }

        // A stage in play with the gunship; its model's rotor as the prefab carries it.
        static User TutorialStage()
        {
            // A fresh start for each stage (new screens, the startup flag clear).
            TSingleton<ContentsManager>.instance.Release();
            typeof(Framework).GetField("_startup", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            User user = Stage.Load();
            // The empty child carries the rotor node's name, and one RotorElem goes into
            // _MainRotors, so the rotor list isn't empty.
            new GameObject("dum_MainRotor_01").transform.SetParent(user.transform, false);
            user.gameObject.AddComponent<RotorSystem>()._MainRotors.Add(new RotorElem());
            // The stage's opening has played: the game runs.
            TSingleton<GameEnviroment>.instance.isPauseGame = false;
            // One frame runs unpaused before the test's first step.
            Stage.Run(1);
            return user;
        }

        static GuideTakeOffVR TakeOff(float ground)
        {
            GuideTakeOffVR takeOff = new GuideTakeOffVR();
            takeOff.RotorAccelerate = 100f;
            takeOff.RotorMaxSpeed = 100f;
            // The altitude is relative to the height read at the start, so the check after
            // take-off compares against the same ground.
            takeOff.TakeOffAltitude = ground + 10f;
            takeOff.StartCaptionIndexArcade = 950001;
            // The FX starts inactive so the test can see whether the step switched it on.
            takeOff.TakeOffFx = new GameObject("TakeOffFx");
            takeOff.TakeOffFx.value.SetActive(false);
            return takeOff;
        }

        // The lobby tutorial's pages that show.
        static string[] Pages(LobbyTutorialUI tutorial)
        {
            System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
            // The names are checked in this order, so the returned array lists shown pages in the
            // same order.
            foreach (string page in new[] { "Lobby", "GunshipTree", "HangarWeapon", "HangarMaterial", "HangarLevelUp", "CampaignSelect", "CampaignSetting" })
                if (Screens.Inspector<GameObject>(tutorial, page).activeSelf)
                    shown.Add(page);
            return shown.ToArray();
        }

        static string Message(ContentsManager contents)
        {
            // The Text is reached by chaining the private fields _panel, _Inspector and Message.
            object inspector = Screens.Field<object>(Screens.Field<object>(contents._tutorialUI, "_panel"), "_Inspector");
            return Screens.Field<Text>(inspector, "Message").text;
        }

        // A frame, then one update of the running step, as the graph ticks it.
        static Status Step(ActionTask task, int frames)
        {
            Status status = Status.Running;
            // The loop ends early once the status leaves Running, so frames is a cap. The result
            // is the last UpdateAction status, or Running when frames is 0.
            for (int i = 0; i < frames && status == Status.Running; i++)
            {
                PlayerLoop.RunFrame();
                status = task.UpdateAction();
            }
            return status;
        }
    }
}
