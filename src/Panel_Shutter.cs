/*
 * Switches a shutter overlay between GearVR, Daydream and Daydream arcade layouts, each Setup
 * method showing its own message and image and hiding every other group. A countdown follows:
 * StartCountDown swaps the active message for the countdown text, and SetCountValue writes the
 * number. Both pick the Daydream or arcade elements by the current input type. A Setup call should
 * come first so the matching group is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;
using TELRATO.Input.Device;

namespace TELRATO
{
    public class Panel_Shutter : Panel
    {
        [SerializeField]
        Inspector _inspector = new Inspector();

        /// <summary>
        /// Serializable holder, so the scene references are grouped under headers in the Unity
        /// inspector.
        /// </summary>
        [System.Serializable]
        public class Inspector
        {
            [Header( "[GearVR]" )]
            public Image _image;
            public Text _gearVrMsgTxt;

            [Header("[Daydream]")]
            public Text _daydreamMsgTxt;
            public Text _countDown;
            public Image _daydreamImg;

            [Header( "[Daydream Arcade]" )]
            public Text _daydreamArcadeMsgTxt;
            public Text _arcadeCountDown;
            public Image _arcadeImg;
        }

        public void SetupGearVR()
        {
            _inspector._image.gameObject.SetActive( true );
            _inspector._gearVrMsgTxt.gameObject.SetActive( true );

            _inspector._daydreamMsgTxt.gameObject.SetActive( false );
            _inspector._countDown.gameObject.SetActive( false );
            _inspector._daydreamImg.gameObject.SetActive( false );

            _inspector._daydreamArcadeMsgTxt.gameObject.SetActive(false);
            _inspector._arcadeCountDown.gameObject.SetActive(false);
            _inspector._arcadeImg.gameObject.SetActive(false);
        }

        public void SetupDaydream()
        {
            _inspector._image.gameObject.SetActive( false );
            _inspector._gearVrMsgTxt.gameObject.SetActive( false );

            _inspector._daydreamMsgTxt.gameObject.SetActive( true );
            // Countdown stays hidden until StartCountDown replaces the message with it.
            _inspector._countDown.gameObject.SetActive( false );
            _inspector._daydreamImg.gameObject.SetActive( true );

            _inspector._daydreamArcadeMsgTxt.gameObject.SetActive(false);
            _inspector._arcadeCountDown.gameObject.SetActive(false);
            _inspector._arcadeImg.gameObject.SetActive(false);
        }

        public void StartCountDown()
        {
            // Every input type other than Daydream, GearVR included, goes to the arcade elements.
            if(InputManager.instance.GetCurrentType() == EType.Daydream)
            {
                _inspector._daydreamMsgTxt.gameObject.SetActive(false);
                _inspector._countDown.gameObject.SetActive(true);
            }
            else
            {
                _inspector._daydreamArcadeMsgTxt.gameObject.SetActive(false);
                _inspector._arcadeCountDown.gameObject.SetActive(true);
            }
        }

        public void SetCountValue( int n )
        {
            if (InputManager.instance.GetCurrentType() == EType.Daydream)
            {
                // Only the number is written; the countdown is visible only if StartCountDown
                // already activated it.
                _inspector._countDown.text = n.ToString();
            }
            else
            {
                _inspector._arcadeCountDown.text = n.ToString();
            }
        }

        public void SetupDaydreamArcade()
        {
            _inspector._image.gameObject.SetActive(false);
            _inspector._gearVrMsgTxt.gameObject.SetActive(false);
            _inspector._daydreamMsgTxt.gameObject.SetActive(false);
            _inspector._countDown.gameObject.SetActive(false);
            _inspector._daydreamImg.gameObject.SetActive(false);
            _inspector._daydreamArcadeMsgTxt.gameObject.SetActive(true);
            _inspector._arcadeCountDown.gameObject.SetActive(false);
            _inspector._arcadeImg.gameObject.SetActive(true);
        }
    }
}
