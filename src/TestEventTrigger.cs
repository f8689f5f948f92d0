/*
 * Logs "Enter", "Exit", "Down" or "Up" followed by this GameObject's name whenever the matching
 * public handler is called, which shows which object receives each pointer event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TELRATO
{
    public class TestEventTrigger : MonoBehaviour
    {
        public void OnEnter()
        {
            Debug.Log("Enter " + name);
        }

        public void OnExit()
        {
            Debug.Log("Exit " + name);
        }

        public void OnDown()
        {
            Debug.Log("Down " + name);
        }

        public void OnUp()
        {
            Debug.Log("Up " + name);
        }
    }
}
