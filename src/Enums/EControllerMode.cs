namespace TELRATO
{
    /// <summary>
    /// Saved controller mode (UserElem.controllerMode). AUTO is 0; the other values are
    /// the TELRATO.Input.Device.EType values.
    /// </summary>
    public enum EControllerMode
    {
        AUTO = 0,
    }
}
