/*
 * Base scene state shared by every scene type. Enter logs a loading screen, blocks input and mutes
 * sound, then builds the subclass's steps through InitSteps. It appends a step that waits for the
 * new scene's pool preload and a final completion step, then starts them all. Update advances the
 * step controller until it is complete, and the completion step restores sound, enters the new
 * scene and re-enables input. Leave clears sounds and resources and detaches the controller.
 */
#define ON_ANALYSIS
using UnityEngine;
using TELRATO.Common;
using TELRATO.Languages;
using TELRATO.Resource;
using TELRATO.Resource.Preloader;

namespace TELRATO.Scene.Switcher
{
    public class Entity : State<Entity>
    {
        protected EType _sceneType;
        public StepController _stepController { get; protected set; }
        protected bool _OnStep = true;
        /// <summary>
        /// Preload list that subclasses fill and then load inside their own steps.
        /// </summary>
        protected Menual _menualPreLoader = new Menual();

        public Entity(EType sceneType)
        {
            _sceneType = sceneType;
        }

        private void AnalysisProcess()
        {
            AnalysisController.EScreen analysisScreen = AnalysisController.EScreen.None;
            // Only Lobby, Cutscene and CampaignPlay log a loading screen; other types map to None
            // and log nothing.
            switch (_sceneType)
            {
                case EType.Lobby:           analysisScreen = AnalysisController.EScreen.LobbyLoading; break;
                case EType.Cutscene:        analysisScreen = AnalysisController.EScreen.CutsceneLoading; break;
                case EType.CampaignPlay:    analysisScreen = AnalysisController.EScreen.StageLoading; break;
            }

            if (analysisScreen != AnalysisController.EScreen.None)
            {
                AnalysisController.instance.LogScreen(analysisScreen);
            }
        }

        public override void Enter()
        {
            this.AnalysisProcess();

            // 인풋 막기.
            InputManager.instance.IsUpdate = false;

            // Must run before the steps below are added, because InitSteps replaces
            // _stepController with a new instance.
            InitSteps();

            // 커맨드 리스트 초기화.
            CommandManager.instance.ResetKeyList();

            // 볼륨 내리기.
            SoundManager.instance.MuteMaster();

            {// Scene 로딩.
                TELRATO.Scene.Base scene = null;
                Step step = new Step();
                step.EnterAction = () =>
                {
                    // 이씬이 프리로딩 시작 할 수 있는지 확인.
                    scene = GameObject.FindObjectOfType<TELRATO.Scene.Base>();
                    if (scene != null)
                    {
                        if (scene.LoadPool() == true)
                        {
                            step._CompleteStep ++;
                        }
                    }
                };
                step.UpdateAction = () =>
                {
                    if(scene != null)
                    {
                        if(scene.IsCompletePreload() == true)
                        {
                            scene = null;
                            ++step._CurrentStep;
                        }
                    }
                };

                _stepController.AddStep(step);
            }


            {
                Step step = new Step();
                // Last step, with no counters: it runs OnSwitchComplete, which undoes the input
                // block and the mute set above.
                step.EnterAction = OnSwitchComplete;
                _stepController.AddStep(step);
            }

            _stepController.StartStep();

            // 언어 초기화.
            LanguageManager.instance.Clear();

        }

        public override void SetActionValue(params object[] args)
        {
            // A bool in args[0] decides whether subclasses add their loading steps. Without one,
            // the last value set is kept.
            if(args.Length >= 1 && args[0] is bool)
            {
                _OnStep = (bool)args[0];
            }
        }

        protected virtual void InitSteps()
        {
            _stepController = new StepController();
        }

        public override void Update()
        {
            // Nothing happens before the first Enter creates the controller, or after the
            // controller has completed.
            if(_stepController != null)
            {
                if(_stepController._IsComplete == false)
                {
                    _stepController.Update();
                }
            }
        }

        public override void Leave()
        {
            SoundManager.instance.Clear();
            ResourceManager.instance.Clear();
            IXRENIXSceneManager.instance.OnLeave();
            Framework.instance.DetachController();
        }

        private void OnSwitchComplete()
        {
            SoundManager.instance.ReturnMaster();
            IXRENIXSceneManager.instance.FindScene();
            IXRENIXSceneManager.instance.OnEnter();

            // 인풋 풀기.
            InputManager.instance.IsUpdate = true;
        }

        public void LoadLevelAsyncComplete()
        {
            // Acts only while the loading UI is visible.
            if (ContentsManager.instance._loadingUI.IsVisible() == true)
            {
                ContentsManager.instance._loadingUI.CacheFlare();
                ContentsManager.instance._loadingUI.EnabledCacheFlare(false);
            }
        }
    }
}
