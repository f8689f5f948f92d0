/*
 * Loads a cutscene scene using the campaign stage's sequence without the unit, weapon and map item
 * preloads. That sequence is an empty scene, a MonoManager reset, an unused asset unload, the
 * registered preload list, and then the cutscene scene itself. The scene path comes from the
 * second SetActionValue argument and falls back to the stage table entry for the current
 * difficulty. Update mirrors progress onto the loading UI, and Leave clears the in-game UI and
 * releases the stage managers.
 */
using UnityEngine;
using TELRATO.Common;
using TELRATO.Resource;
using TELRATO.Resource.Pool;
using TELRATO.Resource.Preloader;
using TELRATO.Command;
using ParadoxNotion.Services;

namespace TELRATO.Scene.Switcher
{
    public class Cutscene : Entity
    {
        /// <summary>
        /// Consumed by the scene loading step, which clears it after reading.
        /// </summary>
        public string _scenePath = string.Empty;
        public Cutscene(EType sceneType) : base(sceneType)
        {
            
        }

        public override void SetActionValue(params object[] args)
        {
            base.SetActionValue(args);
            // A missing or non-string second argument keeps the current path, which is empty after
            // any earlier load.
            if(args.Length >= 2 && args[1] is string)
            {
                _scenePath = (string)args[1];
            }
        }

        protected override void InitSteps()
        {
            base.InitSteps();

            // With steps off, Entity.Enter runs only its scene-pool and completion steps.
            if(_OnStep == false)
            {
                return;
            }

            // Shared by the empty-scene, unload and cutscene load steps, each of which clears it
            // when its operation is done.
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
                        // Hides the loading UI flare once the empty scene is in, if that UI is
                        // visible.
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
					// Releases the MonoManager service instance on the first update and advances
					// at once.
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
                    // Undoes the pause that Leave sets during teardown.
                    if(ParadoxNotion.Services.MonoManager.pause == true)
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
                    // Frees assets that are no longer referenced now that the empty scene is
                    // loaded.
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

            {// 미션 프리로드.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep++;
                    // Loads the entries registered on _menualPreLoader; the update waits for
                    // IsLoadComplete.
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

            {// 컷씬 로딩.
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;
                    string path = string.Empty;
                    // An explicit path wins. Without one, the stage's scene path for the current
                    // difficulty is read, so CampaignManager must hold stage data.
                    if (string.IsNullOrEmpty(_scenePath))
                    {
                        StageBaseData stageBaseData = CampaignManager.instance.stageBaseData;
                        if (stageBaseData != null)
                        {
                            path = stageBaseData.ScenePathList[CampaignManager.instance.difficulty];
                        }
                    }
                    else
                    {
                        path = _scenePath;
                    }
                    
                    // The path is used once; the next entry needs a new path or falls back to the
                    // stage table.
                    _scenePath = string.Empty;
                    // Only Mobile, GearVR and Daydream start a load; aSync stays null on the other
                    // platforms.
                    switch (Framework.instance._platform)
                    {
                        case Framework.Platform.Mobile:
                            aSync = ResourceManager.instance.LoadLevelAsync(path);
                            break;

                        case Framework.Platform.GearVR:
                        case Framework.Platform.Daydream:
                           aSync = ResourceManager.instance.LoadLevelAsync(path);
                           break;

                        case Framework.Platform.PS4VR:
                            break;

                        case Framework.Platform.XBox:
                            break;

                        default :
                            break;
                    }
                    _scenePath = null;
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
        }

        public override void Update()
        {
            if(_stepController._IsComplete == false)
            {
                // Progress goes to the loading UI only while steps are running and once it is
                // non-zero.
                if (_stepController._StepProgress != 0)
                {
                    TSingleton<ContentsManager>.instance._loadingUI.SetProgress(_stepController._StepProgress);
                }
            }
            base.Update();
        }

        public override void Leave()
        {
            // Unlike CampaignPlay, this teardown does not detach the camera and does not touch the
            // system message UI, the cylinder area manager or the ammo cost calculator.
            base.Leave();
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

			// Set among the releases and cleared again by the entry steps of the next CampaignPlay
			// or Cutscene.
			MonoManager.pause = true;
			
            DestroyManager.ReleaseInstance();
            VibrationMgr.ReleaseInstance();
            FormulaManager.ReleaseInstance();
            MissionManager.ReleaseInstance();
            MissionAreaObjectManager.ReleaseInstance();
            MissionAreaGroupManager.ReleaseInstance();
            StopWatchTimerManager.ReleaseInstance();

            if ( CampaignManager.IsExist() == true )
            {
                CampaignManager.instance.ResetStageData();
            }
        }
    }

}
