/*
 * Keeps references to the cockpit's control pelvic object and a start UI panel, and hides that
 * panel as soon as the component wakes.
 */
namespace TELRATO
{
    using UnityEngine;

    public class CockpitLink : MonoBehaviour
    {
        public GameObject controlPelvic;
        public GameObject fxStartUIPanel;

        void Awake()
        {
            if (fxStartUIPanel != null)
                fxStartUIPanel.SetActive(false);
        }
    }
}
