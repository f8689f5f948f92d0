/*
 * Sets the assigned Animator's state parameter to 1, and does nothing when no Animator is
 * assigned.
 */
using UnityEngine;

namespace TELRATO
{
	public class Pilot : MonoBehaviour
	{
		[SerializeField]
		protected Animator				_animator;

		public Pilot()
		{
		}

		public void PlayStartDirecting()
		{
			if (_animator != null)
			{
				_animator.SetInteger("state", 1);
			}
		}
	}
}
