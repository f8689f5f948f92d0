using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
    /// <summary>
    /// Serializable sprite set for custom buttons. Beyond highlighted, pressed and disabled, it
    /// adds two selected-on sprites.
    /// </summary>
    [Serializable]
    public struct SpriteStateCustom
    {
        /// <summary>
        /// FormerlySerializedAs loads data saved under the older field names, so existing scenes
        /// and prefabs keep their sprites after a rename. Both old names map into this one field.
        /// </summary>
        [SerializeField, FormerlySerializedAs("highlightedSprite"), FormerlySerializedAs("m_SelectedSprite")]
        private Sprite m_HighlightedSprite;

        [FormerlySerializedAs("pressedSprite"), SerializeField]
        private Sprite m_PressedSprite;

        [FormerlySerializedAs("disabledSprite"), SerializeField]
        private Sprite m_DisabledSprite;

        [SerializeField, FormerlySerializedAs("selectedOnSprite")]
        private Sprite m_SelectedOnSprite;

        [SerializeField, FormerlySerializedAs("selectedOnHighlightedSprite")]
        private Sprite m_SelectedOnHighlightedSprite;

        /// <summary>
        /// Get or set the highlighted sprite.
        /// </summary>
        public Sprite highlightedSprite { get { return m_HighlightedSprite; } set { m_HighlightedSprite = value; } }

        /// <summary>
        /// Get or set the pressed sprite.
        /// </summary>
        public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }

        /// <summary>
        /// Get or set the disabled sprite.
        /// </summary>
        public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }

        /// <summary>
        /// Get or set the selectedOnSprite.
        /// </summary>
        public Sprite selectedOnSprite { get { return m_SelectedOnSprite; } set { m_SelectedOnSprite = value; } }

        /// <summary>
        /// Get or set the selectedOnHighlightedSprite.
        /// </summary>
        public Sprite selectedOnHighlightedSprite { get { return m_SelectedOnHighlightedSprite; } set { m_SelectedOnHighlightedSprite = value; } }
    }
}
