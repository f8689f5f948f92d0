/*
 * Presents four adjustable values (forward, backward, right and boost), each with an Up button, a
 * Down button and a numeric label. Awake wires each button to a private handler that only invokes
 * the matching public Action. The owner of the panel changes the value and writes it back through
 * a Set or Update text method. The back button works the same way through _backBtn, and the panel
 * holds no values of its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_Deadzone : TELRATO.UI.Panel
    {
        /// <summary>
        /// The click handlers below invoke these callbacks directly, so each must be assigned
        /// before its button is clicked.
        /// </summary>
        public Action _forwardUpBtn;
        public Action _forwardDownBtn;
        public Action _backwardUpBtn;
        public Action _backwardDownBtn;
        public Action _rightUpBtn;
        public Action _rightDownBtn;
        public Action _boostUpBtn;
        public Action _boostDownBtn;
        public Action _backBtn;

        /// <summary>
        /// One adjustable value: a pair of step buttons plus the label that shows the value.
        /// </summary>
        [Serializable]
        public class Plus
        {
            public Button Up;
            public Button Down;
            public Text Number;
        }

        [Serializable]
        public class Inspector
        {
            public Plus _forward;
            public Plus _backward;
            public Plus _right;
            public Plus _boost;
            public Button _back;
        }
        [SerializeField]
        [Header("Panel_Deadzone")]
        private Inspector _inspector = new Inspector();

        public float PositionOffset = 450.0f;

        /// <summary>
        /// Every Plus entry and each of its buttons must be assigned in the inspector, because each
        /// one is dereferenced here.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            _inspector._forward.Down.onClick.AddListener(OnForwardDown);
            _inspector._backward.Down.onClick.AddListener(OnBackwardDown);
            _inspector._right.Down.onClick.AddListener(OnRightDown);
            _inspector._boost.Down.onClick.AddListener(OnBoostDown);
            _inspector._forward.Up.onClick.AddListener(OnForwardUp);
            _inspector._backward.Up.onClick.AddListener(OnBackwardUp);
            _inspector._right.Up.onClick.AddListener(OnRightUp);
            _inspector._boost.Up.onClick.AddListener(OnBoostUp);
            _inspector._back.onClick.AddListener(OnBack);
        }

        void OnForwardUp()
        {
            _forwardUpBtn();
        }

        void OnForwardDown()
        {
            _forwardDownBtn();
        }

        void OnBoostUp()
        {
            _boostUpBtn();
        }

        void OnBoostDown()
        {
            _boostDownBtn();
        }

        void OnRightUp()
        {
            _rightUpBtn();
        }

        void OnRightDown()
        {
            _rightDownBtn();
        }

        void OnBackwardUp()
        {
            _backwardUpBtn();
        }

        void OnBackwardDown()
        {
            _backwardDownBtn();
        }

        void OnBack()
        {
            _backBtn();
        }

        /// <summary>
        /// Formats with two decimals, so for example 1.234 shows as 1.23 and 2 shows as 2.00.
        /// </summary>
        public void SetBoostText(float value)
        {
            _inspector._boost.Number.text = string.Format("{0:F2}", value);
        }
        public void SetRightText(float value)
        {
            _inspector._right.Number.text = string.Format("{0:F2}", value);
        }
        public void SetForwardText(float value)
        {
            _inspector._forward.Number.text = string.Format("{0:F2}", value);
        }
        public void SetBackwardText(float value)
        {
            _inspector._backward.Number.text = string.Format("{0:F2}", value);
        }
        /// <summary>
        /// The Update methods write the same labels in the same format as the Set methods.
        /// </summary>
        public void UpdateForwardText(float value)
        {
            _inspector._forward.Number.text = string.Format("{0:F2}", value);
        }
        public void UpdateBackwardText(float value)
        {
            _inspector._backward.Number.text = string.Format("{0:F2}", value);
        }
        public void UpdateBoostText(float value)
        {
            _inspector._boost.Number.text = string.Format("{0:F2}", value);
        }
        public void UpdateRightText(float value)
        {
            _inspector._right.Number.text = string.Format("{0:F2}", value);
        }

    }
}
