/*
 * Plays the clip named after the given prefab in the Music audio group, skipping a null prefab,
 * and finishes at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO StagePresentation")]
	public class MusicPlaySimple : ActionTask {

        public BBParameter<GameObject> AudioPrefab;

		protected override void OnExecute(){
			
			if(AudioPrefab.value != null)
            {
                TELRATO.SoundManager.instance.Play(AudioPrefab.value.name, EAudioGroup.Music, true, false);
			}

			EndAction();
		}

	}
}
