namespace UnityEngine.UI
{
    /// <summary>
    /// The game's toggle group, put on scroll lists so one weapon button is on at a time.
    /// </summary>
    public class ToggleGroupCustom : ToggleGroup
    {
    }
}
