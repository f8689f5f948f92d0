// Stand-in for NodeCanvas's blackboard (NodeCanvas.Framework): named variables that BBParameters read and write.
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public interface IBlackboard
    {
        T GetValue<T>(string varName);
        void SetValue(string varName, object value);
    }

    public class Blackboard : MonoBehaviour, IBlackboard
    {
        private readonly Dictionary<string, object> _variables = new Dictionary<string, object>();

        /// A missing variable, or one holding another type, reads as default(T).
        public T GetValue<T>(string varName)
        {
            object value;
            if (varName != null && _variables.TryGetValue(varName, out value) && value is T)
            {
                return (T)value;
            }
            return default(T);
        }

        /// Adds the variable when it does not exist yet.
        public void SetValue(string varName, object value)
        {
            _variables[varName] = value;
        }
    }
}
