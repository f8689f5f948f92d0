/*
 * Turns off the next mission area through the in-game assist UI and ends immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
    public class UITargetPositionOff : ActionTask
    {
        protected override void OnExecute()
        {
            InGameUI.missionAssistUI.NextMissionAreaOff();
            EndAction();
        }
    }
}
