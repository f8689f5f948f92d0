using UnityEngine;
using ParadoxNotion.Services;

namespace TELRATO.Scene.Switcher
{
    /// <summary>
    /// Scene-switch state for a PvP battle: the lobby's switch (clearing, the manual preload
    /// list), loading the battle scene named by the switch factor.
    /// </summary>
    public class PVPPlay : Lobby
    {
        public string _scenePath = string.Empty;

        public PVPPlay(EType sceneType) : base(sceneType, string.Empty)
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

        protected override string TakeSceneName()
        {
            string path = _scenePath;
            // Consumed so a later entry needs its own factor.
            _scenePath = string.Empty;
            return path;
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
