/*
 * Component whose active property reads and sets its GameObject's own active state.
 */
using UnityEngine;

namespace TELRATO
{
    public class SetActive : MonoBehaviour {

        public bool active
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }
    }
}
