/*
 * Keeps the active status effects. AddAction runs OnEnter at once and stores the effect, and each
 * Update calls OnExit on every effect that reports complete and removes it.
 */
namespace TELRATO
{
	using AI;
	using System.Collections.Generic;

	public class StatusEffectManager
	{
		private readonly List<StatusEffect> _actions = new List<StatusEffect>();

		public StatusEffectManager()
		{
		}

		public void Init()
		{
			// Clearing skips OnExit, so any effect still held here is dropped without being
			// exited.
			this._actions.Clear();
		}

		public bool AddAction(StatusEffect action)
		{
			if (action == null) return false;

			action.OnEnter();

			this._actions.Add(action);

			return true;
		}

		public void Update()
		{
			// Iterating backwards keeps the indices of unvisited entries valid while entries are
			// removed.
			for (int i = this._actions.Count - 1; i >= 0; --i)
			{
				if (this._actions[i].IsComplete())
				{
					this._actions[i].OnExit();
					this._actions.RemoveAt(i);
				}
			}
		}
	}
}
