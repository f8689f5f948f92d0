/*
 * Holds references to every PvP sub-panel and exposes the live instance through a static field
 * that Awake sets and OnDestroy clears.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class PvPPanelUI : MonoBehaviour
    {
        public PvPTimeIDPanelUI _pvpTimeIDPanelUI               = null;
        public PvPHPPanelUI _pvpHPPanelUI                       = null;
        public PvPKillInfoUI _pvpKillInfoUI                     = null;
        public PvPChangeButtonUI _pvpChangeButtonUI             = null;
        public PvPMatchBeginsUI _pvpMatchBeginsUI               = null;
        public PvPChangeUI _pvpChangeUI                         = null;
        public PvPCompleteDefeatUI _pvpCompleteDefeatUI         = null;
        public PvPResultUI _pvpResultUI                         = null;

        /// <summary>
        /// Null before Awake runs and after the panel is destroyed.
        /// </summary>
        public static PvPPanelUI _instance = null;

        void Awake()
        {
            _instance = this;
        }

        void OnDestroy()
        {
            _instance = null;
        }

        // Use this for initialization
        void Init()
        {

        }

        /// <summary>
        /// Calls GameObject.SetActive only when the state actually changes; the other PvP panels
        /// use the same pattern.
        /// </summary>
        public void SetActive(bool bActive)
        {
            if (gameObject.activeSelf != bActive)
            {
                gameObject.SetActive(bActive);
            }
        }
    }
}
