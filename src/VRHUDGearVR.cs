/*
 * Holds the Gear VR HUD references for the weapon and booster gauges, set in the inspector.
 * SetActive only shows or hides GroupObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	[System.Serializable]
	public class VRHUDGearVR
	{
		public GameObject GroupObject;

		[Header("[Weapon State]")]
		public Image RocketGauge;
		public Image GunGauge;

		[Header("[Booster State]")]
		public GameObject	BoosterObject;
		public Image BoosterGauge;
		public float BoostHideTime = 3f;
		public UIAlphaCurve AlphaCurve;

		public void SetActive( bool bActive )
		{
			GroupObject.SetActive( bActive );
		}
	}
}
