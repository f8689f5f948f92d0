/*
 * Runs a bombardment as a task state machine. Start picks a long or short run, then each Update
 * advances through MovetoPoint, Shoot, Direction and Disappear until the task reports Complete. On
 * a long run, a pooled bomber model spawns behind the unit relative to the camera. It flies
 * straight toward the bomb point, drops its bombs once it passes the closest point, plays its clip
 * and flies off along its animated body. A short run skips the bomber and drops the bombs on the
 * first update. CompleteTask, set as the completion action, returns the model to the pool.
 */
using UnityEngine;
using System;

#pragma warning disable 618

namespace TELRATO.SmallTask.Players
{
    /// <summary>
    /// 폭격기 전폭기.
    /// </summary>
    public class BomberShootTask : Task
    {
        private enum ETaskState
        {
            None,
            MovetoPoint,
            Shoot,
            Direction,
            Disappear,
            End,
        }

        private enum ETaskType
        {
            Normal,
            Short,
        }

        private Unit _unit;

        /// <summary>
        /// Target of the run. CalculateStartPosition raises its height, so the bombs are released
        /// from the adjusted point.
        /// </summary>
        private Vector3 _bombPoint = Vector3.zero;
        private SkillEffectBombardmentData _tableData;
        private GameObject _bomber;
        /// <summary>
        /// Child named dum_Body under the Animation component; its forward gives the heading for
        /// the fly-off.
        /// </summary>
        private Transform _dum_Body;
        private AmmoData _ammoData;
        private Camera _camera;
        private float _elaspedTime;
        /// <summary>
        /// Smallest distance to the bomb point seen so far. It starts at max so that the first
        /// frame always counts as approaching.
        /// </summary>
        private float _preDistance = float.MaxValue;
        private float _distance;
        private ETaskType _taskType;
        private ETaskState _taskState;
        private BomberData _bomberData;
        private Animation _aniComponent;
        private float _animationTime;
        /// <summary>
        /// Stays false until a start path finishes, so Update does nothing if the bomber resource
        /// fails to load.
        /// </summary>
        private bool _bUpdate;

        public BomberShootTask(Unit unit, Vector3 bombPoint, Camera camera, SkillEffectBombardmentData tableData, BomberData bomberData)
        {
            _unit = unit;
            _bombPoint = bombPoint;
            _camera = camera;
            _tableData = tableData;
            _ammoData = TableManager.instance.ammomanager.FindIndex(_tableData.AmmoSetIndex);
            _completeAction = this.CompleteTask;
            _bomberData = bomberData;
        }

        public override void Start()
        {
            // Measures horizontal distance only: the unit's position is projected to the bomb
            // point's height before measuring. Within _MinDirectionDistance the run is short.
            if (Vector3.Distance(new Vector3(_unit.transform.position.x, _bombPoint.y, _unit.transform.position.z), _bombPoint) <= _bomberData._MinDirectionDistance)
            {
                _taskType = ETaskType.Short;
                // Called only for its side effect of raising _bombPoint; the returned start
                // position is discarded.
                CalculateStartPosition();
                _taskState = ETaskState.Shoot;
                _StartComplete();
            }
            else
            {
                _taskType = ETaskType.Normal;
                if (null == _bomber)
                {
                    _bomber = ResourceManager.instance.LoadResource<GameObject>("fx_TestModel", true, true);
                    if (_bomber != null)
                        _Start();
                }
                else
                {
                    _Start();
                }
            }
        }

        protected void _Start()
        {
            _bomber.transform.position = CalculateStartPosition();
            _bomber.transform.forward = (_bombPoint - _bomber.transform.position).normalized;
            _bomber.SetActive(true);
            _aniComponent = _bomber.GetComponentInChildren<Animation>(true);
            // Searches only the direct children of the animated transform; the first child named
            // dum_Body wins.
            for (int i = 0, max = _aniComponent.transform.childCount; i < max; i++)
            {
                Transform child = _aniComponent.transform.GetChild(i);

                if (child.name == "dum_Body")
                {
                    _dum_Body = child;
                    break;
                }
            } 
            _dum_Body.transform.localPosition = Vector3.zero;
            _dum_Body.transform.localRotation = Quaternion.identity;
            _elaspedTime = 0.0f;
            _preDistance = float.MaxValue;
            _taskState = ETaskState.MovetoPoint;

            _StartComplete();
        }

        protected Vector3 CalculateStartPosition()
        {
            // Camera forward is flattened to the ground plane and normalized, so the bomber comes
            // from behind the unit as seen by the camera.
            Vector3 direction = _camera.transform.forward;
            direction = new Vector3(direction.x, 0.0f, direction.z);
            direction.Normalize();

            // Example: unit at (0,0,0), flat direction (0,0,1), SpawnDistance 50 and SpawnHeight
            // 20 give a start of (0,30,-50).
            Vector3 startPosition = (_unit.transform.position - direction * _tableData.SpawnDistance) + Vector3.up * 10.0f;
            startPosition = new Vector3(startPosition.x, startPosition.y + _tableData.SpawnHeight, startPosition.z);
            
            // The drop point is lifted by _EndPointHeight but never below the start height.
            // Example: bomb point y 0, _EndPointHeight 15 and start y 30 give 30, so the bomber
            // flies level.
            float bombPointheight = _bombPoint.y + _bomberData._EndPointHeight;
            if (bombPointheight < startPosition.y)
                bombPointheight = startPosition.y;

            _bombPoint = new Vector3(_bombPoint.x, bombPointheight, _bombPoint.z);

            return startPosition;
        }
        protected void _StartComplete()
        {
            _bUpdate = true;
            _state = EState.Update;
        }

        protected override void Update()
        {
            if (_bUpdate == false)
                return;

            switch (_taskState)
            {
                case ETaskState.MovetoPoint:
                    UpdateMovetoPoint();
                    break;
                case ETaskState.Shoot:
                    UpdateShoot();
                    break;
                case ETaskState.Direction:
                    UpdateDirection();
                    break;
                case ETaskState.Disappear:
                    UpdateDisappear();
                    break;
            }
        }

        protected void UpdateMovetoPoint()
        {
            _bomber.transform.position += _bomber.transform.forward * _tableData.BomberSpeed * Time.deltaTime;
            _elaspedTime += Time.deltaTime;

            _distance = Vector3.Distance(_bomber.transform.position, _bombPoint);
            // The distance drops while the bomber closes in. The first frame it does not drop
            // means the bomber has passed its nearest point, and shooting starts. Example:
            // distances 30, 20, 10, 5, 8 switch to Shoot at 8.
            if (_preDistance > _distance)
            {
                _preDistance = _distance;
            }
            else
            {
                _taskState = ETaskState.Shoot;
            }
        }

        protected void UpdateShoot()
        {
            // All bombs are spawned in this one call, on a single frame.
            Vector3[] randomPosition = new Vector3[_tableData.BombardmentAmount];
            float positionDistance = 0.0f;
            bool isTouch = true;

            for (int i = 0; i < _tableData.BombardmentAmount; i++)
            {
                GameObject bombObject = ResourceManager.instance.LoadResource<GameObject>(_ammoData._strResourcePath, true, true);

                ProjectileRocket projecttileRocket = bombObject.GetComponent<ProjectileRocket>();
                if ((bool)projecttileRocket)
                    ResourceManager.ReturnObject(projecttileRocket);

                ProjectileBomb projectileBomb = (ProjectileBomb)ProjectileFactory.CreateProjectile(bombObject, EWeaponType.Bomb, _unit.teamEnum);

                // Rejection sampling: each offset is drawn in a flat disc of BombardmentRadius and
                // redrawn until it is at least MinimumPositionBetweenEachBomb from every earlier
                // offset.
                while (true)
                {
                    // The flag is cleared before each sample; any earlier bomb closer than the
                    // minimum spacing forces a resample.
                    isTouch = false;
                
                    randomPosition[i] = UnityEngine.Random.insideUnitSphere * _tableData.BombardmentRadius;
                    randomPosition[i] = new Vector3(randomPosition[i].x, 0.0f, randomPosition[i].z);

                    for (int j = 0; j < i; j++)
                    {
                        positionDistance = Vector3.Distance(randomPosition[i], randomPosition[j]);
                        isTouch |= positionDistance < _tableData.MinimumPositionBetweenEachBomb;
                    }

                    if (!isTouch)
                        break;
                }

                projectileBomb.ShowFX();
                // Each bomb starts at the raised bomb point plus its offset and heads straight
                // down.
                projectileBomb.OnFire(TableManager.instance.weaponbasetable.GetDummyData(), _ammoData, _unit, _bombPoint + randomPosition[i], new Vector3(0.0f, -1.0f, 0.0f), true, 0.0f, 0, null);
                projectileBomb.SetSpeed(_tableData.BombDownwardSpeed);
            }


            switch (_taskType)
            {
                case ETaskType.Normal:
                    // Clip speed scales with bomber speed, and the wait time is the clip length
                    // divided by that ratio. Example: BomberSpeed 110 gives ratio 2, so a 3 s clip
                    // waits 1.5 s.
                    float animationSpeedRatio = _tableData.BomberSpeed / 55.0f;
                    _aniComponent[_aniComponent.clip.name].speed = animationSpeedRatio;
                    _animationTime = _aniComponent[_aniComponent.clip.name].length / animationSpeedRatio;

                    _aniComponent.Play();
                    _taskState = ETaskState.Direction;
                    break;
                // A short run has no bomber, so it completes right after the drop.
                case ETaskType.Short:
                    _taskState = ETaskState.End;
                    _state = EState.Complete;
                    break;
            }
        }

        protected void UpdateDirection()
        {
            _animationTime -= Time.deltaTime;

            // Waits until the clip stops or its computed time runs out, whichever comes first,
            // then resets the timer for the fly-off.
            if (true == _aniComponent.isPlaying && _animationTime > 0.0f)
            {
            }
            else
            {
                _taskState = ETaskState.Disappear;
                _elaspedTime = 0.0f;
            }
        }

        protected void UpdateDisappear()
        {
            // Moves along the animated body's forward rather than the root's, so the fly-off
            // follows the direction the clip left the body facing.
            _bomber.transform.position += _dum_Body.transform.forward * _tableData.BomberSpeed * Time.deltaTime;
            _elaspedTime += Time.deltaTime;

            if (_tableData.BomberDisappearTime < _elaspedTime)
            {
                _taskState = ETaskState.End;
                _state = EState.Complete;
            }
        }

        protected void CompleteTask()
        {
            // Set as _completeAction in the constructor. The pooled bomber is returned and the
            // reference is cleared, so a later Start loads a fresh one.
            ResourceManager.ReturnObject(_bomber);
            _bomber = null;
            _IsComplete = true;
        }
    }
}

namespace TELRATO.SmallTask.Common
{
    /// <summary>
    /// 미션 시간 체크용 태스크
    /// </summary>
    public class MissionTimeSupport : Task
    {
        public MissionTimeSupport()
        {
        }

        public override void Start()
        {
            // Completes as soon as it starts, without running any timing of its own.
            _state = EState.Complete;
        }
    }
}
