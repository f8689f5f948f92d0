/*
 * Condition task that checks the cutscene's RunningTime against a blackboard value, using the
 * chosen comparison method.
 */
#region Using Directives

using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

#endregion

namespace NodeCanvas.Tasks.CinemaDirector
{
    /// <summary> Compares how far the Cutscene has played. </summary>
	[Category("Cinema Director")]
	public class CheckCutsceneTime : ConditionTask
    {
        #region Properties

        /// <summary>
        /// Gets the description of this action.
        /// </summary>
        protected override string info
        {
            get { return "Cutscene Time" + OperationTools.GetCompareString(checkType) + value; }
        }

        [RequiredField] public BBParameter<global::CinemaDirector.Cutscene> cutscene;
        public CompareMethod checkType;
        public BBParameter<float> value;

        #endregion
		
        #region Public Methods

        protected override bool OnCheck()
        {
            // 0.01 is passed to Compare as the tolerance, so a running time that lands close to
            // the target can still count as a match.
            return OperationTools.Compare(cutscene.value.RunningTime, value.value, checkType, 0.01f);
        }

        #endregion
    }
}
