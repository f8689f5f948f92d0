/*
 * Hides the battle UI. In VR mode it hides ContentsManager's in-game UI; otherwise it clears
 * InGameUI.BattleUIVisible. It finishes in the same frame.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class BattleUIOff : ActionTask {
		protected override void OnExecute(){
            if (UIManager.instance.IsVRMode()) {
                TSingleton<ContentsManager>.instance._inGameUI.Hide();
                EndAction();
            }
            else {
                InGameUI.instance.BattleUIVisible = false;
                EndAction();
            }
		}
	}
}
