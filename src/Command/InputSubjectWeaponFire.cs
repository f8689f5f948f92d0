/*
 * Keeps an ordered list of command observers, so weapon-fire commands can register themselves and
 * be looked up later by key value.
 */
using System.Collections.Generic;
using TELRATO.Input;
using TELRATO.Input.Command;

namespace TELRATO.Command
{
    public class InputSubjectWeaponFire : ISubject
    {
        private readonly List<ICommand> observerList = new List<ICommand>();

        /// <summary>
        /// There is no duplicate check, so the same command can be added twice.
        /// </summary>
        public void RegisterObserver(ICommand observer)
        {
            observerList.Add(observer);
        }

        /// <summary>
        /// Removes only the first occurrence; an observer that was never registered is ignored.
        /// </summary>
        public void RemoveObserver(ICommand observer)
        {
            var index = observerList.IndexOf(observer);
            if (index >= 0)
            {
                observerList.RemoveAt(index);
            }
        }

        public void ClearObserver()
        {
            observerList.Clear();
        }

        /// <summary>
        /// Returns the first registered observer whose _keyValue equals the key, or null when none
        /// does.
        /// </summary>
        public ICommand FindObserver(ECommand keyValue)
        {
            var count = observerList.Count;
            for (int i = 0; i < count; ++i)
            {
                var observer = observerList[i];
                if (observer._keyValue == (int)keyValue)
                {
                    return observer;
                }
            }
            return null;
        }
    }
}
