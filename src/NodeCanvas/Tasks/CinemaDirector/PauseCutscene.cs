/*
 * Action task that pauses the cutscene held in its blackboard parameter and finishes in the same
 * call.
 */
#region Using Directives

using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

#endregion

namespace NodeCanvas.Tasks.CinemaDirector
{
    /// <summary>
    /// Pause the specified Cutscene
    /// </summary>
	[Category("Cinema Director")]
	public class PauseCutscene : ActionTask
    {
        #region Properties

        /// <summary>
        /// Gets the description of this action.
        /// </summary>
        protected override string info
        {
            get { return "Pause Cutscene " + this.cutscene.ToString(); }
        }

        [RequiredField]
        public BBParameter<global::CinemaDirector.Cutscene> cutscene;

        #endregion
		
        #region Public Methods

        protected override void OnExecute()
        {
            cutscene.value.Pause();
            // Because the task ends straight after Pause, it completes on its first execution and
            // never stays running.
            EndAction();
        }

        #endregion
    }
}
