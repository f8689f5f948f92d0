using UnityEngine;
using ParadoxNotion.Services;

namespace TELRATO.Scene.Switcher
{
    /// <summary>
    /// Scene-switch state for a PvP battle: the same clearing sequence as CampaignPlay, the manual
    /// preload list, then the battle scene named by the switch factor.
    /// </summary>
    public class PVPPlay : Entity
    {
        public string _scenePath = string.Empty;

        public PVPPlay(EType sceneType) : base(sceneType)
        {

        }

        /// <summary>
        /// args[1], when a string, is the battle scene to load.
        /// </summary>
        public override void SetActionValue(params object[] args)
        {
            base.SetActionValue(args);

            if (args.Length >= 2 && args[1] is string)
            {
                _scenePath = (string)args[1];
            }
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
                    // Leave pauses NodeCanvas; the pause must be lifted before the battle runs.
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

            {// 프리로드.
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

            {// 전투 씬 로딩.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    // Without a scene the step counts nothing and completes at once.
                    string path = _scenePath;
                    // Consumed so a later entry needs its own factor.
                    _scenePath = string.Empty;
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
        /// Teardown when leaving a battle: UI content is emptied and the per-battle singletons are
        /// released, as after a campaign stage.
        /// </summary>
        public override void Leave()
        {
            base.Leave();
            if (CameraManager.IsExist() == true)
            {
                CameraManager._Instance.AttachCamera(null);
            }

            if (ContentsManager.IsExist() == true)
            {
                ContentsManager.instance._inGameResultUI.ContentClear();
                ContentsManager.instance._autoTargetUI.Clear();
                ContentsManager.instance._dialogUI.ContentClear();
                ContentsManager.instance._vrHudUI.Clear();
                ContentsManager.instance._missionAssistUI.Clear();
            }

            if (InGameUI.IsExist())
            {
                InGameUI.instance.Clear();
            }
            UIManager.instance.Clear();

            ParticleManager.ReleaseInstance();
            ProjectileManager.ReleaseInstance();
            UnitManager.ReleaseInstance();
            AIAgentMgr.ReleaseInstance();

            // Pauses NodeCanvas until the next switch clears it.
            MonoManager.pause = true;

            DestroyManager.ReleaseInstance();
            VibrationMgr.ReleaseInstance();
            FormulaManager.ReleaseInstance();
            StopWatchTimerManager.ReleaseInstance();
        }
    }
}
