/*
 * Skip prompt with an info view and a progress view under one root. ShowInfo plays the root curve
 * at index 0 and shows info; ShowProgress plays the progress curve and swaps to the progress view,
 * whose image SetProgress fills.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_Skip : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspactor
        {
            public GameObject _baseRoot;

            public GameObject _infoRoot;
            public GameObject _progressRoot;

            public UIAlphaCurve _rootAni;
            public UIAlphaCurve _progressAni;

            public Image _progress;

        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        public void HideRoot()
        {
            // Calls LastAnimation with index 1, where FadeRoot plays index 1 through Play.
            _inspactor._rootAni.LastAnimation(1);
        }
        public void FadeRoot()
        {
            _inspactor._rootAni.Play(1);
        }

        public void ShowInfo()
        {
            _inspactor._rootAni.Play(0);
            _inspactor._infoRoot.gameObject.SetActive(true);
            _inspactor._progressRoot.gameObject.SetActive(false);
        }
        public void ShowProgress()
        {
            _inspactor._progressAni.Play(0);
            _inspactor._infoRoot.gameObject.SetActive(false);
            _inspactor._progressRoot.gameObject.SetActive(true);
        }

        public void SetProgress(float fill)
        {
            // Unity clamps fillAmount to 0..1, e.g. 0.5 fills half the image and 1.5 fills all of
            // it.
            _inspactor._progress.fillAmount = fill;
        }

    }
}
