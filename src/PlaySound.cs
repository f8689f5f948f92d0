/*
 * Plays a sound named after the given prefab, then finishes; only the prefab's name reaches
 * SoundManager.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO StagePresentation")]
	public class PlaySound : ActionTask {

		public BBParameter<Transform> SoundPosition;
		public BBParameter<GameObject> SoundPrefab;
		protected override void OnExecute(){
			
			string audioName = string.Empty;

			if(SoundPrefab.value != null)
            {
				audioName = SoundPrefab.value.name;
			}

			// Same as !IsNullOrEmpty: nothing plays when the prefab is null or its name is empty.
			if (string.IsNullOrEmpty(audioName).Equals(false))
			{
				TELRATO.SoundManager.instance.Play(audioName, false, true);
			}
			EndAction();
		}
	}
}
