/*
 * Scene behaviour that subclasses extend: Awake runs the overridable AwakeProcess, Enter marks the
 * scene as entered and starts its background music, and Execute and Exit are empty hooks that
 * IXRENIXSceneManager calls each frame and on leave. LoadPool starts the scene's preloader, and
 * IsLoading and IsCompletePreload poll its state afterwards.
 */
using System;
using UnityEngine;

namespace TELRATO
{
    namespace Scene
    {
        public class Base : MonoBehaviour, Interface
        {
            [Header("[Class - TELRATO.Scene.Base]")]
            [SerializeField]
            protected EType _sceneType;

            [Header("+ Preloader")]
            [SerializeField]
            protected bool _useAutoName = false;
            [SerializeField]
            protected bool _saveJson = false;
            [Header("정상적으로 Scene 전환이 되어야 저장됩니다.")]
            [SerializeField]
            protected bool _autoSaveJson = false;
            protected bool _entered = false;

            [Header("+ Background Music")]
            [SerializeField]
            protected SceneMusic _sceneMusic = new SceneMusic();

            [SerializeField]
            protected Resource.Preloader.Scene _scenePreloader = new Resource.Preloader.Scene();

            public TELRATO.Scene.EType sceneType { get { return _sceneType; } }

            /// <summary>
            /// Awake stays private and forwards to AwakeProcess, so subclasses change startup by
            /// overriding that method.
            /// </summary>
            private void Awake()
            {
                AwakeProcess();
            }

            private void Update()
            {
            }

            public virtual void Enter()
            {
                _entered = true;

                _sceneMusic.PlayerMusic(true);
            }

            public virtual void Execute()
            {
            }

            public virtual void Exit()
            {
            }

            private void OnDestroy()
            {
            }

            public virtual bool IsEntered()
            {
                return _entered;
            }

            public void StopSceneMusic()
            {
                _sceneMusic.Stop();
            }
            
            /// <summary>
            /// An override that does not call base skips Framework.Startup for this scene.
            /// </summary>
            protected virtual void AwakeProcess()
            {
                Framework.Startup();
            }

            public virtual bool LoadPool()
            {
                if (_useAutoName == true)
                {
                    string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                    // Replace changes every occurrence, so a scene named scene_town yields
                    // pool_town.
                    string jsonName = sceneName.Replace("scene_", "pool_");
                    _scenePreloader.SetJsonName(jsonName);
                }

                // False only when no JSON name is set.
                return _scenePreloader.Load();
            }

            public virtual bool IsLoading()
            {
                return _scenePreloader.IsLoading();
            }

            public virtual bool IsCompletePreload()
            {
                return _scenePreloader.IsLoadComplete();
            }
        }
    }
}
