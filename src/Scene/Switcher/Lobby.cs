using UnityEngine;

namespace TELRATO.Scene.Switcher
{
    /// <summary>
    /// Scene-switch state for the lobby: clears to an empty scene, releases NodeCanvas services,
    /// lifts the pause a stage left behind, unloads unused assets, runs the manual preload list
    /// and loads the "Lobby" scene; Login, Restart and PVPPlay switch the same way to their own scene.
    /// </summary>
    public class Lobby : Entity
    {
        private readonly string SceneName;

        public Lobby(EType sceneType) : this(sceneType, "Lobby")
        {
        }

        protected Lobby(EType sceneType, string sceneName) : base(sceneType)
        {
            SceneName = sceneName;
        }

        /// <summary>
        /// The scene the last step loads; PVPPlay takes its battle scene from the switch factor.
        /// </summary>
        protected virtual string TakeSceneName()
        {
            return SceneName;
        }

        protected override void InitSteps()
        {
            base.InitSteps();

            if (_OnStep == false)
            {
                return;
            }

            AsyncOperation aSync = null;
            {// 빈씬 로딩
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;
                    aSync = ResourceManager.instance.LoadLevelAsync("scene_empty");
                };
                step.UpdateAction = () =>
                {
                    if (aSync != null && aSync.isDone)
                    {
                        ++step._CurrentStep;

                        aSync = null;
                        base.LoadLevelAsyncComplete();
                    }
                };

                _stepController.AddStep(step);
            }

            {// 세팅된 해제 작업.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;
                };
                step.UpdateAction = () =>
                {
                    ParadoxNotion.Services.MonoManager.ReleaseInstance();
                    ++step._CurrentStep;
                };

                _stepController.AddStep(step);
            }

            {// 세팅된 해제 작업 두번째.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;
                };
                step.UpdateAction = () =>
                {
                    // A stage's Leave pauses NodeCanvas; the lobby runs with it unpaused.
                    if (ParadoxNotion.Services.MonoManager.pause == true)
                    {
                        ParadoxNotion.Services.MonoManager.pause = false;
                    }

                    TSingleton<GameEnviroment>.instance.isCheckAdjust = false;
                    ++step._CurrentStep;
                };

                _stepController.AddStep(step);
            }

            {// 이전 클래스 객체 해제.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;
                    aSync = ResourceManager.instance.UnloadUnusedAssets();
                };
                step.UpdateAction = () =>
                {
                    if (aSync != null && aSync.isDone)
                    {
                        ++step._CurrentStep;

                        aSync = null;
                    }
                };

                _stepController.AddStep(step);
            }

            {// 로비 프리로드.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;
                    _menualPreLoader.Load();
                };
                step.UpdateAction = () =>
                {
                    if (_menualPreLoader.IsLoadComplete() == true)
                    {
                        ++step._CurrentStep;
                    }
                };

                _stepController.AddStep(step);
            }

            {// 로비 씬 로딩.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    // Without a scene the step counts nothing and completes at once.
                    string path = TakeSceneName();
                    if (string.IsNullOrEmpty(path) == false)
                    {
                        step._CompleteStep ++;
                        aSync = ResourceManager.instance.LoadLevelAsync(path);
                    }
                };
                step.UpdateAction = () =>
                {
                    if (aSync != null && aSync.isDone)
                    {
                        ++step._CurrentStep;

                        aSync = null;
                        base.LoadLevelAsyncComplete();
                    }
                };

                _stepController.AddStep(step);
            }
        }

        public override void Update()
        {
            if (_stepController != null && _stepController._IsComplete == false)
            {
                if (_stepController._StepProgress != 0)
                {
                    TSingleton<ContentsManager>.instance._loadingUI.SetProgress(_stepController._StepProgress);
                }
            }
            base.Update();
        }

        /// <summary>
        /// Clears the lobby's UI, as CampaignPlay and Cutscene clear theirs, so its panels do not stay up in the next scene.
        /// </summary>
        public override void Leave()
        {
            base.Leave();
            UIManager.instance.Clear();
        }
    }
}
