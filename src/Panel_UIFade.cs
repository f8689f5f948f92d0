/*
 * Plays the alpha curve entry at _fadeInIndex or _fadeOutIndex, both set in the inspector, passing
 * null as the second argument.
 */
using UnityEngine;

namespace TELRATO
{
	public class Panel_UIFade : UI.Panel
	{

		[SerializeField]
		private UIAlphaCurve _alphaCurve = null;

		[SerializeField]
		private int _fadeInIndex = 0;

		[SerializeField]
		private int _fadeOutIndex = 1;

		public void FadeIn()
		{
			_alphaCurve.Play(_fadeInIndex, null);
		}

		public void FadeOut()
		{
			_alphaCurve.Play(_fadeOutIndex, null);
		}

	}
}
