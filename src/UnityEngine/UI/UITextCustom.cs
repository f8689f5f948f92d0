/*
 * A Text that can size its own RectTransform to its preferred width and height, and can take its
 * text from the language table by m_StringIndex. As an ILayoutSelfController, it is called by the
 * layout system: SetLayoutHorizontal and SetLayoutVertical drive the rect size on the enabled
 * axes. SetDirty requests a rebuild whenever the text, the fit flags, the size or the enabled
 * state change. Localized text is loaded once in Update after the table's language exists.
 * UpdateText is also registered with the language manager.
 */
using TELRATO;
using UnityEngine;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Custom/Text", 10)]
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    public class UITextCustom : Text, ILayoutSelfController
    {
        [SerializeField]
        protected bool m_HorizontalFit = false;

        [SerializeField]
        protected bool m_VerticalFit = false;

        [System.NonSerialized]
        private RectTransform m_Rect;

        /// <summary>
        /// Marks the fitted sizeDelta axes as driven so the inspector locks them; it is cleared on
        /// disable and before each horizontal pass.
        /// </summary>
        private DrivenRectTransformTracker m_Tracker;

        public bool horizontalFit
        {
            get { return m_HorizontalFit; }
            set
            {
                m_HorizontalFit = value;
                SetDirty();
            }
        }

        public bool verticalFit
        {
            get { return m_VerticalFit; }
            set
            {
                m_VerticalFit = value;
                SetDirty();
            }
        }

        private RectTransform rectTransform
        {
            get
            {
                if (m_Rect == null)
                {
                    m_Rect = GetComponent<RectTransform>();
                }

                return m_Rect;
            }
        }

       /// <summary>
       /// Used for the language Text.
       /// </summary>
        [SerializeField]
        protected int m_StringIndex;
        /// <summary>
        /// Set after the first UpdateText so that Update stops polling; an index of 0 means the
        /// text is not localized.
        /// </summary>
        protected bool m_bInit = false;

        protected override void Start()
        {
            TELRATO.Singleton<TELRATO.Languages.LanguageManager>.instance.RegistLanguage(UpdateText);
        }

        private void Update()
        {
            if(m_bInit) { return;}
            if(m_StringIndex == 0) {return;}
            if(TELRATO.Singleton<TableManager>.instance.language == null) {return;}
            UpdateText();
            m_bInit = true;
        }
        public override string text
        {
            get
            {
                return base.text;
            }
            set
            {
                // Marks the layout for rebuild so a fitted rect follows the new preferred size.
                SetDirty();
                base.text = value;
            }
        }
        
        private void UpdateText()
        {
            if (m_StringIndex == 0) { return; }
            text = TELRATO.Singleton<TableManager>.instance.language.GetLanguage(m_StringIndex);  
        }
        

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnDisable()
        {
            m_Tracker.Clear();
            // Marking the rect after releasing the driven axes lets the parent layout recompute
            // without the size this component had imposed.
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            SetDirty();
        }

        public virtual void SetLayoutHorizontal()
        {
            // Clearing here also drops the vertical drive; the layout system runs the horizontal
            // pass first, so SetLayoutVertical adds it back.
            m_Tracker.Clear();

            if (!m_HorizontalFit)
                return;

            m_Tracker.Add(this, rectTransform, DrivenTransformProperties.SizeDeltaX);
            // GetPreferredSize reads m_Rect, which the rectTransform property has already filled
            // on the line above; axis 0 is horizontal and 1 is vertical.
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, LayoutUtility.GetPreferredSize(m_Rect, 0));
        }

        public virtual void SetLayoutVertical()
        {
            if (!m_VerticalFit)
                return;

            m_Tracker.Add(this, rectTransform, DrivenTransformProperties.SizeDeltaY);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, LayoutUtility.GetPreferredSize(m_Rect, 1));
        }

        protected void SetDirty()
        {
            // Inactive or disabled instances skip the rebuild; OnEnable calls this again once the
            // component is active.
            if (!IsActive()) return;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }
    }
}
