/*
 * Pressing Space clears the unit and resource managers, re-resolves the current campaign selection
 * and loads that stage's scene.
 */
using UnityEngine;

public class CampaignSelect : MonoBehaviour
{

  // Update is called once per frame
  void Update()
  {
    if (Input.GetKeyDown(KeyCode.Space))
    {
      TELRATO.Singleton<TELRATO.UnitManager>.instance.Clear();
      TELRATO.Singleton<TELRATO.ResourceManager>.instance.Clear();
      TELRATO.Singleton<TELRATO.CampaignManager>.instance.SetEpisodeStageDifficulty();
      TELRATO.Singleton<TELRATO.CampaignManager>.instance.LoadStageScene();
    }
  }

}
