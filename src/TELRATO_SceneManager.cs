/*
 * Singleton that owns the current scene and a scene switcher: Awake initializes the switcher, and
 * each frame updates it before calling the scene's Execute. ChangeScene and RechangeState forward
 * to the switcher, while OnEnter and OnLeave run the scene's Enter and Exit. AggroDefine and
 * DamageTweenEffect are serializable groups of tuning values.
 */
using UnityEngine;

namespace TELRATO
{
    public class IXRENIXSceneManager : Singleton<IXRENIXSceneManager>
    {
        [SerializeField]
        public TELRATO.Scene.Base _currScene;
        public Scene.Switcher.Base _switcher = new Scene.Switcher.Base();
        public string _keepScene = string.Empty;

        public IXRENIXSceneManager()
        {
        }

        private void Awake()
        {
            _switcher.Initialize();
        }

        private void Update()
        {
            if (_switcher != null)
            {
                _switcher.UpdateProcess();
            }
      
            if (_currScene != null)
            {
                _currScene.Execute();
            }
        }

        public void FindScene()
        {
            // FindObjectOfType returns one active Base or null; with null, Update and OnEnter skip
            // the scene.
            _currScene = FindObjectOfType<TELRATO.Scene.Base>();
        }

        public void ChangeScene(TELRATO.Scene.EType sceneType, bool onStep = true, object factor = null)
        {
            _switcher.ChangeState(sceneType, onStep, factor);
        }

        public void RechangeState(bool onStep = true, object factor = null)
        {
            _switcher.RechangeState(onStep, factor);
        }

        public void OnEnter()
        {
            if (_currScene != null)
            {
                _currScene.Enter();
                // The controller reset follows the scene's Enter and happens only when a scene
                // exists.
                Framework.instance.ResetController();
            }
        }

        public void OnLeave()
        {
            if (_currScene != null)
            {
                _currScene.Exit();
            }
        }
    }

    [System.Serializable]
    public class AggroDefine
    {
        public float MinAggroValue = 1.0f;
        public float MaxAggroValue = 1000f;
        public float MinAttackPower = 1.0f;
        public float MaxAttackPower = 100f;
        public float AttackPowerWeight = 10f;
        public float MinDistance = 10f;
        public float MaxDistance = 10000f;
        public float DistanceWeight = 10f;
        public float DecreaseAggroValue = 1.0f;
        public float DecreaseAggroTime = 0.2f;
        public float OutrangeResponseTime = 1000f;
    }

    [System.Serializable]
    public class DamageTweenEffect
    {
        public float StartPower;
        public float Time = 0.5f;
        public float EndPower = 4.0f;
    }
}
