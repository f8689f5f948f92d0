/*
 * Base for a timed effect on an AIAgent. Init must bind the agent before OnEnter runs, since both
 * shown effects use it there.
 */
namespace TELRATO
{
	using AI;

	public abstract class StatusEffect
	{
		protected AIAgent _agent;

		public AIAgent agent
		{
			get
			{
				return this._agent;
			}
		}

		public virtual void Init(AIAgent agent)
		{
			this._agent = agent;
		}

		public abstract void OnEnter();
		public abstract void OnExit();

		public abstract bool IsComplete();
	}
}
