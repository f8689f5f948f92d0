namespace TELRATO
{
    /// <summary>
    /// Steps of a screen change, in the order they run.
    /// </summary>
    public enum EChangeEffStep
    {
        none,
        bgFadeOut,
        slideOutEff,
        slideInEff,
        bgFadeIn,
        stop,
    }
}
