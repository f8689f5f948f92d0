/*
 * Shows tutorial hints during play: a message, a main image sized to its sprite, a group of icons
 * with a second image, and a set of Daydream controller hints. The icon group picks its extra
 * object by platform, while each Daydream setter toggles or restyles a single object on its own.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_InGameTutorial : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspector
        {
            public GameObject Root;
            public Text Message;
            public Image TutorialImage;
            public GameObject[] Icons;
            public Image TutorialImage2;

            public GameObject DaydreamController;
            public Image DaydreamIcon;
            public GameObject DaydreamMovement;
            public GameObject DaydreamBooster;
            public GameObject DaydreamRight;
        }

        [SerializeField]
        private Inspector _Inspector = new Inspector();
        
        public void SetMessage(string message)
        {
            _Inspector.Message.text = message;
        }

        /// <summary>
        /// Resizes the image to the sprite's native pixel size before showing it, so each sprite
        /// appears at its own size.
        /// </summary>
        public void SetImage(Sprite spr)
        {
            _Inspector.TutorialImage.sprite = spr;
            _Inspector.TutorialImage.SetNativeSize();
            _Inspector.TutorialImage.gameObject.SetActive(true);
        }

        public void SetVisible(bool visible)
        {
            _Inspector.TutorialImage.gameObject.SetActive(visible);
        }

        #region Change_Image

        /// <summary>
        /// All icons take the requested state. On Daydream, DaydreamRight then follows that state
        /// while TutorialImage2 stays hidden, and on other platforms the reverse holds, so passing
        /// false hides both on every platform.
        /// </summary>
        public void SetGroupVisible(bool visible)
        {
            for (int i = 0; i < _Inspector.Icons.Length; ++i)
            {
                _Inspector.Icons[i].SetActive(visible);
            }

            //그룹별 활성 다름
            if (Framework.instance._platform == Framework.Platform.Daydream)
            {
                _Inspector.TutorialImage2.gameObject.SetActive(false);

                _Inspector.DaydreamRight.SetActive(visible);
            }
            else
            {
                _Inspector.TutorialImage2.gameObject.SetActive(visible);

                _Inspector.DaydreamRight.SetActive(false);
            }
        }

        /// <summary>
        /// Only swaps and resizes the sprite; whether TutorialImage2 is visible is decided by
        /// SetGroupVisible.
        /// </summary>
        public void SetGroupVisible_Sprite(Sprite spr)
        {
            _Inspector.TutorialImage2.sprite = spr;
            _Inspector.TutorialImage2.SetNativeSize();
        }

        public void SetVisibleDaydreamController(bool visible)
        {
            _Inspector.DaydreamController.SetActive(visible);
        }

        /// <summary>
        /// fAngle rotates the icon about the Z axis in degrees and replaces any earlier rotation;
        /// the default of 0 leaves it upright.
        /// </summary>
        public void SetDaydreamIcon(Sprite spr, float fAngle = 0f)
        {
            _Inspector.DaydreamIcon.sprite = spr;
            _Inspector.DaydreamIcon.SetNativeSize();
            _Inspector.DaydreamIcon.rectTransform.localEulerAngles = new Vector3(0f, 0f, fAngle);
        }
        public void SetDaydreamMovement(bool visible)
        {
            _Inspector.DaydreamMovement.SetActive(visible);
        }
        public void SetDaydreamBooster(bool visible)
        {
            _Inspector.DaydreamBooster.SetActive(visible);
        }
        #endregion
    }
}
