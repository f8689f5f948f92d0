namespace TELRATO
{
    /// <summary>
    /// Clip index of the menus' animation curve player: (int)Show, (int)Hide.
    /// </summary>
    public enum EAnimaState
    {
        Show,
        Hide,
    }
}
