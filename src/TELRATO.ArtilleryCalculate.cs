/*
 * Decides each tick whether an artillery agent may fire. Once the enemy is inside the weapon's
 * angle of attack, it tries each configured arc height in order and samples a parabolic path with
 * raycasts. Fire is allowed with the first height whose path is clear, and that height is stored
 * on the agent. When the enemy is out of angle, it turns the weapon toward it and disallows fire.
 * It ends when there is no PerformArtillery, no weapon or no enemy.
 */
using TELRATO.AI;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class ArtilleryCalculate : ActionTask<AIAgent>
    {
        private enum EState
        {
            None = 0,
            Priority,
            AimTo,          // 적이 사정범위 안에 들어 왔다.
        }

        private EState _state;

        /// <summary>
        /// This is the number of segments in the arc; the 0.1 ratio step in DisplayTrajectory only
        /// matches it while it stays 10.
        /// </summary>
        private const int denominator = 10;

        private float[] _traceHeight;
        private int _layerMasks;
        private AIWeaponBase _weapon;

        private PerformArtillery _performArtillery;

        protected override void OnExecute()
        {
            base.OnExecute();

            if (_performArtillery == null)
            {
                _performArtillery = agent.GetComponent<PerformArtillery>();
            }

            if (_performArtillery == null)
            {
                EndAction();
                return;
            }

            // Only the first weapon is used for the angle checks and the aiming.
            if (agent.WeaponList.Count > 0)
            {
                _weapon = agent.WeaponList[0];
            }
            else
            {
                EndAction();
                return;
            }

            _layerMasks = (int)_performArtillery._LayerMask;
            _traceHeight = _performArtillery._traceHeight;

            agent._bulletSpread = _performArtillery._bulletSpread;
            // Execution goes straight to AimTo; OnUpdate handles no other state.
            _state = EState.AimTo;
        }

        protected override void OnUpdate()
        {
            if (agent.GetEnemy() == null)
            {
                EndAction();
                return;
            }


            switch (_state)
            {
                case EState.AimTo:
                    UpdateAimTo();
                    break;
            }
        }

        public void UpdateAimTo()
        {
            // 망루는 멈춰서 쏜다.
            Vector3 targetPosition = agent.GetEnemyTransform().position;
            if (UsableFire(targetPosition))
            {
                // Movement stops while there is a clear shot; when the shot is lost, fire is
                // disallowed but movement is not resumed here.
                agent.StopMovement();
                agent.canMainUnitFire = true;
            }
            else
            {
                agent.canMainUnitFire = false;
            }
        }

        private bool HasSpecialTarget()
        {
            if (agent.AiBehaviourProperty.SpecialTarget != null && agent.AiBehaviourProperty.SpecialTarget.Length > 0)
            {
                return true;
            }

            return false;
        }

        protected override void OnStop()
        {
            base.OnStop();

            // Fire permission is withdrawn so the unit does not keep firing after this action.
            agent.canMainUnitFire = false;
        }


        private bool UsableFire(Vector3 targetPosition)
        {
            bool isInAngle = IsInAngleToFire(targetPosition);
            if (!isInAngle)
            {
                _weapon.LegacyAimTo(targetPosition);
                return false;
            }

            bool isDisplayed = false;
            GameObject go = agent.GetEnemy().gameObject;
            int count = _traceHeight.Length;
            // Heights are tried in array order, so earlier entries win; with heights 5, 10 and 20,
            // a blocked 5 and a clear 10 stores 10.
            for (int i = 0; i < count; ++i)
            {
                isDisplayed = DisplayTrajectory(
                    agent.transform.position,
                    targetPosition,
                    i,
                    go);

                if (isDisplayed)
                {
                    // 적을 조준할 수 있다면 사용한 저격의 높이 비율을 기억한다.
                    agent._fTraceHeightRatio = _traceHeight[i];
                    break;
                }
            }

            if (!isDisplayed)
            {
                return false;
            }

            return isInAngle && isDisplayed;
        }

        public bool IsInAngleToFire(Vector3 targetPos)
        {
            // The angle is measured from the weapon mesh's cached position and rotation, not the
            // agent's; Quaternion.Angle returns degrees, compared with AngleOfAttack.
            Vector3 targetDirection = targetPos - _weapon.cachedMeshWeaponPos;
            Quaternion targetRotation = Quaternion.LookRotation(targetDirection.normalized);

            // 공격 각도 체크.
            float angle = Quaternion.Angle(_weapon.cachedMeshWeaponRot, targetRotation);
            if (angle > _weapon.MoveProperty.AngleOfAttack)
            {
                return false;
            }

            return true;
        }

        private bool DisplayTrajectory(Vector3 StartPoint, Vector3 TargetPoint, int index, GameObject go)
        {
            Vector3 startPos = StartPoint;
            Vector3 desPos = TargetPoint;
            float dist = Vector3.Distance(startPos, desPos);
            Vector3 dir = (desPos - startPos).normalized;
            Vector3 prevPos = startPos;

            // i runs from 0 to 10 inclusive, so eleven points form ten segments from ratio 0 to 1;
            // the first ray runs from start to start and has zero length.
            for (int i = 0; i <= denominator; ++i)
            {
                float ratio = i * 0.1f;
                Vector3 movePos = startPos + dir * (dist * ratio);
                movePos.y += TraceHeight(ratio, _traceHeight[index]);

                bool isHit = CheckRay(prevPos, ref movePos, go);
                if (isHit)
                {
                    return false;
                }

                prevPos = movePos;
            }

            return true;
        }

        private bool CheckRay(Vector3 vStart, ref Vector3 vDest, GameObject go)
        {
            Vector3 vDir = (vDest - vStart);
            Ray ray = new Ray(vStart, vDir.normalized);

            RaycastHit hit;
            // Hits on the agent itself or on the enemy are ignored, so only other objects in the
            // layer mask block the path.
            if (Physics.Raycast(ray, out hit, vDir.magnitude, _layerMasks)
                && hit.collider.gameObject != agent.gameObject &&
                hit.collider.gameObject != go)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The parabola 1 - (2r - 1)^2 is 0 at both ends and 1 in the middle; with height 8, ratio
        /// 0.25 gives 6 and ratio 0.5 gives 8.
        /// </summary>
        private float TraceHeight(float ratio, float height)
        {
            float x = ratio * 2.0f;
            float result = 1.0f - Mathf.Pow(x - 1.0f, 2.0f);
            return result * height;
        }
    }

}
