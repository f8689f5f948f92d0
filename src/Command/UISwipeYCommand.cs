/*
 * Overrides UICommand's Execute, so every call forwards the intensity to UIManager.OnSwipeY and no
 * down or up edges are produced.
 */
namespace TELRATO.Command
{
    public class UISwipeYCommand : UICommand
    {
        public UISwipeYCommand(TELRATO.Input.ECommand value)
        {
            _keyValue = (int)value;
        }
		
		public override void Execute(float intensity)
        {
            UIManager.instance.OnSwipeY(intensity);
        }
    }
}
