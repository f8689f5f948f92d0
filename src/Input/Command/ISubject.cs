namespace TELRATO.Input.Command
{
    /// <summary>
    /// Keeps the commands that observe one input source.
    /// </summary>
    public interface ISubject
    {
        void RegisterObserver(ICommand observer);
    }
}
