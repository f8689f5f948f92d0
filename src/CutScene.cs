/*
 * Cutscene scene: entering logs the screen, hides controller UI and, once the loading UI finishes
 * hiding, shows the skip UI; leaving hides it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATO
{
    namespace Scene
    {
        public class CutScene : Base
        {
            public override void Enter()
            {
                base.Enter();

                AnalysisController.instance.LogScreen(AnalysisController.EScreen.InGame_Cutscene);
                Framework.instance.SetActiveControllerUI(false);
                // Cursor hiding and the skip UI wait for the hide effect's callback, not for Enter
                // to return.
                ContentsManager.instance._loadingUI.HideEffect(() => {
                    UIManager.instance.ShowCursor(false);
                    ContentsManager.instance._skipUI.Show();
                });
            }

            public override void Exit()
            {
                base.Exit();

                ContentsManager.instance._skipUI.Hide();
            }
        }
    }
}
