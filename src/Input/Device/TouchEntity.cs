namespace TELRATO.Input.Device
{
	/// <summary>
	/// Screen touch. The Touch mapping binds no command, since the on-screen controls send their
	/// values through InputManager.SetUIInputCommand, so this device never reports input itself.
	/// </summary>
	public class TouchEntity : Entity {

		public TouchEntity () {}

		public override bool GetButton (ECommand command, ref float weight)
		{
			return false;
		}

		public override bool GetButtonDown (ECommand command, ref float weight)
		{
			return false;
		}

		public override bool GetButtonUp (ECommand command, ref float weight)
		{
			return false;
		}

		public override float GetAxis (ECommand command, ref bool result)
		{
			result = false;
			return 0.0f;
		}

		protected override float GetAxisValueRaw (ECommand command)
		{
			return 0.0f;
		}
	}
}
