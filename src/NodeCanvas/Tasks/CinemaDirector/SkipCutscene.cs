/*
 * Action task that skips the cutscene held in its blackboard parameter and finishes at once.
 * Initialization fails when the cutscene is not skippable.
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
    /// Skips the specified Cutscene
    /// </summary>
	[Category("Cinema Director")]
	public class SkipCutscene : ActionTask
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

        /// <summary>
        /// A non-null string returned here is reported as the initialization error, and null means
        /// the task is ready. cutscene.value is read here, so the parameter must already hold a
        /// cutscene at init.
        /// </summary>
        protected override string OnInit()
        {
            if (!cutscene.value.IsSkippable)
            {
                return "Cutscene is not skippable";
            }
            return null;
        }

        protected override void OnExecute()
        {
            cutscene.value.Skip();
            EndAction();
        }

        #endregion
    }
}
