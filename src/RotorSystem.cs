/*
 * Drives rotors through RotorController objects built from inspector settings. Start looks up each
 * configured main and tail rotor by its numbered child name and flips the sign of all four speeds
 * for left-turning rotors. It creates one controller per child found, using the up axis for main
 * rotors and the right axis for tail rotors. Update advances every controller each frame, and the
 * public setters and queries act on all controllers of one group or report the first one.
 * Controllers exist only after Start, so setter calls made earlier reach empty lists, except for
 * visibility, which is stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TELRATO;

namespace TELRATO {
    [Serializable]
    public class RotorElem
    {
        /// <summary>
        /// Only Left changes anything; every other value keeps the signs as entered.
        /// </summary>
        public eDirection Direction;
        public float RotorSpeed = -250f;
        public float RotorMaxSpeed = -250f;
        public float ShaftSpeed = 500f;
        public float ShaftMaxSpeed = 500f;
        public bool SwitchModel = true;
    }

    public class RotorSystem : IRotorSystem
    {
      
        /// <summary>
        /// Read in Start; SetRotorVisible also applies it to the controllers that already exist.
        /// </summary>
        private bool _Visible = true;

        public List<RotorElem> _MainRotors = new List<RotorElem>();

        public List<RotorElem> _TailRotors = new List<RotorElem>();

        /// <summary>
        /// Holds one entry per configured rotor whose child was found, so it can be shorter than
        /// _MainRotors and its positions need not line up with it.
        /// </summary>
        private List<RotorController> _ListMainRotor = new List<RotorController>();

        private List<RotorController> _ListTailRotor = new List<RotorController>();


        private void Start()
        {
            // The counter advances even for rotors whose child is missing, so the n-th settings
            // entry always maps to "dum_MainRotor_0" plus n. Entries with no child get no
            // controller.
            int num = 1;
            foreach (RotorElem rotorelem in this._MainRotors)
            {
                string name = "dum_MainRotor_0" + num.ToString();
                Transform transform = Utility.SearchHierarchyForTransform(base.transform, name);
                if (transform != null)
                {
                    // Example: Direction Left with RotorSpeed -250 gives fDir -1 and a rotor speed
                    // of 250. The max and shaft values flip the same way.
                    float fDir = (rotorelem.Direction == eDirection.Left) ? -1 : 1;
                    float rotorSpeed = fDir * rotorelem.RotorSpeed;
                    float rotorMaxSpeed = fDir * rotorelem.RotorMaxSpeed;
                    float shaftSpeed = fDir * rotorelem.ShaftSpeed;
                    float shaftMaxSpeed = fDir * rotorelem.ShaftMaxSpeed;
                    RotorController rotorController = new RotorController();
                    rotorController.Init(transform, rotorSpeed, rotorMaxSpeed, shaftSpeed, shaftMaxSpeed, Vector3.up, rotorelem.SwitchModel);
                    rotorController.SetVisible(this._Visible);
                    this._ListMainRotor.Add(rotorController);
                }
                num++;
            }

            int num2 = 1;
            foreach (RotorElem rotorelem2 in this._TailRotors)
            {
                string name2 = "dum_TailRotor_0" + num2.ToString();
                Transform transform2 = Utility.SearchHierarchyForTransform(base.transform, name2);
                if (transform2 != null)
                {
                    float fDir = (rotorelem2.Direction == eDirection.Left) ? -1 : 1;
                    float rotorSpeed = fDir * rotorelem2.RotorSpeed;
                    float rotorMaxSpeed = fDir * rotorelem2.RotorMaxSpeed;
                    float shaftSpeed = fDir * rotorelem2.ShaftSpeed;
                    float shaftMaxSpeed = fDir * rotorelem2.ShaftMaxSpeed;
                    RotorController rotorController2 = new RotorController();
                    rotorController2.Init(transform2, rotorSpeed, rotorMaxSpeed, shaftSpeed, shaftMaxSpeed, Vector3.right, rotorelem2.SwitchModel);
                    rotorController2.SetVisible(this._Visible);
                    this._ListTailRotor.Add(rotorController2);
                }
                num2++;
            }
        }

        private void Update()
        {
            // Main controllers advance before tail controllers each frame.
            List<RotorController>.Enumerator enumerator = this._ListMainRotor.GetEnumerator();
            
            while (enumerator.MoveNext())
            {
                enumerator.Current.Update();
            }

            List<RotorController>.Enumerator enumerator2 = this._ListTailRotor.GetEnumerator();
            while (enumerator2.MoveNext())
            {
                enumerator2.Current.Update();
            }

            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }
        }
        
        /// <summary>
        /// Sets the same speed on every main controller and leaves tail controllers alone.
        /// </summary>
        public void SetMainRotorSpeed(float fSpeed)
        {
            List<RotorController>.Enumerator enumerator = this._ListMainRotor.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.SetRotorSpeed(fSpeed);
            }
        }

        public void SetTailRotorSpeed(float fSpeed)
        {
            List<RotorController>.Enumerator enumerator = this._ListTailRotor.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.SetRotorSpeed(fSpeed);
            }
        }
        
        public void SetMainRotorMaxSpeed(float fSpeed)
        {
            List<RotorController>.Enumerator enumerator = this._ListMainRotor.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.SetRotorMaxSpeed(fSpeed);
            }
        }
        
        public void SetTailRotorMaxSpeed(float fSpeed)
        {
            List<RotorController>.Enumerator enumerator = this._ListTailRotor.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.SetRotorMaxSpeed(fSpeed);
            }
        }
        
        /// <summary>
        /// Reports only the first main controller's speed. Returns 0 when the list is empty, which
        /// includes any call before Start.
        /// </summary>
        public float GetMainRotorCurSpeed()
        {
            List<RotorController>.Enumerator enumerator = this._ListMainRotor.GetEnumerator();
            
            while (enumerator.MoveNext())
            {
                return enumerator.Current.GetRotorSpeed();
            }
            return 0f;
        }

        public float GetTailRotorCurSpeed()
        {
            List<RotorController>.Enumerator enumerator = this._ListTailRotor.GetEnumerator();
            while (enumerator.MoveNext())
            {
                return enumerator.Current.GetRotorSpeed();
            }
            return 0f;
        }
        
        /// <summary>
        /// Uses the same first-controller rule; returns false when no main controller exists.
        /// </summary>
        public bool IsMainRotorMaxSpeed()
        {
            List<RotorController>.Enumerator enumerator = this._ListMainRotor.GetEnumerator();
            while (enumerator.MoveNext())
            {
                return enumerator.Current.IsMaxSpeed();
            }
            return false;
        }

        public bool IsTailRotorMaxSpeed()
        {
            List<RotorController>.Enumerator enumerator = this._ListTailRotor.GetEnumerator();
            while (enumerator.MoveNext())
            {
                return enumerator.Current.IsMaxSpeed();
            }
            return false;
        }
        
        /// <summary>
        /// Main and tail controllers always share this single visibility flag.
        /// </summary>
        public void SetRotorVisible(bool bVisible)
        {
            this._Visible = bVisible;
            foreach (RotorController rotorController in this._ListMainRotor)
            {
                rotorController.SetVisible(bVisible);
            }
            foreach (RotorController rotorController2 in this._ListTailRotor)
            {
                rotorController2.SetVisible(bVisible);
            }
        }
    }
}
