/*
 * Opens the PvP unit-change panel and slows game time to one tenth.
 */
using UnityEngine;

namespace TELRATO
{
    public class PvPChangeButtonUI : MonoBehaviour
    {
        public void OnClick()
        {
            InGameUI.pvpchangeui.SetActive(true);

            Time.timeScale = 0.1f;
        }
    }
}
