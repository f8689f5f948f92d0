/*
 * Forwards the help button: the press calls UIManager.OnHelp and the release calls OnHelpUp.
 */
namespace TELRATO.Command
{
	public class UIHelpCommand : UICommand
	{
		public UIHelpCommand(TELRATO.Input.ECommand value)
		{
			_keyValue = (int)value;
		}
		public override void ButtonUp()
		{
			UIManager.instance.OnHelpUp();
		}
		public override void ButtonDown()
		{
			UIManager.instance.OnHelp();
		}
	}
}
