/*
 * Declares a Panel subclass that adds no fields or behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Panel_CampaignTitleMenu : TELRATO.UI.Panel  
	{
	}
}
