/*
 * Runs a unit's takeoff by handing control to its TakeoffMovement component. OnExecute ends at
 * once when the component is missing or already complete, and otherwise turns off the movement
 * height check and wakes the takeoff. OnUpdate ends the action once the component reports
 * completion, and OnStop turns the height check back on.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
namespace TELRATO.FSM
{
    public class TakeOff : ActionTask<AIAgent>
    {
        TakeoffMovement _takeoffMovement = null;
        //===============================
        public TakeOff() : base()
        { }

        protected override void OnExecute()
        {
            _takeoffMovement = agent.GetComponent<TakeoffMovement>();
            if (_takeoffMovement == null)
            {
                EndAction();
                return;
            }

            if (_takeoffMovement.IsComplete())
            {
                EndAction();
                return;
            }

            //不检测地面高度
            agent.movement.CheckHeight = false;
            _takeoffMovement.OnAwakeTakeoff(); 
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (_takeoffMovement.IsComplete())
            {
                EndAction();
                return;
            }
        }

        protected override void OnStop()
        {
            base.OnStop();

            //启动地面高度检测
            agent.movement.CheckHeight = true;
        }
    }
}
