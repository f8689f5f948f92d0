/*
 * Connects a child Button to an ActiveSkillCondition.InvokeFunction. Init stores the function and
 * the button, then adds pointer-down and pointer-up entries to an EventTrigger that pass input
 * codes 100 and 101 to InputProcess. Each frame, Update copies the function's usability onto the
 * button's interactable flag and runs the function's updater if one is set. Init must run before
 * the first Update, because Update reads both fields without null checks.
 */
namespace TELRATO
{
  using UnityEngine;
  using UnityEngine.UI;
  using UnityEngine.Events;
  using UnityEngine.EventSystems;

  public class ActiveSkillButton : MonoBehaviour
  {
    protected Button _button;
    protected ActiveSkillCondition.InvokeFunction _function;
    public ActiveSkillButton() { }

    public void Init(int skillIndex, ActiveSkillCondition.InvokeFunction function, params object[] args)
    {
      _function = function;
      _button   = GetComponentInChildren<Button>(true);
      CreateListner(skillIndex);
    }

    protected void CreateListner(int skillIndex)
    {
      Button button = GetComponentInChildren<Button>(true);
      EventTrigger trigger = button.GetComponent<EventTrigger>();
      // An existing EventTrigger is reused, so calling Init again appends a second pair of entries
      // to it.
      if (trigger == null)
        trigger = button.gameObject.AddComponent<EventTrigger>();

      EventTrigger.Entry trg;

      trg = new EventTrigger.Entry();
      trg.eventID = EventTriggerType.PointerDown;
      trg.callback.AddListener((data) => { _function.InputProcess(100); });
      trigger.triggers.Add(trg);

      trg = new EventTrigger.Entry();
      trg.eventID = EventTriggerType.PointerUp;
      trg.callback.AddListener((data) => { _function.InputProcess(101); });
      trigger.triggers.Add(trg);
    }

    protected void Update()
    {
      UpdateButtonState();

      if (_function._Updater != null)
        _function._Updater();
    }

    protected void UpdateButtonState()
    {
      bool isUsable = _function.IsUseable();
      // Writes interactable only when the value differs, so the Button is not reassigned every
      // frame.
      if (_button.interactable != isUsable)
        _button.interactable = isUsable;
    }
  }
}
