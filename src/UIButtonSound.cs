/*
 * Plays a sound through SoundManager when this button receives the pointer event chosen in
 * _Trigger. Start adds an EventTrigger if none exists and registers OnPlay on it. The sound is
 * looked up by the name of _AudioPrefab in the UI audio group, with the loop and one-shot flags
 * passed through.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TELRATO
{
	public class UIButtonSound : MonoBehaviour
	{
		public eButtonEvent _Trigger;
		public GameObject _AudioPrefab;
		public bool _Loop;
		public bool _OneShot;
		UnityEngine.UI.Button _Button;
		EventTrigger _EventTrigger;

		// Use this for initialization
		void Start()
		{
			if (_Button == null)
			{
				_Button = gameObject.GetComponent<UnityEngine.UI.Button>();
			}

			_EventTrigger = gameObject.GetComponent<EventTrigger>();

			if (_EventTrigger == null)
			{
				_EventTrigger = gameObject.AddComponent<EventTrigger>();
			}

			// Only one entry is registered, and trigger values outside the three listed cases
			// register nothing.
			switch (this._Trigger)
			{
				case eButtonEvent.OnClick: AddEventTrigger(OnPlay, EventTriggerType.PointerClick); break;
				case eButtonEvent.OnOver: AddEventTrigger(OnPlay, EventTriggerType.PointerEnter); break;
				case eButtonEvent.OnPress: AddEventTrigger(OnPlay, EventTriggerType.PointerDown); break;
			}
		}

		public void OnPlay()
		{
			if (this._AudioPrefab != null)
			{
				Singleton<SoundManager>.instance.Play(_AudioPrefab.name, EAudioGroup.UI, this._Loop, this._OneShot);
			}
		}

		void AddEventTrigger(UnityEngine.Events.UnityAction action, EventTriggerType triggerType)
		{
			EventTrigger.TriggerEvent triggerEvent = new EventTrigger.TriggerEvent();
			// Wraps the parameterless action so it fits the event signature, which passes event
			// data that is ignored here.
			triggerEvent.AddListener((eventData) => action());
			EventTrigger.Entry entry = new EventTrigger.Entry { callback = triggerEvent, eventID = triggerType };
			_EventTrigger.triggers.Add(entry);
		}
	}
}
