/*
 * Holds two small pieces of the shield skill. ShieldEffect is a visual that returns itself to the
 * resource pool one second after StartTimer. ShieldFunction is an input handler that arms on a
 * press start and sends one invoke request on the following Press event.
 */
using UnityEngine;

#pragma warning disable 618

/// <summary>
/// 패시브 스킬 : 실드
/// </summary>
namespace TELRATO
{
    public class ShieldEffect : MonoBehaviour
    {
        protected float _time;

        public void StartTimer()
        {
            _time = 1.0f;
        }

        protected void Update()
        {
            // _time stays 0 until StartTimer runs, so an effect that was never started is never
            // returned. The pool return happens once, on the frame the count crosses zero.
            if (_time > 0.0f)
            {
                _time -= Time.deltaTime;
                if (_time <= 0.0f)
                {
                    ResourceManager.ReturnObject(gameObject);
                }
            }
        }
    }

    public class ShieldFunction : ActiveSkillCondition.InvokeFunction
    {
        private bool _pressed = false;

        public ShieldFunction(ActiveSkillCondition condition, int tableIndex, params object[] args) : base(condition, tableIndex, args)
        {
        }

        public override void InputProcess(int type)
        {
            switch (type)
            {
                case (int)EInputType.PressStart:
                    // _pressed blocks re-arming until a Press event clears it. The condition's
                    // IsUseable gate is checked only at press start.
                    if (!_pressed && _condition.IsUseable())
                    {
                        _pressed = true;
                        _invoke = true;
                    }
                    break;
                case (int)EInputType.Press:
                    if (_invoke)
                    {
                        if (_condition != null)
                            _condition.RequestInvoke();

                        _invoke = false;
                    }

                    if (_pressed)
                        _pressed = false;
                    break;
                default:
                    break;
            }
        }

        public override void Cancel()
        {
            // Clearing both flags discards an armed request, so a later Press event sends nothing
            // until a new press start.
            _invoke = false;
            _pressed = false;
        }
    }
}
