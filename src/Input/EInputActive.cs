namespace TELRATO.Input
{
    /// <summary>
    /// Values passed to InvokeFunction.InputProcess(int): 100 when a skill button goes down, 101
    /// when it comes up.
    /// </summary>
    public static class EInputActive
    {
        public const int TouchDown = 100;
        public const int TouchUp = 101;
    }
}
