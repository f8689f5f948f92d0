/*
 * Calls UIManager.OnPageUp once per press, on the down edge only.
 */
namespace TELRATO.Command
{
    public class UIPageUpCommand : UICommand
    {
        public UIPageUpCommand(TELRATO.Input.ECommand value)
        {
            _keyValue = (int)value;
        }

        public override void ButtonDown()
        {
            UIManager.instance.OnPageUp();
        }
    }
}
