/*
 * Moves a chain of train cars along the agent's patrol points by writing each car's transform
 * directly, with the first car acting as the head. Initialize collects the cars from the mesh
 * hierarchy into _nodes. Every UpdateMove eases agent.curSpeed toward the scaled maximum, then
 * steps each car toward its current patrol point, wrapping point indices with modulo. Until the
 * head leaves point 0, the trailing cars chase the car ahead instead. Movement stops once the head
 * is within 1 unit of the last patrol point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO.AI
{
    /// <summary>
    /// Per-car state: its transform, the patrol point it heads for, the distance covered and total
    /// length of the current leg, and its starting local position.
    /// </summary>
    public class CargoTrain
    {
        public Transform transform;
        public int curPointIndex = 0;
        /// <summary>
        /// Distance moved on the current leg; divided by totalDistance, it sets how far the car's
        /// rotation blends toward its heading.
        /// </summary>
        public float accumulateDistance = 0;
        public float totalDistance = 0;
        /// <summary>
        /// Local position captured at build time; CargoPositionReset uses it to restore spacing.
        /// </summary>
        public Vector3 orgPosition = Vector3.zero;
    }

    public class TrainMovement : AIMovement
    {
        /// <summary>
        /// Cars in hierarchy search order; index 0 is treated as the head by CalculateNode and
        /// HeadArrived.
        /// </summary>
        private List<CargoTrain> _nodes = new List<CargoTrain>();

        public TrainMovement()
            : base()
        {
        }

        public override void Initialize(AIAgent aiAgent)
        {
            base.Initialize(aiAgent);

            BuildCargoTrain();
        }

        private void BuildCargoTrain()
        {
            // Cars are searched under the descendant named meshObject; GetComponentsInChildren
            // includes that transform itself and skips inactive children by default.
            Transform meshTransform = Utility.SearchHierarchyForTransform(agent.transform, "meshObject");

            Transform[] childTransforms = meshTransform.GetComponentsInChildren<Transform>();

            if (childTransforms != null && childTransforms.Length > 0)
            {
                int childTransformsLength = childTransforms.Length;

                for (int childTransformsIndex = 0; childTransformsIndex < childTransformsLength; childTransformsIndex++)
                {
                    string prefix = "CargoTrain_0";

                    // Any transform whose name contains the prefix becomes a car, taken in
                    // depth-first hierarchy order.
                    if (childTransforms[childTransformsIndex].name.IndexOf(prefix) != -1)
                    {
                        CargoTrain cargoTrain = new CargoTrain();
                        cargoTrain.curPointIndex = 0;
                        cargoTrain.transform = childTransforms[childTransformsIndex];
                        cargoTrain.orgPosition = childTransforms[childTransformsIndex].localPosition;
                        _nodes.Add(cargoTrain);
                    }
                }
            }
        }

        /// <summary>
        /// Only the head car is checked against the last patrol point; with no patrol points, it
        /// reports not arrived.
        /// </summary>
        private bool HeadArrived()
        {
            if (agent.patrolPathList.Count > 0)
            {
                Vector3 targetPos = agent.patrolPathList[agent.patrolPathList.Count - 1].vPos;

                float distance = Vector3.Distance(targetPos, _nodes[0].transform.position);

                if (distance < 1.0f)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Points every car back at patrol index 0 without moving it.
        /// </summary>
        public void NodeReset()
        {
            int nodeSize = _nodes.Count;
            for (int i = 0; i < nodeSize; i++)
            {
                _nodes[i].curPointIndex = 0;
            }
        }

        /// <summary>
        /// Rebuilds each car's position from orgPosition, scaled by the agent's x scale and rotated
        /// by its rotation; orgPosition (0,0,-5) at scale 2 puts the car 10 units behind.
        /// </summary>
        public void CargoPositionReset()
        {
            int nodeSize = _nodes.Count;
            for (int i = 0; i < nodeSize; i++)
            {
                float scale = agent.transform.localScale.x;
                _nodes[i].transform.position = agent.transform.position + agent.transform.rotation * (_nodes[i].orgPosition * scale);
            }
        }

        protected override void UpdateMove()
        {
            // Once the head ends a step within 1 unit of the last point, the next call returns
            // here before CalculateNode can advance or wrap its index at 0.5 units.
            if (HeadArrived())
                return;

            float deltaSpeed = 0.0f;
            // Target speed is the behaviour's maximum times the _VelocityController factor, so 20
            // times 0.5 aims for 10; curSpeed moves toward it through IncrementTowards with
            // _ForwardAcceleration.
            float curSpeed = agent.AiBehaviourProperty._ForwardMaxSpeed * _VelocityController;
            deltaSpeed = IncrementTowards(agent.curSpeed, curSpeed, agent.AiBehaviourProperty._ForwardAcceleration);
            agent.curSpeed = deltaSpeed;

            int nodeSize = _nodes.Count;
            for (int i = 0; i < nodeSize; i++)
            {
                CalculateNode(i);
            }

            base.UpdateMove();
        }

        private void CalculateNode(int index)
        {
            // With no patrol points, no car moves.
            if (agent.patrolPathList.Count == 0)
                return;

            CargoTrain cargoTrain = _nodes[index];

            if (cargoTrain == null)
                return;

            Transform targetTransform = cargoTrain.transform;

            Vector3 targetPos = Vector3.zero;
            if (index == 0)
            {
                targetPos = agent.patrolPathList[cargoTrain.curPointIndex].vPos;
            }
            else
            {
                // 선두가 첫 지점으로 가는 중이면 앞 차량을 따라가고,
                // 아닐 때는 패트롤 지점으로 간다.
                if (_nodes[0].curPointIndex == 0)
                {
                    targetPos = _nodes[index - 1].transform.position;
                }
                else
                {
                    targetPos = agent.patrolPathList[cargoTrain.curPointIndex].vPos;
                }
            }

            float distance = Vector3.Distance(targetTransform.position, targetPos);

            // Within 0.5 units a car takes the next patrol point and wraps to 0 after the last
            // one, so index 3 of 4 points becomes 0; its leg totals restart from the new point.
            if (distance < 0.5f)
            {
                cargoTrain.curPointIndex++;
                cargoTrain.curPointIndex %= agent.patrolPathList.Count;
                cargoTrain.accumulateDistance = 0;

                targetPos = agent.patrolPathList[cargoTrain.curPointIndex].vPos;
                cargoTrain.totalDistance = Vector3.Distance(cargoTrain.transform.position, targetPos);
            }
            else
            {
                // Movement runs in the agent's FixedUpdate, so fixedDeltaTime is the step per call.
                float offset = agent.curSpeed * Time.fixedDeltaTime;

                cargoTrain.accumulateDistance += offset;

                Vector3 direction = (targetPos - targetTransform.position);
                direction = direction.normalized;

                // The rotation blend factor grows as the leg is covered, so 5 of 20 units gives
                // 0.25; Quaternion.Lerp clamps values past 1.
                float percent = cargoTrain.accumulateDistance / cargoTrain.totalDistance;

                cargoTrain.transform.rotation = Quaternion.Lerp(cargoTrain.transform.rotation, Quaternion.LookRotation(direction), percent);

                // The position step follows the straight line to the target, independent of the
                // blended rotation.
                targetTransform.position += (direction * offset);
            }
        }

        public override void ChangeState(EMovementState state)
        {
            base.ChangeState(state);

            switch (state)
            {
                // Starting to move sets every car's leg length to patrol point 0, the first target
                // in CalculateNode.
                case EMovementState.eMove:
                    {
                        int nodeSize = _nodes.Count;
                        // patrolPathList must hold at least one point here, because index 0 is
                        // read unconditionally.
                        Vector3 targetPos = agent.patrolPathList[0].vPos;
                        for (int i = 0; i < nodeSize; i++)
                        {
                            _nodes[i].totalDistance = Vector3.Distance(_nodes[i].transform.position, targetPos);
                        }
                    }
                    break;
            }
        }

    }
}
