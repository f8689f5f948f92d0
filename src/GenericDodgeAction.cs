/*
 * Performs a sidestep: after a random prewarm delay the agent moves 100 units to its left or
 * right, then the action ends once the dodge time runs out. Both delays come from PerformDodgeProp
 * in milliseconds and are run by StopWatchTimers. MoveDirection is eRight for the whole action;
 * OnStop returns it to eForward and calls DoneAction.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;
using TELRATO;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class GenericDodgeAction : ActionTask<AIAgent>
    {
        PerformDodgeProp _performAction;

        private StopWatchTimer _prewarmTimer = new StopWatchTimer();
        private StopWatchTimer _dodgeTimer = new StopWatchTimer();

        enum EDodgeState
        {
            None,
            ePrewarm,
            eDodge
        }

        private EDodgeState _State;
        private Vector3 _vDodgeDirection = Vector3.zero;

        public GenericDodgeAction()
        {

        }
        protected override void OnExecute()
        {
            base.OnExecute();

            // A setting handed over through agent.performAction wins over the agent's default
            // dodge settings.
            _performAction = (PerformDodgeProp)agent.performAction;
            if (_performAction == null)
                _performAction = agent.PerformDodgeProperties;

            agent.canStartAction = false;

            // Converts milliseconds to seconds. Values of 200 and 500 give a delay between 0.2 and
            // 0.5 seconds.
            float duration = Random.Range(_performAction.PrewarmTimeMin * 0.001f, _performAction.PrewarmTimeMax * 0.001f);
            _prewarmTimer.Start(duration);
            _State = EDodgeState.ePrewarm;

            agent.MoveDirection = EMoveDirection.eRight;
        }


        protected override void OnUpdate()
        {
            base.OnUpdate();

            switch (_State)
            {
                case EDodgeState.ePrewarm:
                    if(_prewarmTimer.IsStarted() && _prewarmTimer.IsTimedOut())
                    {
                        _State = EDodgeState.eDodge;

                        // Integer Random.Range excludes its upper bound, so 0 or 1 come up with
                        // even odds and pick left or right.
                        int index = Random.Range(0, 2);
                        _vDodgeDirection = index == 0 ? -agent.transform.right : agent.transform.right;

                        // 절대좌표로 바꾸어주고
                        Vector3 pos = agent.transform.position + (_vDodgeDirection * 100.0f);

                        // 회피이동
                        agent.MoveTo(pos, null, false);

                        // The dodge time is in milliseconds too; a value of 300 becomes 0.3
                        // seconds.
                        _dodgeTimer.Start(_performAction.DodgeTime * 0.001f);
                    }
                    break;
                case EDodgeState.eDodge:
                    // If the dodge timer never started, the action ends right away instead of
                    // waiting.
                    if (_dodgeTimer.IsStarted())
                    {
                        if(_dodgeTimer.IsTimedOut())
                        {
                            EndAction();
                        }
                    }
                    else
                    {
                        EndAction();
                    }
                    break;
                default:
                    break;
            }
        }
        protected override void OnStop()
        {
            if (agent != null)
            {
                agent.DoneAction();
            }

            _prewarmTimer.Stop();

            agent.MoveDirection = EMoveDirection.eForward;

            base.OnStop();
        }
    }
}
