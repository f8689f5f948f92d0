// Stand-in for Unity's engine (UnityEngine.UI, .EventSystems): UI components; plain until the object model they rest on is in.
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

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour { }
    public class Text : Graphic { }
    public class Image : Graphic { }
    public class RawImage : Graphic { }
    public class Selectable : EventSystems.UIBehaviour { }
    public class Button : Selectable { }
    public class Toggle : Selectable { }
    public class ToggleGroup : EventSystems.UIBehaviour { }
    public class Slider : Selectable { }
    public class InputField : Selectable { }
    public class ScrollRect : EventSystems.UIBehaviour { }
    public class CanvasScaler : EventSystems.UIBehaviour { }
    public class GraphicRaycaster : EventSystems.UIBehaviour { }
    public class Shadow : EventSystems.UIBehaviour { }
}
