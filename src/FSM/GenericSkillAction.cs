/*
 * Holds the agent for a random prewarm time drawn in OnExecute and counted with Time.deltaTime in
 * OnUpdate.
 */
using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion;
using ParadoxNotion.Design;
using TELRATO.AI;


namespace TELRATO.FSM
{
	/// <summary>
	/// Waits a random prewarm time, then ends; it only releases canStartAction and calls
	/// DoneAction.
	/// </summary>
	public class GenericSkillAction : ActionTask<AIAgent>
	{
		private PerformSkillProp	_performAction;
		private float				_elapsedTime;
		private float				_prewamTick;
		

		//=====================================================
		//	생성자.
		//=====================================================
		public GenericSkillAction()
			: base()
		{
		}

		protected override void OnExecute()
		{
			base.OnExecute();

			// The explicit cast throws if performAction holds another type; a null value falls
			// back to the first skill property.
			_performAction		= (PerformSkillProp)agent.performAction;

			if (_performAction == null)
			{
				_performAction = agent.PerformSkillProperties[0];
			}

			agent.canStartAction = false;
			// Milliseconds become seconds: min 300 and max 800 give a wait between 0.3 and 0.8 s.
			_prewamTick			 = UnityEngine.Random.Range(_performAction.PrewarmTimeMin * 0.001f, _performAction.PrewarmTimeMax * 0.001f);
			_elapsedTime		 = 0f;
			// A zero wait, as when both bounds are 0, ends the action before any update.
			if (_prewamTick <= 0f)
				EndAction();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			_elapsedTime += Time.deltaTime;
			if (_elapsedTime >= _prewamTick)
			{
				EndAction();
			}
		}

		protected override void OnStop()
		{
			if (agent != null)
			{
				agent.DoneAction();
			}
			base.OnStop();
		}

	}
}
