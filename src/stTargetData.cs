/*
 * Plain holder pairing a unit with a distance and angle value.
 */
using UnityEngine;

namespace TELRATO
{
	internal class stTargetData
	{
		public TELRATO.Unit pUnit;

		public float fDistance;
		public float fAngle;
	}
}
