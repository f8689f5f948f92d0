/*
 * Action task that moves the cutscene to startTime and plays it. When waitActionFinish is set, the
 * task keeps running: each update resumes a paused cutscene and ends the task once the cutscene
 * becomes inactive, and stopping the task also stops the cutscene. Otherwise the task ends as soon
 * as playback begins.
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
    /// Play the specified Cutscene
    /// </summary>
	[Category("Cinema Director")]
	public class PlayCutscene : ActionTask
    {
        #region Properties

        /// <summary>
        /// Gets the description of this action.
        /// </summary>
        protected override string info
        {
            get { return "Play Cutscene " + this.cutscene.ToString(); }
        }

        [RequiredField]
        public BBParameter<global::CinemaDirector.Cutscene> cutscene;
        public BBParameter<float> startTime = 0f;

        public bool waitActionFinish = true;

        #endregion
		
        #region Public Methods

        protected override void OnExecute()
        {
            // RunningTime is set before Play, so playback begins at startTime, which defaults to
            // 0.
            cutscene.value.RunningTime = startTime.value;
            cutscene.value.Play();
            if (!waitActionFinish)
                EndAction();
        }

        protected override void OnUpdate()
        {
            // A cutscene that was paused while this task is updating gets played again, so it
            // cannot stay paused during the wait.
            if (cutscene.value.State == global::CinemaDirector.Cutscene.CutsceneState.Paused)
                cutscene.value.Play();

            if (cutscene.value.State == global::CinemaDirector.Cutscene.CutsceneState.Inactive)
                EndAction();
        }

        protected override void OnStop()
        {
            // If the task ended without waiting, the cutscene is left playing when the task stops.
            if (waitActionFinish)
                cutscene.value.Stop();
        }

        protected override void OnPause()
        {
            cutscene.value.Pause();
        }

        #endregion
    }
}
