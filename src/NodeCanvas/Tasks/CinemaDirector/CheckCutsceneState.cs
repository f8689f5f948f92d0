#region Using Directives

using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

#endregion

namespace NodeCanvas.Tasks.CinemaDirector
{
    /// <summary> Checks to see whether the argument Cutscene is in the argument state </summary>
    [Category("Cinema Director")]
	public class CheckCutsceneState : ConditionTask
    {
        #region Properties

        /// <summary>
        /// Gets the description of this action.
        /// </summary>
        protected override string info
        {
            // Only the expected state is shown in the label, not which cutscene is checked.
            get { return "Cutscene State == " + this.state.ToString(); }
        }

        [RequiredField] 
        public BBParameter<global::CinemaDirector.Cutscene> cutscene;

        public global::CinemaDirector.Cutscene.CutsceneState state;

        #endregion
		
        #region Public Methods

        /// <summary>
        /// True only while the current State equals the chosen state; it is checked on each
        /// evaluation.
        /// </summary>
        protected override bool OnCheck()
        {
            return cutscene.value.State == state;
        }

        #endregion
    }
}
