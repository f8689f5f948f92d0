using TELRATO.Input.Command;

namespace TELRATO.Input
{
    /// <summary>
    /// Keeps the commands that observe one input source.
    /// </summary>
    public interface ISubject
    {
        void RegisterObserver(ICommand observer);
        void RemoveObserver(ICommand observer);
        void ClearObserver();
    }
}
