/*
 * A popup panel with text, an image and two buttons, each button forwarding to a caller-set
 * callback. It also changes the GVR laser pointer's reach while shown. ApplyDistance saves the
 * pointer's current laser and reticle distances and substitutes the Inspector values.
 * RestoreDistance writes the saved values back, so the two are meant to be called as a pair, in
 * that order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;
using UnityEngine.EventSystems;

namespace TELRATO
{
    public class Panel_DialogPopup : Panel
    {
        [Serializable]
        public class Inspector
        {
            public Image image;
            public Text text;
            public Text Btn01txt;
            public Text Btn02txt;
            public Button Button01;
            public Button Button02;

            /// <summary>
            /// Distances that ApplyDistance puts on the laser pointer. Both default to 6.
            /// </summary>
            public float LaserDistance = 6f;
            public float ReticleDistance = 6f;
        }

        [SerializeField]
        Inspector _Inspector = new Inspector();

        public Action _callbackButton01;
        public Action _callbackButton02;

        /// <summary>
        /// Pointer distances captured by ApplyDistance. They hold 0 until ApplyDistance first runs.
        /// </summary>
        float preLaserDistance;
        float preReticleDistance;

        public override void Awake()
        {
            base.Awake();
            _Inspector.Button01.onClick.AddListener(OnButton01);
            _Inspector.Button02.onClick.AddListener(OnButton02);
        }

        public void SetText(string text)
        {
            _Inspector.text.text = text;
        }

        /// <summary>
        /// SetNativeSize resizes the image to the sprite's own pixel size, so sprites of different
        /// sizes each show unscaled.
        /// </summary>
        public void SetSprite(Sprite spr)
        {
            _Inspector.image.sprite = spr;
            _Inspector.image.SetNativeSize();
        }

        public void SetButton01Text(string text)
        {
            _Inspector.Btn01txt.text = text;
        }

        public void SetButton02Text(string text)
        {
            _Inspector.Btn02txt.text = text;
        }

        void OnButton01()
        {
            _callbackButton01();
        }

        void OnButton02()
        {
            _callbackButton02();
        }

        /// <summary>
        /// Calling this twice without a restore in between would save the popup's own values as the
        /// "previous" ones.
        /// </summary>
        public void ApplyDistance()
        {
            GvrLaserPointer laserPointer = Framework.instance.GetLaserPointer();
            this.preLaserDistance = laserPointer.maxLaserDistance;
            this.preReticleDistance = laserPointer.maxReticleDistance;

            laserPointer.maxLaserDistance = this._Inspector.LaserDistance;
            laserPointer.maxReticleDistance = this._Inspector.ReticleDistance;
        }

        public void RestoreDistance()
        {
            GvrLaserPointer laserPointer = Framework.instance.GetLaserPointer();
            laserPointer.maxLaserDistance = this.preLaserDistance;
            laserPointer.maxReticleDistance = this.preReticleDistance;
        }
    }
}
