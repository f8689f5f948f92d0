/*
 * Sets the agent's next PvP attack type and its weapon. The candidates are gathered once from the
 * cuban eight, stand still and strafe settings, keeping those whose Index is not 0. Each execution
 * rolls every candidate against its ExecutionProbability. If none pass it takes one at random, and
 * among those that pass the highest Priority wins. With no candidates it ends at once; otherwise
 * it does not end itself.
 */
using TELRATO.AI;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class AttackSelector : ActionTask<AIAgent>
    {
        private readonly List<AI.PerformAttack> _actionsList = new List<AI.PerformAttack>();
        private readonly List<AI.PerformAttack> _tmpActionCandidate = new List<AI.PerformAttack>();

        protected override void OnExecute()
        {
            base.OnExecute();

            // The list is cached on the task and filled only while empty, so later changes to the
            // agent's settings are not picked up.
            if (_actionsList.Count == 0)
            {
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
            _tmpActionCandidate.Clear();
            int count = _actionsList.Count;
            for (int i = 0; i < count; ++i)
            {
                // Range(0, 100) yields 0 to 99, so a probability of 30 passes on 30 of 100 values,
                // 100 or more always passes, and 0 never does.
                int ExecPossibility = Random.Range(0, 100);
                if (ExecPossibility < _actionsList[i].ExecutionProbability)
                {
                    _tmpActionCandidate.Add(_actionsList[i]);
                }
            }

            int countTmp = _tmpActionCandidate.Count;
            if (countTmp == 0)
            {
                // 확률에 안걸려 들었으면 무조건 추가한다.
                int index = Random.Range(0, _actionsList.Count);
                _tmpActionCandidate.Add(_actionsList[index]);
            }

            // 선언할 수 있는 Action이 다수이면 Priority에 근거하여 우선 순위를 높인다.
            // Action Candidate의 우선 순위가 동일하다면 리스트의 index 가 빠른 Action이 실행된다.
            int SelectedAction = 0;
            // The max starts at 0 and the test is strict, so the earliest of equal priorities
            // wins, and the first candidate is taken when all priorities are 0 or less.
            int MaxIndex = 0;
            for (int i = 0; i < _tmpActionCandidate.Count; i++)
            {
                if (_tmpActionCandidate[i].Priority > MaxIndex)
                {
                    SelectedAction = i;
                    MaxIndex = _tmpActionCandidate[i].Priority;
                }
            }

            agent.PvPAttackType = _tmpActionCandidate[SelectedAction].attackType;
        }

        private void SelectWeapon()
        {
            // The weapon comes from the agent's own choice, separate from the attack type picked
            // above.
            int WeaponIndex = agent.SelectWeapon();
            bool overrideDontUseShootState = true;
            agent.SetAttackProperty(WeaponIndex, overrideDontUseShootState);
        }

    }

}
