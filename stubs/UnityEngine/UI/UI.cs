// Stand-in for Unity's engine (UnityEngine.UI, .EventSystems, .Events): UI components that keep their values; events invoke their listeners.
namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public interface IEventSystemHandler { }
    public class EventSystem : UIBehaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public class UnityEventBase { }
    public class UnityEvent : UnityEventBase { }
    public abstract class UnityEvent<T0> : UnityEventBase { }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour { }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic { }
    public class Image : MaskableGraphic { }
    public class RawImage : MaskableGraphic { }
    public class Selectable : EventSystems.UIBehaviour { }
    public class Button : Selectable { }
    public class Toggle : Selectable { }
    public class ToggleGroup : EventSystems.UIBehaviour { }
    public class Slider : Selectable { }
    public class Scrollbar : Selectable { }
    public class InputField : Selectable { }
    public class ScrollRect : EventSystems.UIBehaviour { }
    public class CanvasScaler : EventSystems.UIBehaviour { }
    public class GraphicRaycaster : EventSystems.UIBehaviour { }
    public class Shadow : EventSystems.UIBehaviour { }
    public class Outline : Shadow { }
}
