/*
 * Exposes the root transform for target indicators and a Visible flag that reads and sets the
 * panel object's active state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_TargetIndicator : Panel
    {
        [Serializable]
        public class Inspector
        {
            public Transform    Root;
        }

        [SerializeField] Inspector _inspector = new Inspector();

        public Transform GetRoot()
        {
            return _inspector.Root;
        }

        public bool Visible
        {
            get { return _gameObject.activeSelf; }
            set { _gameObject.SetActive(value); }
        }
    }
}
