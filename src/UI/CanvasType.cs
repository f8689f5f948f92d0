namespace TELRATO.UI
{
    /// <summary>
    /// Canvas a panel is attached to; Base picks it from the panel name's suffix.
    /// </summary>
    public enum CanvasType
    {
        eSSO,
        eSSC,
        eWS,
        eFSSC,
        eCanvas,
        eCURVED,
        eCURVED2,
        eLOADINGUI,
    }
}
