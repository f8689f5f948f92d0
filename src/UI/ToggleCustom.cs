namespace UnityEngine.UI
{
    /// <summary>
    /// The game's toggle: a Toggle that also keeps the selection state the screens set by hand.
    /// </summary>
    public class ToggleCustom : Toggle
    {
        public bool toggleIsOn;
    }
}
