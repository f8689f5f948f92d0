/*
 * An index paired with a float value, ordered by value through Compare.
 */
using UnityEngine;

namespace TELRATO
{
	// 이펙트 확률,
	internal class ProbabilityItem
	{
		public int index;
		public float value;
		
		public static int Compare(ProbabilityItem lhs, ProbabilityItem rhs)
		{
			// Equal values also return +1.
			if (lhs.value < rhs.value)
			{
				return -1;
			}
			
			return +1;
		}
	}
}
