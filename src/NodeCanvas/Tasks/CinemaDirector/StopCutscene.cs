/*
 * Action task that stops the cutscene held in its blackboard parameter and ends in the same call.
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
    /// Stop the specified Cutscene
    /// </summary>
	[Category("Cinema Director")]
	public class StopCutscene : ActionTask
    {
        #region Properties

        /// <summary>
        /// Gets the description of this action.
        /// </summary>
        protected override string info
        {
            get { return "Stop Cutscene " + this.cutscene.ToString(); }
        }

        [RequiredField]
        public BBParameter<global::CinemaDirector.Cutscene> cutscene;

        #endregion
		
        #region Public Methods

        protected override void OnExecute()
        {
            // Nothing is awaited after Stop, so the task succeeds on its first execution without
            // checking the cutscene's later state.
            cutscene.value.Stop();
            EndAction();
        }

        #endregion
    }
}
