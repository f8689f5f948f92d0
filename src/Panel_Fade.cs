/*
 * A fade panel that hands a curve index and a completion callback straight to its UIAlphaCurve
 * component, which plays the fade.
 */
using System;
using UnityEngine;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_Fade : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public UIAlphaCurve _alphaCurve;
        }

        Action _onShowComplete;

        [SerializeField]
        Inspactor _inspactor = new Inspactor();

        /// <summary>
        /// index picks the curve that Play runs, and onShowComplete goes to Play unchanged.
        /// </summary>
        public void StartAlphaCurve(int index, Action onShowComplete)
        {
            _inspactor._alphaCurve.Play(index, onShowComplete);
        }
    }
}
