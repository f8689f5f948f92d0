/*
 * Pauses the game, hides the in-game UI, closes the cockpit shutter and shows the shutter UI. It
 * then waits for the shutter's callback before unpausing, restoring the UI and ending. Until then
 * the pause flag is forced back on every update, which keeps the guide actions' updates idle.
 */
using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion.Design;


namespace TELRATO
{
    [Category("★ TELRATO Tutorial")]
    public class ShowCalibrationUI : ActionTask
    {
        private bool	_bEnd = false;

        protected override void OnExecute()
        {
            TSingleton<GameEnviroment>.instance.isPauseGame = true;
            TSingleton<ContentsManager>.instance._inGameUI.Hide();

            // Without a cockpit shutter no callback is registered, so nothing here sets _bEnd and
            // the game stays paused.
            if(GameManager.instance.GetCurPlayer()._cockpitShutter)
            {
                GameManager.instance.GetCurPlayer()._cockpitShutter.SetState(CockpitShutter.STATE.CLOSE);
                GameManager.instance.GetCurPlayer()._cockpitShutter.SetCallback(Callback);
            }

            TSingleton<ContentsManager>.instance._shutterUI.ShowFromStart();

            _bEnd = false;
        }

        protected override void OnUpdate()
        {
            if(!TSingleton<GameEnviroment>.instance.isPauseGame)
                TSingleton<GameEnviroment>.instance.isPauseGame = true;

            if(_bEnd)
            {
                TSingleton<GameEnviroment>.instance.isPauseGame = false;

                TSingleton<ContentsManager>.instance._inGameUI.Show();

                EndAction();

                _bEnd = false;
            }
        }

        private void Callback()
        {
            _bEnd = true;
        }
    }
}
