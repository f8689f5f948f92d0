/*
 * Carries the data for one auto-aim candidate and orders candidates nearest first.
 */
using UnityEngine;
namespace TELRATO
{
	public class AutoTargetData
	{
		public float Distance;

		public float Angle;

		public Unit Target;

		public Vector3 ScreenPos = default(Vector3);

		public EAniState AniState;

		public int ItemIndex;

		public float Deltatime;

		public int InstanceID;

		public Quaternion HMDRoll = Quaternion.identity;

		public int[] AutoTargetTypes = new int[3];

		/// <summary>
		/// Orders by ascending Distance and returns 0 for equal distances, so it fits List.Sort as
		/// a comparison.
		/// </summary>
		public static int Compare(AutoTargetData src, AutoTargetData dest)
		{
			int result = 0;
			if (src.Distance > dest.Distance)
			{
				result = 1;
			}
			else if (src.Distance < dest.Distance)
			{
				result = -1;
			}
			return result;
		}

		public void AddType(int type)
		{
			// Types 1 to 3 map to slots 0 to 2; any other value throws IndexOutOfRangeException.
			int num = type - 1;
			if (this.AutoTargetTypes[num] == 1)
			{
				return;
			}
			this.AutoTargetTypes[num] = 1;
		}
	}
}
