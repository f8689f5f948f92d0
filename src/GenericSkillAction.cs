/*
 * Waits a random prewarm time taken from PerformSkillProp in milliseconds, then ends, and OnStop
 * tells the agent the action is done. This code does not trigger any skill itself.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;
using TELRATO;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class GenericSkillAction : ActionTask<AIAgent>
    {
        private PerformSkillProp _performAction;

        private float _elapsedTime;
        private float _prewamTick;


        public GenericSkillAction()
        {

        }

        protected override void OnExecute()
        {
            base.OnExecute();

            // A handed-over setting is used if present; otherwise the agent's first skill entry is
            // used.
            _performAction = (PerformSkillProp)agent.performAction;
            if (_performAction == null)
                _performAction = agent.PerformSkillProperties[0];

            agent.canStartAction = false;

            // Converts milliseconds to seconds. A minimum of 1000 and a maximum of 2000 give a
            // wait between 1 and 2 seconds.
            _prewamTick = Random.Range(_performAction.PrewarmTimeMin * 0.001f, _performAction.PrewarmTimeMax * 0.001f);
            _elapsedTime = 0.0f;

            // With no prewarm delay the action ends within the same call, so OnStop runs and
            // DoneAction is called right away.
            if (_prewamTick <= 0.0f)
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
