/*
 * Both buttons on this restart prompt do the same thing: each clears the mission manager,
 * whichever answer is chosen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class ResultPageRestart : MonoBehaviour
    {

        public Button _btnNo;
        public Button _btnYes;

        public void OnButtonNo()
        {
            Singleton<MissionManager>.instance.Clear();
        }

        public void OnButtonYes()
        {
            Singleton<MissionManager>.instance.Clear();
        }
    }
}
