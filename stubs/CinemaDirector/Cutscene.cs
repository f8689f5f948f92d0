// Stand-in for Cinema Director's cutscene (CinemaDirector): play, pause, stop and skip over RunningTime, advanced each frame by Time.deltaTime, with the finished event.
using System;
using UnityEngine;

namespace CinemaDirector
{
    public class CutsceneEventArgs : EventArgs
    {
    }

    public delegate void CutsceneHandler(object sender, CutsceneEventArgs e);

    public class Cutscene : MonoBehaviour
    {
        public enum CutsceneState
        {
            Inactive,
            Playing,
            Paused
        }

        public float Duration = 30f;

        public bool IsSkippable = true;

        public event CutsceneHandler CutsceneFinished;

        public float RunningTime { get; set; }

        public CutsceneState State { get; private set; }

        /// From Inactive it plays from the current RunningTime; from Paused it resumes.
        public void Play()
        {
            State = CutsceneState.Playing;
        }

        public void Pause()
        {
            if (State == CutsceneState.Playing)
            {
                State = CutsceneState.Paused;
            }
        }

        /// Ends playback and rewinds, without the finished event.
        public void Stop()
        {
            State = CutsceneState.Inactive;
            RunningTime = 0f;
        }

        /// Jumps to the end and finishes.
        public void Skip()
        {
            if (IsSkippable && State != CutsceneState.Inactive)
            {
                RunningTime = Duration;
                Finish();
            }
        }

        private void Update()
        {
            if (State != CutsceneState.Playing)
            {
                return;
            }
            RunningTime += Time.deltaTime;
            if (RunningTime >= Duration)
            {
                Finish();
            }
        }

        private void Finish()
        {
            State = CutsceneState.Inactive;
            if (CutsceneFinished != null)
            {
                CutsceneFinished(this, new CutsceneEventArgs());
            }
        }
    }
}
