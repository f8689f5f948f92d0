/*
 * Chooses the agent's PvP attack type and its weapon. On the first execution it gathers the Cuban
 * eight, stand still and strafe attack settings whose Index is not 0. Each execution then rolls
 * every gathered attack against its ExecutionProbability and, among those that pass, takes the
 * highest Priority. It sets canStartAttack and lets the agent select and apply a weapon; the task
 * ends by itself only when no attack is configured.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRATO.AI;
namespace TELRATO.FSM;

public class AttackSelector : ActionTask<AIAgent>
    {
        /// <summary>
        /// Filled only while it is empty, so it keeps the first execution's set of attacks for the
        /// life of this task instance.
        /// </summary>
        private readonly List<AI.PerformAttack> _actionsList = new List<AI.PerformAttack>();
        private readonly List<AI.PerformAttack> _tmpActionCandidate = new List<AI.PerformAttack>();

        public AttackSelector()
        {
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            if (_actionsList.Count == 0)
            {
                // An Index of 0 keeps that attack kind out of the list.
                if (agent.PerformCubanEightProperties.Index != 0)
                {
                    _actionsList.Add(agent.PerformCubanEightProperties);
                }

                if (agent.PerformStandStillProperties.Index != 0)
                {
                    _actionsList.Add(agent.PerformStandStillProperties);
                }

                if (agent.PerformStrafeProperties.Index != 0)
                {
                    _actionsList.Add(agent.PerformStrafeProperties);
                }
            }

            if (_actionsList.Count == 0)
            {
                EndAction();
                return;
            }

            agent.canStartAttack = true;
            SelectAttack();
            SelectWeapon();
        }

        private void SelectAttack()
        {
            this._tmpActionCandidate.Clear();
            for (int i = _actionsList.Count, j = 0; j < i; j++)
            {
                // The roll is 0..99, so an ExecutionProbability of 30 passes on 0..29 (30%); a
                // value of 100 or more always passes, and 0 or less never does.
                int randomIndex = Random.Range(0, 100);
                if (randomIndex < _actionsList[j].ExecutionProbability)
                {
                    this._tmpActionCandidate.Add(_actionsList[j]);
                }
            }

            int count = this._tmpActionCandidate.Count;
            if (count == 0)
            {
                // If no attack passes its roll, one is picked uniformly from all configured
                // attacks, so a candidate always exists.
                int randomIndex = Random.Range(0, _actionsList.Count);
                this._tmpActionCandidate.Add(_actionsList[randomIndex]);
            }

            int idx = -1;
            int tempPriority = int.MinValue;
            for (int j = 0; j < this._tmpActionCandidate.Count; j++)
            {
                // The strict comparison keeps the earliest of equal priorities, in list order
                // Cuban eight, stand still, strafe; priorities 2, 5, 5 pick the second.
                if (_tmpActionCandidate[j].Priority > tempPriority)
                {
                    idx = j;
                    tempPriority = _tmpActionCandidate[j].Priority;
                }
            }

            agent.PvPAttackType = _tmpActionCandidate[idx].attackType;
        }

        private void SelectWeapon()
        {
            // The agent picks the weapon index, and it is applied through SetAttackProperty.
            int selectWeapon = agent.SelectWeapon();
            agent.SetAttackProperty(selectWeapon, true);
        }
    }
