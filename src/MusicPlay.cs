/*
 * Cross-fades the background music to the clip named after the given prefab. Loop, fade-out, delay
 * and fade-in values come from the blackboard. Only the prefab's name is used, and a null prefab
 * requests nothing.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO StagePresentation")]
	public class MusicPlay : ActionTask {

        public BBParameter<GameObject> AudioPrefab;
        public BBParameter<bool> Loop;

		public BBParameter<float> FadeOutTime;

		public BBParameter<float> DelayTime;

		public BBParameter<float> FadeInTime;

		protected override void OnExecute(){
			
			if(AudioPrefab.value != null)
            {
				TELRATO.SoundManager.instance.CrossFadeInAudioClip(AudioPrefab.value.name, Loop.value, FadeOutTime.value, DelayTime.value, FadeInTime.value);
            }

			// Finishes right after the request, without waiting for any fade.
			EndAction();
		}

	}
}
