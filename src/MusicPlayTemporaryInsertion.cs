/*
 * Calls SoundManager.SubPlayBGMAudioClip with a target volume, fade-out, delay, clip name and
 * fade-in. The clip is named after the prefab, a null prefab requests nothing, and the task
 * finishes at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO StagePresentation")]
	public class MusicPlayTemporaryInsertion : ActionTask {

		public BBParameter<float> TargetVolume;
		public BBParameter<float> FadeOutTime;
		public BBParameter<float> DealyTime;
        public BBParameter<GameObject> AudioPrefab;
		public BBParameter<float> FadeInTime;


		protected override void OnExecute(){
			
			if(AudioPrefab.value != null)
            {
				TELRATO.SoundManager.instance.SubPlayBGMAudioClip(TargetVolume.value, FadeOutTime.value, DealyTime.value, AudioPrefab.value.name, FadeInTime.value);
			}

			EndAction();
		}

	}
}
