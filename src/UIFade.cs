/*
 * Behaviour-graph action that triggers the shared fade overlay once and finishes in the same call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class UIFade : ActionTask {

        public BBParameter<bool> isFadeOut = true;


        protected override void OnExecute() {
            base.OnExecute();
            // A true isFadeOut calls FadeIn and false calls FadeOut; nothing waits for the fade,
            // so it keeps playing after the task has ended.
            if (isFadeOut.value)
            {
                ContentsManager.instance._uiFadeUI.FadeIn();
            }
            else
            {
                ContentsManager.instance._uiFadeUI.FadeOut();
            }

            EndAction();
        }
    }
}
