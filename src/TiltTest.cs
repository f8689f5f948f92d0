/*
 * Reads the accelerometer's x, shows it and a roll angle in UI text, and rolls the object to
 * match.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class TiltTest : MonoBehaviour
	{
		public bool FullTiltUse;

		public Text BaseText;
		public Text FullText;

		public float fullTiltAngle = 20;

		private Vector3 vZero = Vector3.zero;

		// Use this for initialization
		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
			Vector3 accel = UnityEngine.Input.acceleration - vZero;

			string text = "acceX : " + accel.x;

			// Asin takes x as a sine; values outside -1..1 give NaN.
			float BaseAngle = Mathf.Asin(accel.x) * Mathf.Rad2Deg;

			float rollValue = accel.x;
			if (FullTiltUse)
			{
				// Full-tilt mode scales so that fullTiltAngle degrees means roll 1: 10 degrees /
				// 20 gives 0.5.
				rollValue = BaseAngle / fullTiltAngle;
				rollValue = Mathf.Clamp(rollValue, -1.0f, 1.0f);
				string roll = "\nRoll : " + rollValue;
				text += roll;

				float FullAngle = Mathf.Asin(rollValue) * Mathf.Rad2Deg;
				text += "\nAngle : " + FullAngle;
				FullText.text = text;
			}
			else
			{
				text += "\nAngle : " + BaseAngle;
				BaseText.text = text;
			}

			// (0,0,-0.5,1) normalises to about 53 degrees about z; the Lerp moves 10% of the way
			// each frame.
			Quaternion deviceRoate = new Quaternion(0, 0, -rollValue, 1);
			deviceRoate = Quaternion.Lerp(transform.rotation, deviceRoate, 0.1f);
			transform.rotation = deviceRoate;
		}
	}
}
