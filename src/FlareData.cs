/*
 * Cycles through child transforms as flare spawn points. GetPosition returns the children in order
 * and wraps, and it restarts at zero if the child count changes, so three children yield 0, 1, 2,
 * 0.
 */
using UnityEngine;

namespace TELRATO
{
	public class FlareData : MonoBehaviour
	{
		public enum EType
		{
			Original = 0,
			FPSR,
			FRSP,
			PointLine,
		}

		public EType _Type;
		public float _OffsetDistance;
		public float _FireDelay = 0.05f;
		public int _Index;
		
		protected int _childCount;

		public Vector3 GetPosition()
		{
			if (_childCount != transform.childCount)
			{
				_childCount = transform.childCount;
				_Index = 0;
			}

			if (_Index == transform.childCount)
			{
				_Index = 0;
			}

			Vector3 result = transform.GetChild(_Index).position;
			_Index++;
			
			return result;
		}
	}
}
