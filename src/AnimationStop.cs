/*
 * NodeCanvas action that stops the Animation on the object in _object, switches that component off
 * and finishes in one step.
 */
using UnityEngine;
using NodeCanvas;
using NodeCanvas.Framework;
using ParadoxNotion.Design;


namespace TELRATO
{
	/// <summary>
	/// 오브젝트의 애니메이션을 중지 시킨다.
	/// </summary>
	[Category("★ TELRATO StagePresentation")]
	public class AnimationStop : ActionTask
	{
		public BBParameter<GameObject> _object;

		protected override void OnExecute()
		{
			Animation animation = _object.value.GetComponent<Animation>();
			animation.Stop();

			if( animation.enabled )
				animation.enabled = false;

			// The task ends in the same call it started, so it never stays running.
			EndAction();
		}

	}
}
