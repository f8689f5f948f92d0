/*
 * Keeps a registry of AI agents keyed by Unity instance ID, passes the game's pause and resume on
 * to every agent, and updates each agent's aggro every frame while the game is not paused.
 * AddDeathAgent only queues an agent; Update removes queued agents, and RemoveAgent destroys them,
 * after the aggro pass. The suicide methods kill agents by sending each owner float.MaxValue
 * damage at the origin with the suicide flag set. Start registers OnPausePlay with the game
 * environment, and OnDestroy unregisters it.
 */
#define LOG_CRITICAL

using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
	public class AIAgentMgr : Singleton<AIAgentMgr>
	{
        /// <summary> 대열 AI 고유 id </summary>
        public static int UniqueId = 0;

		public string TankSpawnObjName = "tankspawnpoint";

		/// <summary> AI 에이전트 객체들 목록 </summary>
		Dictionary<int, AIAgent> _agents = new Dictionary<int, AIAgent>();

		/// <summary>
		/// Agents waiting for removal. AddDeathAgent skips duplicates, and Update drains and clears
		/// the list once per unpaused frame.
		/// </summary>
		List<AIAgent> _deathAgentList = new List<AIAgent>();

		protected AIAgentMgr() { 
		}

		private void Start()
		{
			TSingleton<GameEnviroment>.instance.RegisterEventCallback(OnPausePlay);
		}

		private void OnDestroy()
		{
			TSingleton<GameEnviroment>.instance.UnRegisterEventCallback(OnPausePlay);
		}

		public override void Release()
		{
			_agents.Clear();
			_agents = null;
			_deathAgentList.Clear();

			base.Release();
		}

		public void AddAgent(AIAgent agent)
		{
			if (agent == null) {
				return;
			}

			// A second AddAgent for the same object is ignored, so the first registration is kept.
			if (_agents.ContainsKey(agent.GetInstanceID())) {
				// 이미 생성되어 있는 에이전트 객체임
				return;
			}

			_agents.Add( agent.GetInstanceID(), agent);
		}

        public void RemoveAgent(AIAgent agent)
        {
			if (agent == null) {
				return;
			}

            // Only registered agents get DestroyUnit; an unknown agent is left alone.
            if (_agents.ContainsKey(agent.GetInstanceID()))
            {
                agent.DestroyUnit();
                _agents.Remove(agent.GetInstanceID());
            }
        }

        public bool ContainsAgent(int agentId)
        {
            return _agents.ContainsKey(agentId);
        }

        public void AddDeathAgent(AIAgent agent)
        {
            if (!_deathAgentList.Contains(agent))
            {
                _deathAgentList.Add(agent);
            }
        }

		/// <summary>
		/// Copies the values into a new list, so the suicide methods walk a snapshot instead of
		/// enumerating _agents while Damage runs.
		/// </summary>
		protected List<AIAgent> DicToList()
		{
			List<AIAgent> agentList = new List<AIAgent>();

			var itor = _agents.GetEnumerator();
			while (itor.MoveNext()) {
				agentList.Add( itor.Current.Value);
			}

			return agentList;
		}

		public void SuicideAllAgent()
		{
			List<AIAgent> agentList = DicToList();

			for (int a = agentList.Count - 1; a >= 0; --a) {

				UnitDamage damageInfo = new UnitDamage();
				damageInfo._fDamage = float.MaxValue;
				damageInfo._vPos = Vector3.zero;
				damageInfo._suicide = true; 
				agentList[a].Owner.Damage(damageInfo);
			}
		}

        public void SuicideAgent(string unitTag)
        {
			List<AIAgent> agentList = DicToList();

            for (int a = agentList.Count - 1; a >= 0; --a)
            {
                bool isEqual = false;

                // An agent matches when any of its owner's tags equals unitTag exactly; the inner
                // loop stops at the first match.
                List<string> ownerTag = agentList[a].Owner.UnitTag;

                for (int b = 0, bCount = ownerTag.Count; b < bCount; b++)
                {
                    if (ownerTag[b] == unitTag)
                    {
                        isEqual = true;
                        break;
                    }
                }

                if (isEqual)
                {
                    UnitDamage damageInfo = new UnitDamage();
                    damageInfo._fDamage = float.MaxValue;
                    damageInfo._vPos = Vector3.zero;
                    damageInfo._suicide = true;
                    agentList[a].Owner.Damage(damageInfo);
                }
            }
        }

        public void SuicideAgentList(List<AIAgent> listObject)
        {
            // Uses the caller's list directly rather than a snapshot, and its agents need not be
            // registered here.
            List<AIAgent> agentList = listObject;

            for (int a = agentList.Count - 1; a >= 0; --a)
            {
                UnitDamage damageInfo = new UnitDamage();
                damageInfo._fDamage = float.MaxValue;
                damageInfo._vPos = Vector3.zero;
                damageInfo._suicide = true;
                agentList[a].Owner.Damage(damageInfo);
            }
        }

		public void PauseBehaviorAllAgent(bool pause)
		{
			if (pause) {

				var itor = _agents.GetEnumerator();
				while (itor.MoveNext()) {
					itor.Current.Value.Pause();
				}
			}
			else {

				var itor = _agents.GetEnumerator();
				while (itor.MoveNext()) {
					itor.Current.Value.Resume();
				}
			}
		}

		public void OnPausePlay(bool pause)
		{
			PauseBehaviorAllAgent(pause);
		}

		void Update()
		{
			// While paused, neither aggro nor queued deaths are handled; the queue waits for the
			// next unpaused frame.
			if (TSingleton<GameEnviroment>.instance.isPauseGame) {
				return;
			}
			
			// 어그로 시스템만 항상 업데이트함
			var itor = _agents.GetEnumerator();
			while (itor.MoveNext()) {
				itor.Current.Value.UpdateAggro();
			}


			// Removal happens after the aggro loop, so _agents is not changed while that loop
			// enumerates it.
			for (int a = 0, iCount = _deathAgentList.Count; a < iCount; ++a )
			{
				RemoveAgent(_deathAgentList[a]);
			}

			_deathAgentList.Clear();
		}
	}
}
