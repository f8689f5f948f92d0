/*
 * When this component wakes, it has the campaign manager singleton set the episode, stage and
 * difficulty.
 */
using UnityEngine;

namespace TELRATO
{
    public class LoadInGameUI : MonoBehaviour
    {
        void Awake()
        {
            Singleton<CampaignManager>.instance.SetEpisodeStageDifficulty();
        }
    }
}
