/*
 * Hands SoundManager.CrossFadeAudioClip a fade-out time, then a sub clip and a next clip, each
 * with its own delay and fade-in. Both clips are named after their prefabs. If either prefab is
 * null nothing is requested, and the task finishes at once either way.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO StagePresentation")]
	public class MusicPlayChangeAfterTemporaryInsertion : ActionTask {

		public BBParameter<float> FadeOutTime;
		public BBParameter<float> SubDelayTime;
		public BBParameter<GameObject> SubAudioPrefab;
		public BBParameter<float> SubFadeInTime;
		public BBParameter<float> NextDelayTime;
		public BBParameter<GameObject> NextAudioPrefab;
		public BBParameter<float> NextFadeInTime;


		protected override void OnExecute(){
			if(SubAudioPrefab.value != null && NextAudioPrefab.value != null)
            {
				TELRATO.SoundManager.instance.CrossFadeAudioClip(FadeOutTime.value, SubDelayTime.value, SubAudioPrefab.value.name,  SubFadeInTime.value,  NextDelayTime.value, NextAudioPrefab.value.name, NextFadeInTime.value);
			}
			EndAction();
		}
	}
}
