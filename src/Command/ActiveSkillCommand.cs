/*
 * Turns an analog input value into press and release events for an active skill. It passes
 * TouchDown or TouchUp to the supplied InvokeFunction and updates the weapon HUD selection.
 * Subclasses change only IntensityExecute, the test that decides whether a value counts as
 * pressed. That gives each controller its own threshold while Execute keeps the shared edge
 * tracking.
 */
using UnityEngine;

using TELRATO.Input;
using TELRATO.Input.Command;

namespace TELRATO.Command
{
    //조종실 게임에서도 사용하기 때문에 공통화 시켜야됨
    public class ActiveSkillCommand : ICommand
    {
        /// <summary>
        /// Set while the skill is held, so TouchUp and the weapon selector fire once per release
        /// rather than on every idle input.
        /// </summary>
        protected bool _press = false;

        protected ActiveSkillCondition.InvokeFunction _function;
        public ActiveSkillCommand(ActiveSkillCondition.InvokeFunction function, ECommand value)
        {
            _function = function;
            _keyValue = (int)value;
        }

        public override void Execute(float intensity)
        {
            // While a story dialog shows, input is dropped entirely, and _press keeps its value
            // until a later call.
            if (TSingleton<ContentsManager>.instance._dialogUI.IsStory())
            {
                return;
            }

            if (IntensityExecute(intensity))
            {
                _press = true;
                // TouchDown is sent on every call that passes the threshold, not only the first
                // one.
                _function.InputProcess(EInputActive.TouchDown);
                TSingleton<ContentsManager>.instance._vrHudUI.HudUINormal.SelectWeapon(ECommand.ActiveSkill);
            }
            else
            {
                if (_press == true)
                {
                    _press = false;
                    _function.InputProcess(EInputActive.TouchUp);

                    //메인 무기에서 액티브 모드 선택기 활성화
                    if (_function.IsBomber() == false)
                    {
                        // Only non-bomber skills reopen the weapon selector after release.
                        TSingleton<CommandManager>.instance.SelectWeaponUI();
                    }
                }
            }
        }

        public override void Reset()
        {
            // Cancels the skill function without touching _press.
            _function.Cancel();
        }

        /// <summary>
        /// The base rule treats every value as pressed, so with this class alone the release branch
        /// is never reached.
        /// </summary>
        protected virtual bool IntensityExecute(float intensity)
        {
            return true;
        }
    }

    //구글 VR, 오큘러스
    public class ActiveSkillCommand_Default : ActiveSkillCommand
    {
        public ActiveSkillCommand_Default(ActiveSkillCondition.InvokeFunction function, ECommand value)
            : base(function, value)
        {
        }

        protected override bool IntensityExecute(float intensity)
        {
            // Pressed when the value drops below -0.3; for example, -0.5 presses and -0.2
            // releases.
            return intensity < -0.3f ? true : false;
        }
    }
    
    //데이드림 콘트롤러
    public class ActiveSkillCommand_DaydreamController : ActiveSkillCommand
    {
        public ActiveSkillCommand_DaydreamController(ActiveSkillCondition.InvokeFunction function, ECommand value)
            : base(function, value)
        {
        }

        protected override bool IntensityExecute(float intensity)
        {
            // Any positive value counts as pressed, and zero or a negative value releases.
            return intensity > 0 ? true : false;
        }
    }
}
