namespace TELRATO
{
    /// <summary>
    /// Control scheme of the mobile game (the option value ControlType). Analog is the default.
    /// PressStart and Press are the skill input values 100 and 101 that InputProcess receives.
    /// </summary>
    public enum EInputType
    {
        Analog = 0,
        Classic,
        Keyboard,
        TouchCamera,
        XBoxGamepad,
        PSGamepad,
        SamsungGamepad,
        SteelSeries,

        PressStart = 100,
        Press = 101,
    }
}
