namespace TELRATO
{
    /// <summary>
    /// Steps of an auto-target marker's animation, in the order they run.
    /// </summary>
    public enum EAniState
    {
        Ready,
        Find,
        Rotation,
        Scale,
        End,
    }
}
