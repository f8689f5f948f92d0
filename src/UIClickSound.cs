/*
 * Plays the shared click sound from UIManager's resources each time this object is clicked, using
 * an EventTrigger added in Awake when none exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TELRATO
{
	public class UIClickSound : MonoBehaviour
	{
		private void Awake()
		{
			EventTrigger trigger = this.gameObject.GetComponent<EventTrigger>();

			if (trigger == null)
			{
				trigger = this.gameObject.AddComponent<EventTrigger>();
			}

			EventTrigger.Entry clickEntry = new EventTrigger.Entry();
			clickEntry.eventID = EventTriggerType.PointerClick;
			// Resolved at click time, so UIManager must exist then but not at Awake.
			clickEntry.callback.AddListener((data) => UIManager.instance._uiResources._click.OncePlay());
			trigger.triggers.Add(clickEntry);
		}
	}
}
