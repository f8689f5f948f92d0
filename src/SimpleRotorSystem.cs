/*
 * Spins rotor parts at fixed speeds scaled by one shared weight, with no state machine. Start
 * binds each configured controller to its numbered child and to that child's "Rotor_Shaft" and
 * "eff_Rotor" parts. Update then turns them every frame by deltaTime times speed times weight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TELRATO;

namespace TELRATO {
    [Serializable]
    public class SimpleRotorController
    {
        [HideInInspector]
        public Transform _tfRotorBlade2D;

        [HideInInspector]
        public Transform _tfShaft;

        [HideInInspector]
        public Vector3 Axis = Vector3.up;

        public float RotorSpeed = -250f;

        public float ShaftSpeed = 500f;
    }

    public class SimpleRotorSystem : MonoBehaviour
    {
        /// <summary>
        /// Write-only. It scales every rotor of this object at once, and 0 stops all rotation.
        /// </summary>
        public float Weight
        {
            set
            {
                this._weight = value;
            }
        }

        /// <summary>
        /// Multiplier applied in UpdateRotate; a negative value reverses direction.
        /// </summary>
        private float _weight = 1f;

        public List<SimpleRotorController> _MainRotors = new List<SimpleRotorController>();

        public List<SimpleRotorController> _TailRotors = new List<SimpleRotorController>();

        private void Start()
        {
            // The counter advances even when the child is missing, so entry n always looks for
            // "dum_MainRotor_0" plus n. Entries with no child keep null transforms.
            int num = 1;
            foreach (SimpleRotorController simpleRotorController in this._MainRotors)
            {
                string name = "dum_MainRotor_0" + num.ToString();
                Transform transform = Utility.SearchHierarchyForTransform(base.transform, name);
                if (transform != null)
                {
                    this.SetRotorTransform(simpleRotorController, transform, Vector3.up);
                }
                num++;
            }

            int num2 = 1;
            foreach (SimpleRotorController simpleRotorController2 in this._TailRotors)
            {
                string name2 = "dum_TailRotor_0" + num2.ToString();
                Transform transform2 = Utility.SearchHierarchyForTransform(base.transform, name2);
                if (transform2 != null)
                {
                    this.SetRotorTransform(simpleRotorController2, transform2, Vector3.right);
                }
                num2++;
            }
        }

        private void SetRotorTransform(SimpleRotorController rotorController, Transform trRotor, Vector3 axis)
        {
            rotorController.Axis = axis;
            rotorController._tfShaft = Utility.SearchHierarchyForTransform(trRotor, "Rotor_Shaft");
            rotorController._tfRotorBlade2D = Utility.SearchHierarchyForTransform(trRotor, "eff_Rotor");
        }

        private void Update()
        {
            // Only an exact zero skips the work; any other value, however small, still rotates.
            if (this._weight == 0f)
            {
                return;
            }
            for (int i = 0, count = this._MainRotors.Count; i < count; i++)
            {
                this.UpdateRotate(this._MainRotors[i]);
            }
            for (int j = 0, count2 = this._TailRotors.Count; j < count2; j++)
            {
                this.UpdateRotate(this._TailRotors[j]);
            }
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }
        }

        /// <summary>
        /// Example: RotorSpeed -250, weight 0.5 and a 0.02 s frame turn the blade -2.5 degrees
        /// about the negated axis. The blade turns only while its own GameObject is active; the
        /// shaft has no such check.
        /// </summary>
        private void UpdateRotate(SimpleRotorController rotorcontrol)
        {
            if (rotorcontrol == null)
            {
                return;
            }
            Transform tfShaft = rotorcontrol._tfShaft;
            if (tfShaft != null)
            {
                tfShaft.transform.Rotate(-rotorcontrol.Axis, Time.deltaTime * rotorcontrol.ShaftSpeed * this._weight);
            }
            Transform tfRotorBlade2D = rotorcontrol._tfRotorBlade2D;
            if (tfRotorBlade2D != null && tfRotorBlade2D.gameObject.activeSelf)
            {
                tfRotorBlade2D.transform.Rotate(-rotorcontrol.Axis, Time.deltaTime * rotorcontrol.RotorSpeed * this._weight);
            }
        }
    }
}
