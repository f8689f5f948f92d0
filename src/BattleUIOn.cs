/*
 * Shows the battle UI. In VR mode it shows ContentsManager's in-game UI; otherwise it sets
 * InGameUI.BattleUIVisible. It finishes in the same frame.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class BattleUIOn : ActionTask {
		protected override void OnExecute(){
            if (UIManager.instance.IsVRMode()) {
                TSingleton<ContentsManager>.instance._inGameUI.Show();
                EndAction();
            }
            else {
                InGameUI.instance.BattleUIVisible = true;
                EndAction();
            }
		}
    }
}
