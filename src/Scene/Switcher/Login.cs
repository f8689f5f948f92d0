namespace TELRATO.Scene.Switcher
{
    /// <summary>
    /// Scene-switch state for the account login screen: the lobby's switch, loading the "Login"
    /// scene.
    /// </summary>
    public class Login : Lobby
    {
        public Login(EType sceneType) : base(sceneType, "Login")
        {
        }
    }
}
