/*
 * Base for camera effects: Initialize records the table index, Play clears the stop flag and Stop
 * sets it, and IsStop exposes that flag. CameraEffectGroup bundles one shake, one boost-zoom and
 * one hand-held effect.
 */
using System;

using UnityEngine;

namespace TELRATO
{
    public class CameraEffact
    {
        protected bool _bStop = false;

        public int Index { get; set; }

        public virtual void Initialize(int index)
        {
            Index = index;
        }

        public virtual void Play()
        {
            _bStop = false;
        }

        public virtual void Stop()
        {
            _bStop = true;
        }

        public virtual void Update()
        {
        }

        public bool IsStop
        {
            get { return _bStop; }
        }
    }

    public class CameraEffectGroup
    {
        public CameraShakeEffect Shake { get; set; }
        public CameraBoostEffect Zoom { get; set; }
        public CameraHandHeldEffect HandHeld { get; set; }
    }
}
