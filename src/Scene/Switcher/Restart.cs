namespace TELRATO.Scene.Switcher
{
    /// <summary>
    /// Scene-switch state that starts the game over: the lobby's switch, loading the init scene
    /// "vr_sceneinit" again.
    /// </summary>
    public class Restart : Lobby
    {
        public Restart(EType sceneType) : base(sceneType, "vr_sceneinit")
        {
        }
    }
}
