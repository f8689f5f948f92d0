/*
 * Maps the OK button's press and release edges from UICommand onto UIManager's OnOk and OnOkUp
 * handlers.
 */
namespace TELRATO.Command
{
    public class UIOkCommand : UICommand
    {
        public UIOkCommand(TELRATO.Input.ECommand value)
        {
            _keyValue = (int)value;
        }

        public override void ButtonUp()
        {
            UIManager.instance.OnOkUp();
        }

        public override void ButtonDown()
        {
            UIManager.instance.OnOk();
        }
    }
}
