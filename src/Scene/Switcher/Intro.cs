/*
 * Switches to the initial scene. It loads the init scene, releases the MonoManager service
 * instance and then unloads unused assets, each as a step queued ahead of the Entity scene-pool
 * and completion steps.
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
    public class Intro : Entity
    {
        public Intro(EType sceneType) : base(sceneType)
        {
            
        }

        protected override void InitSteps()
        {
            base.InitSteps();
            // With steps off, only the Entity scene-pool and completion steps run.
            if (_OnStep == false)
            {
                return;
            }

            {// 초기 씬 로딩.

                // Each block keeps its own async handle, which is cleared once its operation
                // finishes.
                AsyncOperation aSync = null;
                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;
                    aSync = ResourceManager.instance.LoadLevelAsync("vr_sceneinit");
                };
                step.UpdateAction = () =>
                {
                    if (aSync != null && aSync.isDone)
                    {
                        ++step._CurrentStep;

                        aSync = null;
                        // Hides the loading UI flare once the init scene has loaded, if that UI is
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
			            // Releases the MonoManager service instance on the first update and
			            // advances at once.
			            ParadoxNotion.Services.MonoManager.ReleaseInstance();
			            ++step._CurrentStep;
			        };
			    
			    _stepController.AddStep(step);
			}

            {// 이전 클래스 객체 해제.
                AsyncOperation aSync = null;

                Step step = new Step();
                step.EnterAction = () =>
                {
                    step._CompleteStep ++;
                    // Queued after the init scene load and the service reset; the step waits until
                    // the unload finishes.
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
        }
    }

}
