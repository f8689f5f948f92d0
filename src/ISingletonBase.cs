/*
 * Declares an interface whose implementers provide a single parameterless Release method.
 */
using UnityEngine;

namespace TELRATO
{
    public interface ISingletonBase
    {
        void Release();
    }
}
