/*
 * Two public float settings on a Unity component, with no behaviour.
 */
using UnityEngine;

namespace TELRATO
{
	public class BomberData : MonoBehaviour
	{
		public float _EndPointHeight;
		public float _MinDirectionDistance;
	}
}
