/*
 * MonoBehaviour component whose Awake hook has an empty body.
 */
using UnityEngine;

namespace TELRATO
{
    public class SingletonManager : MonoBehaviour
    {
        private void Awake()
        {
        }
    }
}
