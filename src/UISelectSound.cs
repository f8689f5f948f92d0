/*
 * Plays the sound named in _soundName from the Sound group, as a non-looping one-shot, whenever
 * this object is selected. The sound is played through an EventTrigger entry added in Awake, and
 * an EventTrigger is created if none exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TELRATO
{
	public class UISelectSound : MonoBehaviour
    {
		public string _soundName = string.Empty;

		private void Awake()
		{
			EventTrigger trigger = this.gameObject.GetComponent<EventTrigger>();

			if (trigger == null)
			{
				trigger = this.gameObject.AddComponent<EventTrigger>();
			}

			EventTrigger.Entry clickEntry = new EventTrigger.Entry();
			clickEntry.eventID = EventTriggerType.Select;
			clickEntry.callback.AddListener((data) => Singleton<SoundManager>.instance.Play(this._soundName, EAudioGroup.Sound, false, true));
			trigger.triggers.Add(clickEntry);
		}
	}
}
