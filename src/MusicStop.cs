/*
 * Fades out the background music over FadeOutTime, then finishes.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO StagePresentation")]
	public class MusicStop : ActionTask {

		public BBParameter<float> FadeOutTime;

		protected override void OnExecute(){
		
			// Tests the parameter object, not its value.
			if (FadeOutTime != null)
			{
				TELRATO.SoundManager.instance.FadeOutBGM(FadeOutTime.value);
			}
			EndAction();
		}
	}
}
