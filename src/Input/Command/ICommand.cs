/*
 * Abstract input command keyed by _keyValue, run with an intensity and optionally reset.
 */
namespace TELRATO.Input.Command
{
    public abstract class ICommand
    {
        public int _keyValue = 0;

        public ISubject inputSubject = null;

        public abstract void Execute(float intensity);

        public virtual void Reset()
        {

        }
    }
}
