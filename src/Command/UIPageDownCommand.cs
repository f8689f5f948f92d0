/*
 * Calls UIManager.OnPageDown once per press, on the down edge only.
 */
namespace TELRATO.Command
{
    public class UIPageDownCommand : UICommand
    {
        public UIPageDownCommand(TELRATO.Input.ECommand value)
        {
            _keyValue = (int)value;
        }

        public override void ButtonDown()
        {
            UIManager.instance.OnPageDown();
        }
    }
}
