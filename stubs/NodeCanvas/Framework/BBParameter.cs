// Stand-in for NodeCanvas's task parameters (NodeCanvas.Framework): a value kept in place, or read from and written to the blackboard variable it names.
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class BBParameter
    {
        /// The blackboard variable this parameter is bound to; empty means the value is kept in place.
        public string name { get; set; }

        public IBlackboard bb { get; set; }

        protected bool useBlackboard
        {
            get { return !string.IsNullOrEmpty(name) && bb != null; }
        }
    }

    public class BBParameter<T> : BBParameter
    {
        private T _value;

        public BBParameter() { }

        public BBParameter(T value)
        {
            _value = value;
        }

        public T value
        {
            get { return useBlackboard ? bb.GetValue<T>(name) : _value; }
            set
            {
                if (useBlackboard)
                {
                    bb.SetValue(name, value);
                }
                else
                {
                    _value = value;
                }
            }
        }

        /// A destroyed engine object counts as null, as it does for the engine's own comparisons.
        public bool isNull
        {
            get
            {
                object v = value;
                if (v is Object)
                {
                    return (Object)v == null;
                }
                return v == null;
            }
        }

        public static implicit operator BBParameter<T>(T value)
        {
            return new BBParameter<T>(value);
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(name))
            {
                return "$" + name;
            }
            return isNull ? "NULL" : value.ToString();
        }
    }
}
