/*
 * Runs a unit's takeoff as a per-frame state machine. Standby holds the rotors still, Warmup spins
 * them up over a timer with an optional effect, Takeoff lifts the unit, and Complete is final.
 * Helicopters rise straight up by lerping position along _accelCurve. Aircraft drive forward
 * through AIAgent.MoveTo, then after the acceleration timer issue a climbing MoveTo whose arrival
 * callback ends the sequence. Update does no work while the game is paused or the owner is dead.
 * Outside calls can start the sequence or jump it to Complete.
 */
using UnityEngine;
using TELRATO;

namespace TELRATO
{
    public class TakeoffMovement : MonoBehaviour
    {
        enum EState
        {
            None,
            Standby,
            Warmup,
            Takeoff,
            Complete,
        }

        /// <summary>
        /// Decides how the sequence begins: auto-takeoff units leave Standby once an enemy appears,
        /// ground units wait for StartTakeoff, and Normal goes straight to Complete in
        /// OnAwakeTakeoff.
        /// </summary>
        public ETakeoffState _takeoffState;         // 자동이륙/기상상태 여부

        /// <summary>
        /// It is read without null checks in WarmupEnter, TakeoffEnter, TakeoffExecute and
        /// CompleteEnter, so it must be on the same GameObject.
        /// </summary>
        private PerformTakeoff _performTakeoff;     // 이륙에 관한 파라미터를 얻기 위한 타입
        private SimpleRotorSystem _rotorSystem;     // 회전날개

        private NonPlayerUnit _owner;
        private AIAgent _aiAgent;

        private EState _state;                      // 이륙 단계
        /// <summary>
        /// Start point of the helicopter lerp, and of the aircraft's moves.
        /// </summary>
        private Vector3 offset;                     // 출발 위치
        /// <summary>
        /// End point: the lerp goal for helicopters and the MoveTo destination for aircraft.
        /// </summary>
        private Vector3 target;                     // 도착 위치

        /// <summary>
        /// Seconds elapsed in the helicopter climb, clamped to TakeOffTime.
        /// </summary>
        private float _accumTime;

        // 프로펠러가 돌아가는 시간을 타이머를 재는 u3d 타입
        private StopWatchTimer _warmupTimer = new StopWatchTimer();

        public AnimationCurve _accelCurve = new AnimationCurve();   // 실제 이동 곡선(회전 및 상황에 따라 적용되는 곡선)

        // 이륙 가속 시간을 타이머를 재는 u3d 타입
        private StopWatchTimer _accelTimer = new StopWatchTimer();

        /// <summary>
        /// Set once the aircraft's climb MoveTo has been issued, so that move is sent only once.
        /// </summary>
        private bool _up;

        private void Awake()
        {
            _performTakeoff = GetComponent<PerformTakeoff>();
            _rotorSystem = GetComponent<SimpleRotorSystem>();

            _owner = GetComponent<NonPlayerUnit>();
            _aiAgent = GetComponent<AIAgent>();

            _state = EState.None;
        }

        private void Start()
        {
            // Every unit enters Standby on Start, so its rotors start at weight 0.
            _state = EState.Standby;
            StandbyEnter();
        }

        private void Update()
        {
            // Pause or death freezes the state machine, and the helicopter's _accumTime does not
            // advance in the meantime.
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
                return;
            if (_owner.death)
                return;
            switch (_state)
            {
                case EState.None:
                    {
                    }
                    break;

                case EState.Standby:
                    StandbyExecute();
                    break;

                case EState.Warmup:
                    WarmupExecute();
                    break;

                case EState.Takeoff:
                    TakeoffExecute();
                    break;

                case EState.Complete:
                    {
                    }
                    break;
            }
        }

        public void OnAwakeTakeoff()
        {
            // Auto-takeoff and ground units only go from None to Standby here; any later state is
            // left alone.
            if (_takeoffState == ETakeoffState.IsAutoTakeOff)   // 자동회전값이 autotakeoff이면
            {
                if (_state == EState.None)
                {
                    _state = EState.Standby;
                    StandbyEnter();
                }
            }
            else if (_takeoffState == ETakeoffState.IsGround)   // 자동회전값이 ground이면
            {
                if (_state == EState.None)
                {
                    _state = EState.Standby;
                    StandbyEnter();
                }
            }
            else if (_takeoffState == ETakeoffState.Normal)      // 자동회전값이 air이면
            {
                // Normal units skip the sequence and are treated as already airborne.
                _state = EState.Complete;
                CompleteEnter();
            }
        }

        public void OnStopTakeoff()
        {
            // Forces Complete from any earlier state; CompleteEnter is not run again when the unit
            // is already complete.
            if (_state != EState.Complete)
            {
                _state = EState.Complete;
                CompleteEnter();
            }
        }

        // 게임 플레이 시작시 발사대에서 이륙하는 경우 초기화 기능
        public void StartTakeoff()
        {
            // Only a unit that has not begun warming up can be started; later states ignore the
            // call.
            if (_state == EState.None || _state == EState.Standby)
            {
                _state = EState.Warmup;
                WarmupEnter();
            }
        }

        protected void NoneEnter()
        {
            // 오브젝트 활성화시 none에서 시작한다.
        }

        protected void StandbyEnter()
        {
            if (_rotorSystem != null)
                _rotorSystem.Weight = 0;                // 회전날개 회전 0
        }

        protected void StandbyExecute()
        {
            // Auto-takeoff units wait here until the agent reports an enemy transform.
            if (_takeoffState == ETakeoffState.IsAutoTakeOff &&                             // 자동이륙 상태
                _aiAgent.GetEnemyTransform() != null)                                       // 타겟이 있을시
            {
                _state = EState.Warmup;                                                     // Warmup으로 넘어가고
                WarmupEnter();                                                              // Warmup 상태에 진입
            }
        }

        protected void WarmupEnter()
        {
            switch (_performTakeoff._takeoffType)
            {
                case ETakeoffType.Helicopter:
                    break;

                case ETakeoffType.Aircraft:
                    break;
            }

            // 시간 측정 진입
            _warmupTimer.Start(_performTakeoff.WarmUpTimeToTakeOff);

            // If a warm-up effect is set, it is loaded through ResourceManager by prefab name,
            // placed at the unit's pose and played when it has a ParticleController.
            if (_performTakeoff.WarmUpFxToTakeOff_Prefab != null)
            {
                var fxObject = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_performTakeoff.WarmUpFxToTakeOff_Prefab.name, true, true);
                fxObject.transform.localPosition = this.transform.position;
                fxObject.transform.rotation = this.transform.rotation;

                var particleController = fxObject.GetComponent<ParticleController>();

                if (particleController != null)
                {
                    particleController.Play();
                }
            }
        }

        /// <summary>
        /// Rotor weight follows the _rotorSpeed curve sampled at the warm-up timer's progress,
        /// until the timer runs out.
        /// </summary>
        protected void WarmupExecute()
        {
            // 회전날개 회전속도
            if (_rotorSystem != null)
                _rotorSystem.Weight = _performTakeoff._rotorSpeed.Evaluate(_warmupTimer.GetProgressWeight());

            // 시간 끝까지 완료되면
            if (_warmupTimer.IsStarted() && _warmupTimer.IsTimedOut())
            {
                // 회전 날개 풀회전
                if (_rotorSystem != null)
                    _rotorSystem.Weight = 1.0f;

                // 이륙으로 진입
                _state = EState.Takeoff;
                // Rotors are already at full weight when Takeoff begins.
                TakeoffEnter();
            }
        }

        protected void TakeoffEnter()
        {
            if (_aiAgent != null)
                _aiAgent.AttachObject = null;       // 자동사격 중지

            switch (_performTakeoff._takeoffType)
            {
                case ETakeoffType.Helicopter:
                    {
                        // 출발할 위치와 도착점 위치 잡기.
                        offset = this.gameObject.transform.position;
                        // The helicopter's goal is straight above the start by TakeOffHeight; a
                        // start at y 10 with height 50 gives y 60.
                        target = this.gameObject.transform.position + new Vector3(0, _performTakeoff.TakeOffHeight, 0);
                    }
                    break;

                case ETakeoffType.Aircraft:
                    {
                        _up = false;
                        // 출발할 위치와 도착점 위치 잡기.
                        offset = this.gameObject.transform.position;
                        // A point 1000 units ahead keeps the aircraft rolling along its heading
                        // while the acceleration timer runs; this move has no callback.
                        target = this.gameObject.transform.position + this.gameObject.transform.forward * 1000f;

                        _aiAgent.MoveTo(target, null, false);

                        // 가속에 대한 파티를 돌릴 수 있게...
                        if (_performTakeoff.TakeOffAccelerationFx_Prefab != null)
                        {
                            var fxObject = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_performTakeoff.TakeOffAccelerationFx_Prefab.name, true, true);
                            // The acceleration effect is parented to the unit at zero local
                            // offset, so it travels with it.
                            fxObject.transform.SetParent(this.transform);
                            fxObject.transform.localPosition = new Vector3(0, 0, 0);
                            fxObject.transform.localRotation = Quaternion.identity;
                            var particleController = fxObject.GetComponent<ParticleController>();

                            if (particleController != null)
                            {
                                particleController.Play();
                            }
                        }

                        // 가속에 대한 타이머 잡기.
                        _accelTimer.Start(_performTakeoff.TakeOffTime);
                    }
                    break;
            }

            // 이륙시간에 대한 타이머 초기화
            _accumTime = 0f;
        }

        protected void TakeoffExecute()
        {
            switch (_performTakeoff._takeoffType)
            {
                // With TakeOffTime 4, one second in gives weight 0.25, and the position is the
                // _accelCurve value at 0.25 between offset and target. The clamp makes the last
                // frame evaluate the curve at exactly 1 before switching to Complete.
                case ETakeoffType.Helicopter:
                    {
                        // 통과한 시간
                        _accumTime += Time.deltaTime;

                        // 시간이 다 끝날 경우 강제로 시간 리셋
                        if (_accumTime > _performTakeoff.TakeOffTime)
                            _accumTime = _performTakeoff.TakeOffTime;

                        // 현재 시간 0~1 비율로 적용
                        float weight = _accumTime / _performTakeoff.TakeOffTime;

                        // 경과 위치 적용은 실제 위치와 도착점을 움직이는 곡선을 설정하여 0 ~ 1로 매 프레임마다 이동 위치를 잡는다.
                        gameObject.transform.position = Vector3.Lerp(offset, target, _accelCurve.Evaluate(weight));

                        // 비행 시간 끝나면 Complete
                        if (_accumTime >= _performTakeoff.TakeOffTime)
                        {
                            _state = EState.Complete;
                            CompleteEnter();
                        }
                    }
                    break;

                case ETakeoffType.Aircraft:
                    {
                        // 가속 시간 체크
                        if (_up == false && _accelTimer.IsStarted() && _accelTimer.IsTimedOut())
                        {
                            _up = true;

                            // 가속 시간 끝나면 상승에 대한 시간을 연산을 한다.
                            offset = this.gameObject.transform.position;
                            // The climb target is TakeOffDistance ahead and TakeOffHeight up from
                            // where acceleration ended; reaching it calls ArrivedCallback.
                            target = this.gameObject.transform.position + this.gameObject.transform.forward * _performTakeoff.TakeOffDistance + new Vector3(0, _performTakeoff.TakeOffHeight, 0);

                            _aiAgent.MoveTo(target, ArrivedCallback, false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Helicopters get full rotor weight and the animator's playState set to 0; aircraft need
        /// nothing more here.
        /// </summary>
        public void CompleteEnter()
        {
            switch (_performTakeoff._takeoffType)
            {
                case ETakeoffType.Helicopter:
                    {
                        // 회전날개 풀회전
                        if (_rotorSystem != null)
                            _rotorSystem.Weight = 1f;

                        if (_owner != null && _owner.animator != null)
                            _owner.animator.SetInteger("playState", 0);
                    }
                    break;

                case ETakeoffType.Aircraft:
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// Passed as the climb MoveTo callback, it ends the aircraft takeoff.
        /// </summary>
        public void ArrivedCallback()
        {
            _state = EState.Complete;
            CompleteEnter();
        }

        public bool IsComplete()
        {
            return _state == EState.Complete;
        }
    }
}
