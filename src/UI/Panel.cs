/*
 * Relays Unity's frame messages and UIManager's input to delegates held in public fields. Start,
 * Update, LateUpdate and OnPreRender each call their Action only when it is set. Each input
 * method, OnOK through OnSwipeY, returns its Func's result, or true when that Func is null. Update
 * runs the virtual UpdateProcess hook first and then _onUpdate. Awake caches the object in
 * _gameObject, and the canvas transform given to SetCanvasRectTransform is kept for subclasses.
 * The remaining methods select the default control, play the click sound and move the panel within
 * its parent's child order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO.UI
{
    /// <summary>
    /// Component on every UI panel. UIManager sends input to it; it hands input and the frame
    /// calls to the Base that loaded it, through the callbacks that Base sets.
    /// </summary>
    public class Panel : MonoBehaviour
    {
        /// <summary>
        /// Awake overwrites this with the component's own object, so an inspector value does not
        /// survive; an Awake override that skips base.Awake leaves the serialized value in place.
        /// </summary>
        public GameObject _gameObject;
        public Selectable _selectable;
        public Action _onLast;

        public Action _onStart;
        public Action _onUpdate;
        public Action _onLateUpdate;
        public Action _onPreRender;

        public Func<bool> _funcOK;
        public Func<bool> _funcOkUp;
        public Func<bool> _funcBack;
        public Func<bool> _funcHelp;
        public Func<bool> _funcHelpUp;
        public Func<bool> _funcPageUp;
        public Func<bool> _funcPageDown;
        public Func<float, bool> _funcSlideX;
        public Func<float, bool> _funcSlideY;
        public Func<float, bool> _funcSwipeX;
        public Func<float, bool> _funcSwipeY;

        /// <summary>
        /// Null until SetCanvasRectTransform is called; only subclasses can read it.
        /// </summary>
        protected RectTransform _canvasRectTransform;

        public virtual void Awake()
        {
            _gameObject = gameObject;
        }

        /// <summary>
        /// Unity calls Start once, before the first Update after the component is enabled, so
        /// _onStart must be set before then or it never runs.
        /// </summary>
        public virtual void Start()
        {
            if (_onStart != null)
            {
                _onStart();
            }
        }

        void Update()
        {
            // Subclass per-frame work in UpdateProcess runs before the _onUpdate callback in every
            // frame.
            UpdateProcess();
            if (_onUpdate != null)
            {
                _onUpdate();
            }
        }

        void LateUpdate()
        {
            if (_onLateUpdate != null)
            {
                _onLateUpdate();
            }
        }

        void OnPreRender()
        {
            // With the built-in render pipeline, Unity sends OnPreRender only to scripts on a
            // Camera's object, so _onPreRender fires only on such a panel.
            if (_onPreRender != null)
            {
                _onPreRender();
            }
        }

        public virtual void UpdateProcess()
        {
        }

        public void SetCanvasRectTransform(RectTransform canvasRectTransform)
        {
            _canvasRectTransform = canvasRectTransform;
        }

        /// <summary>
        /// Selects the panel's default control, if it has one.
        /// </summary>
        public void SelectableBaseObj()
        {
            if (_selectable != null)
            {
                _selectable.Select();
            }
        }

        public void OnClickSound()
        {
            // There are no null checks here, so UIManager.instance, its resources and the click
            // source must all exist or this throws.
            UIManager.instance._uiResources._click.OncePlay();
        }

        public void GoLastSibling()
        {
            // Among siblings the last child is drawn on top, so this raises the panel over the
            // others; GoFirstSibling puts it beneath them.
            transform.SetAsLastSibling();
        }

        public void GoFirstSibling()
        {
            transform.SetAsFirstSibling();
        }

        // Input from UIManager. Each returns false when the panel consumed it; a panel with no
        // handler passes it on.
        public bool OnOK()
        {
            return (_funcOK != null) ? _funcOK() : true;
        }

        public bool OnOkUp()
        {
            return (_funcOkUp != null) ? _funcOkUp() : true;
        }

        public bool OnBack()
        {
            return (_funcBack != null) ? _funcBack() : true;
        }

        public bool OnHelp()
        {
            return (_funcHelp != null) ? _funcHelp() : true;
        }

        public bool OnHelpUp()
        {
            return (_funcHelpUp != null) ? _funcHelpUp() : true;
        }

        public bool OnPageUp()
        {
            return (_funcPageUp != null) ? _funcPageUp() : true;
        }

        public bool OnPageDown()
        {
            return (_funcPageDown != null) ? _funcPageDown() : true;
        }

        public bool OnSlideX(float intensity)
        {
            return (_funcSlideX != null) ? _funcSlideX(intensity) : true;
        }

        public bool OnSlideY(float intensity)
        {
            return (_funcSlideY != null) ? _funcSlideY(intensity) : true;
        }

        public bool OnSwipeX(float intensity)
        {
            return (_funcSwipeX != null) ? _funcSwipeX(intensity) : true;
        }

        public bool OnSwipeY(float intensity)
        {
            return (_funcSwipeY != null) ? _funcSwipeY(intensity) : true;
        }
    }
}
