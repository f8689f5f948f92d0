namespace TELRATO.Scene
{
    /// <summary>
    /// Scene kinds the switcher moves between.
    /// </summary>
    public enum EType
    {
        None,
        Intro,
        Login,
        Lobby,
        Cutscene,
        CampaignPlay,
        PVPPlay,
        ReStart,
    }
}
