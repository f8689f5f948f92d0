/*
 * Plain holder pairing a radius with a center point, both starting at zero.
 */
using UnityEngine;

namespace TELRATO
{
	public class BoundData
	{
		public float _fRadius = 0f;
		public Vector3 _vCenter = Vector3.zero;
	}
}
