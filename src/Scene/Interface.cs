namespace TELRATO.Scene
{
    /// <summary>
    /// What the scene manager runs on the current scene: Enter after a switch, Execute each frame,
    /// Exit before the next switch.
    /// </summary>
    public interface Interface
    {
        void Enter();
        void Execute();
        void Exit();
    }
}
