/*
 * Passes the raw axis intensity to UIManager.OnSlideX on every Execute call, with no press
 * tracking.
 */
using TELRATO.Input.Command;

namespace TELRATO.Command
{
    public class UIPageSlideXCommand : ICommand
    {
        public UIPageSlideXCommand(TELRATO.Input.ECommand value)
        {
            _keyValue = (int)value;
        }

        public override void Execute(float intensity)
        {
            UIManager.instance.OnSlideX(intensity);
        }
    }
}
