using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// The game's log calls, written to Unity's log.
    /// </summary>
    public static class LOG
    {
        public static void Error(string message)
        {
            Debug.LogError(message);
        }
    }

    public static class DEBUG
    {
        public static void Assert(bool condition)
        {
            Debug.Assert(condition);
        }
    }
}
