namespace TELRATO
{
    /// <summary>
    /// Phases of a gamepad motor. End is 0, so a motor idles until a vibration starts it.
    /// </summary>
    public enum ECycleType
    {
        End = 0,
        Init,
        TransitionToMiddle,
        Middle,
        TransitionToFinal,
        Final,
    }
}
