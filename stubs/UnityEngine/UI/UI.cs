// Stand-in for Unity's engine (UnityEngine.UI): UI components that keep their values; clicks and changes invoke their events.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        private Color _color = new Color(1f, 1f, 1f, 1f);
        private Material _material;

        public virtual Color color { get { return _color; } set { _color = value; } }
        public bool raycastTarget { get; set; } = true;
        /// <summary>
        /// The getter gives null until a material is set; Unity's gives the graphic's default
        /// material instead.
        /// </summary>
        public virtual Material material { get { return _material; } set { _material = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        private string _text = "";

        public virtual string text { get { return _text; } set { _text = value ?? ""; } }
        public int fontSize { get; set; } = 14;

        // A plain estimate: half the font size per character, one font size per line.
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in _text.Split('\n'))
                {
                    widest = System.Math.Max(widest, line.Length * fontSize * 0.5f);
                }
                return widest;
            }
        }

        public virtual float preferredHeight
        {
            get { return _text.Split('\n').Length * (float)fontSize; }
        }
    }

    public class Image : Graphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public virtual float preferredWidth { get { return sprite == null ? 0f : sprite.rect.width; } }
        public virtual float preferredHeight { get { return sprite == null ? 0f : sprite.rect.height; } }

        /// <summary>
        /// The sprite's pixel size is used as it stands here, as in the preferred sizes above, and
        /// the anchors are left alone; Unity divides by the image's pixels per unit and sets
        /// anchorMax to anchorMin first.
        /// </summary>
        public override void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (sprite != null && rt != null)
            {
                rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        private bool _interactable = true;
        private Graphic _targetGraphic;

        public bool interactable { get { return _interactable; } set { _interactable = value; } }
        public SpriteState spriteState { get; set; }

        private Graphic targetGraphic
        {
            get
            {
                if (_targetGraphic == null)
                {
                    _targetGraphic = GetComponent<Graphic>();
                }
                return _targetGraphic;
            }
            set { _targetGraphic = value; }
        }

        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public virtual bool IsInteractable()
        {
            // Only the flag counts here; Unity's also turns false when an enclosing CanvasGroup
            // forbids interaction.
            return _interactable;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        // No transitions are drawn: pointer and selection events change nothing here.
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        private void Press()
        {
            if (IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }

        /// <summary>
        /// Any click presses here; Unity's button ignores clicks that are not the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Press();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleGroup _group;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (_group != null)
                {
                    _group.UnregisterToggle(this);
                }
                _group = value;
                if (_group != null && IsActive())
                {
                    _group.RegisterToggle(this);
                    if (_isOn)
                    {
                        _group.NotifyToggleOn(this);
                    }
                }
            }
        }

        public bool isOn
        {
            get { return _isOn; }
            set { Set(value); }
        }

        private void Set(bool value)
        {
            if (_isOn == value)
            {
                return;
            }
            _isOn = value;
            if (_group != null && IsActive())
            {
                if (_isOn || (!_group.AnyTogglesOn() && !_group.allowSwitchOff))
                {
                    _isOn = true;
                    _group.NotifyToggleOn(this);
                }
            }
            onValueChanged.Invoke(_isOn);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_group != null)
            {
                _group.RegisterToggle(this);
                if (_isOn)
                {
                    _group.NotifyToggleOn(this);
                }
            }
        }

        protected override void OnDisable()
        {
            if (_group != null)
            {
                _group.UnregisterToggle(this);
            }
            base.OnDisable();
        }

        private void InternalToggle()
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        /// <summary>
        /// As with Button, a click of any button toggles here, where Unity takes only the left one.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            InternalToggle();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [System.NonSerialized] private readonly List<Toggle> _toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        /// <summary>
        /// A toggle that is not registered in the group is accepted here; Unity throws an
        /// ArgumentException for it.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in _toggles.ToArray())
            {
                if (t != toggle)
                {
                    t.isOn = false;
                }
            }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!_toggles.Contains(toggle))
            {
                _toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            _toggles.Remove(toggle);
        }

        public bool AnyTogglesOn()
        {
            return _toggles.Exists(t => t.isOn);
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        private float _min;
        private float _max = 1f;
        private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get { return _min; } set { _min = value; Set(_value); } }
        public float maxValue { get { return _max; } set { _max = value; Set(_value); } }
        public virtual float value { get { return _value; } set { Set(value); } }

        // Clamped to the range; a change invokes onValueChanged.
        private void Set(float input)
        {
            float v = input;
            if (_min <= _max)
            {
                v = v < _min ? _min : (v > _max ? _max : v);
            }
            else
            {
                // A reversed range keeps the value between the two ends, unlike Unity's
                // Mathf.Clamp: with min 1, max 0 and input 0.5, the value stays 0.5 here but
                // becomes 1 in Unity.
                v = v < _max ? _max : (v > _min ? _min : v);
            }
            if (v == _value)
            {
                return;
            }
            _value = v;
            onValueChanged.Invoke(v);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        private Vector2 _normalizedPosition;

        public RectTransform content { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        // Kept as set; a change invokes onValueChanged. No content moves.
        private Vector2 normalizedPosition
        {
            get { return _normalizedPosition; }
            set
            {
                if (value.x == _normalizedPosition.x && value.y == _normalizedPosition.y)
                {
                    return;
                }
                _normalizedPosition = value;
                onValueChanged.Invoke(value);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return _normalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, _normalizedPosition.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return _normalizedPosition.y; }
            set { normalizedPosition = new Vector2(_normalizedPosition.x, value); }
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData) { }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class InputField : Selectable
    {
        private string _text = "";

        public string text { get { return _text; } set { _text = value ?? ""; } }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }
}
