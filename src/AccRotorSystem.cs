/*
 * Spins rotor parts found under this object. A small state machine can stop them, ramp them up
 * along a curve, or hold them at full speed. Awake binds each configured controller to a numbered
 * child and to that child's "Rotor_Shaft" and "eff_Rotor" parts, and Start switches to full speed.
 * Update then turns every bound part each frame by its current speed. StopRotor, AccelRotor and
 * PlayRotor only change the state and the current speeds that Update reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO {
    [Serializable]
    public class AccRotorController
    {
        [HideInInspector]
        public Transform _tfRotorBlade2D;

        [HideInInspector]
        public Transform _tfShaft;

        [HideInInspector]
        public Vector3 Axis = Vector3.up;

        public float RotorSpeed = -250f;
        
        public float ShaftSpeed = 500f;
        
        [HideInInspector]
        public float currRotorSpeed = -250f;

        [HideInInspector]
        public float currShaftSpeed = 500f;
    }

    public class AccRotorSystem : IRotorSystem
    {
        /// <summary>
        /// None lasts only until Start calls PlayRotor. Update treats every state except Accel
        /// alike and runs RotorExecute with whatever current speeds are set, so in Stop the parts
        /// turn by zero.
        /// </summary>
        private enum EState
        {
            None,
            Stop,
            Accel,
            Rotor
        }

        private AccRotorSystem.EState _state = AccRotorSystem.EState.None;

        protected float _accumTime = 0f;

        /// <summary>
        /// Maps the ramp fraction 0..1 to a blend factor; Mathf.Lerp clamps that factor into 0..1.
        /// </summary>
        public AnimationCurve _accelCurve = new AnimationCurve();
        
        public List<AccRotorController> _MainRotors = new List<AccRotorController>();

        public List<AccRotorController> _TailRotors = new List<AccRotorController>();

        protected float _accelTime = 1f;
        
        private void Awake()
        {
            // The suffix counter advances even when no child is found, so entry i always looks for
            // suffix i+1, e.g. "dum_MainRotor_01" for the first. Controllers whose child is
            // missing keep null transforms, and UpdateRotate skips them.
            int num = 1;
            foreach (AccRotorController accRotorController in this._MainRotors)
            {
                string name = "dum_MainRotor_0" + num.ToString();
                Transform transform = Utility.SearchHierarchyForTransform(base.transform, name);
                if (transform != null)
                {
                    this.SetRotorTransform(accRotorController, transform, Vector3.up);
                }
                num++;
            }

            int num2 = 1;
            foreach (AccRotorController accRotorController2 in this._TailRotors)
            {
                string name2 = "dum_TailRotor_0" + num2.ToString();
                Transform transform2 = Utility.SearchHierarchyForTransform(base.transform, name2);
                if (transform2 != null)
                {
                    this.SetRotorTransform(accRotorController2, transform2, Vector3.right);
                }
                num2++;
            }
        }

        private void Start()
        {
            this.PlayRotor();
        }
        
        private void Update()
        {
            // AccelExecute rotates the parts itself, so RotorExecute must not also run in that
            // state.
            if (this._state == AccRotorSystem.EState.Accel)
            {
                this.AccelExecute();
            } else
            {
                this.RotorExecute();
            }
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }
        }
        
        public override void StopRotor()
        {
            this._state = AccRotorSystem.EState.Stop;
            this.StopEnter();
        }
        
        /// <summary>
        /// time is the ramp length in seconds. The ramp always starts from zero speed, even if the
        /// rotors were already spinning.
        /// </summary>
        public override void AccelRotor(float time = 1f)
        {
            this._accelTime = time;
            this._state = AccRotorSystem.EState.Accel;
            this.AccelEnter();
        }
        
        /// <summary>
        /// Restores full speeds at once, with no ramp, and cancels any acceleration in progress.
        /// </summary>
        public override void PlayRotor()
        {
            for (int i = 0, count = this._MainRotors.Count; i < count; i++)
            {
                this._MainRotors[i].currRotorSpeed = this._MainRotors[i].RotorSpeed;
                this._MainRotors[i].currShaftSpeed = this._MainRotors[i].ShaftSpeed;
            }
            for (int j = 0, count2 = this._TailRotors.Count; j < count2; j++)
            {
                this._TailRotors[j].currRotorSpeed = this._TailRotors[j].RotorSpeed;
                this._TailRotors[j].currShaftSpeed = this._TailRotors[j].ShaftSpeed;
            }
            this._state = AccRotorSystem.EState.Rotor;
        }
        
        /// <summary>
        /// Only zeroes the current speeds. The configured full speeds stay untouched, so PlayRotor
        /// or AccelRotor can restore them.
        /// </summary>
        protected void StopEnter()
        {
            for (int i = 0, count = this._MainRotors.Count; i < count; i++)
            {
                this._MainRotors[i].currRotorSpeed = 0f;
                this._MainRotors[i].currShaftSpeed = 0f;
            }
            for (int j = 0, count2 = this._TailRotors.Count; j < count2; j++)
            {
                this._TailRotors[j].currRotorSpeed = 0f;
                this._TailRotors[j].currShaftSpeed = 0f;
            }
        }
        
        protected void AccelEnter()
        {
            this._accumTime = 0f;
        }
        
        /// <summary>
        /// Example with a curve from (0,0) to (1,1), _accelTime 2 and RotorSpeed -250: after 1 s
        /// the fraction is 0.5 and currRotorSpeed is -125. Once the clamped time reaches 2, the
        /// fraction is 1, speeds equal the full values, and the state becomes Rotor.
        /// </summary>
        protected void AccelExecute()
        {
            this._accumTime += Time.deltaTime;
            // The clamp keeps the fraction at most 1, so the last frame lands exactly on full
            // speed.
            if (this._accumTime > this._accelTime)
            {
                this._accumTime = this._accelTime;
            }
            for (int i = 0, count = this._MainRotors.Count; i < count; i++)
            {
                this._MainRotors[i].currRotorSpeed = Mathf.Lerp(0f, this._MainRotors[i].RotorSpeed, this._accelCurve.Evaluate(this._accumTime / this._accelTime));
                this._MainRotors[i].currShaftSpeed = Mathf.Lerp(0f, this._MainRotors[i].ShaftSpeed, this._accelCurve.Evaluate(this._accumTime / this._accelTime));
                this.UpdateRotate(this._MainRotors[i]);
            }
            for (int j = 0, count2 = this._TailRotors.Count; j < count2; j++)
            {
                this._TailRotors[j].currRotorSpeed = Mathf.Lerp(0f, this._TailRotors[j].RotorSpeed, this._accelCurve.Evaluate(this._accumTime / this._accelTime));
                this._TailRotors[j].currShaftSpeed = Mathf.Lerp(0f, this._TailRotors[j].ShaftSpeed, this._accelCurve.Evaluate(this._accumTime / this._accelTime));
                this.UpdateRotate(this._TailRotors[j]);
            }
            if (this._accumTime >= this._accelTime)
            {
                this._state = AccRotorSystem.EState.Rotor;
            }
        }

        protected void RotorExecute()
        {
            for (int i = 0, count = this._MainRotors.Count; i < count; i++)
            {
                this.UpdateRotate(this._MainRotors[i]);
            }
            for (int j = 0, count2 = this._TailRotors.Count; j < count2; j++)
            {
                this.UpdateRotate(this._TailRotors[j]);
            }
        }
        
        protected void SetRotorTransform(AccRotorController rotorController, Transform trRotor, Vector3 axis)
        {
            // Resetting current speeds here lets a bound rotor spin at full speed from its first
            // frame.
            rotorController.currRotorSpeed = rotorController.RotorSpeed;
            rotorController.currShaftSpeed = rotorController.ShaftSpeed;
            rotorController.Axis = axis;
            rotorController._tfShaft = Utility.SearchHierarchyForTransform(trRotor, "Rotor_Shaft");
            rotorController._tfRotorBlade2D = Utility.SearchHierarchyForTransform(trRotor, "eff_Rotor");
        }
        
        /// <summary>
        /// Turns by Time.deltaTime times the current speed, in degrees: a ShaftSpeed of 500 at 0.02
        /// s per frame gives 10 degrees. The blade turns only while its GameObject is itself
        /// active, so hiding it freezes its angle; the shaft turns either way.
        /// </summary>
        protected void UpdateRotate(AccRotorController rotorcontrol)
        {
            if (rotorcontrol == null)
            {
                return;
            }
            Transform tfShaft = rotorcontrol._tfShaft;
            if (tfShaft != null)
            {
                tfShaft.transform.Rotate(-rotorcontrol.Axis, Time.deltaTime * rotorcontrol.currShaftSpeed);
            }
            Transform tfRotorBlade2D = rotorcontrol._tfRotorBlade2D;
            if (tfRotorBlade2D != null && tfRotorBlade2D.gameObject.activeSelf)
            {
                tfRotorBlade2D.transform.Rotate(-rotorcontrol.Axis, Time.deltaTime * rotorcontrol.currRotorSpeed);
            }
        }
    }
}
