/*
 * Flies a missile in two phases. While propel data remains, it follows a Catmull-Rom path from the
 * ammo propel table, mirrored for the left socket and turned by the start rotation, with speed
 * ramping up within each propel step. After that it flies at maximum launch velocity along
 * _qBaseRot, turning toward the target by a capped angle each step while the guide state is Guide
 * or FakeGuide and the target is alive. An optional spiral offset is added around the base
 * position and collapses near the target. Base FixedUpdate runs after the position is set, except
 * once the missile is dead.
 */
using UnityEngine;

namespace TELRATO
{
    public class ProjectileMissile : Projectile
    {
        protected override void Awake()
        {
            base.Awake();
            // Each missile gets its own Guide, and its state decides whether the missile turns
            // toward the target.
            _Guide = new Guide();
        }
        protected override void FixedUpdate()
        {
            if (GameEnviroment.instance.isPauseGame)
            {
                return;
            }
            
            // 총알 소멸 카운트
            if (death)
            {
                // A dead missile only counts death time and calls Release, with no movement or
                // base update.
                _fDeathTime += Time.deltaTime;
                Release();
                return;
            }

            //  유도정밀도 조정
            UpdateGuideAccuracy();

            _fTime += Time.deltaTime;

            // WeaponUnit
            if (_listAmmoPropelValueData.Count > 0 && _iPropelStep < _listAmmoPropelValueData.Count)
            {
                // 발사 제한
                _fAmmoPropelTime += Time.deltaTime;

                // 스피드
                AmmoPropelValueData data = _listAmmoPropelValueData[_iPropelStep];

                // Speed rises by 100 per second within each propel step; for example,
                // SpeedBaseValue 50 at 0.3 s into a step gives 80, and the ramp restarts when the
                // step advances.
                _fVelocity = data.SpeedBaseValue + (_fAmmoPropelTime * 100.0f);
                float fMove = _fVelocity * Time.deltaTime;

                // Catmull Rom Spline
                if (_fCurCatmullLength <= _fCatmullLength)
                {
                    // The curve is sampled at the distance travelled along it; once that passes
                    // _fCatmullLength the position stops changing, while the counters keep
                    // advancing until the propel steps run out.
                    Vector3 cullPos = TableManager.instance.ammoPropelValueTable.GetCatmullPos(_listCatmullPoint, _fCurCatmullLength);

                    if (_bSocketRight == false)
                    {
                        // Mirroring x flips the launch curve for a missile fired from the left
                        // socket.
                        cullPos.x = -cullPos.x;
                    }

                    _vBasePos = _vStartPos + _qStartRot * cullPos;
                    transform.position = _vBasePos;
                }

                if (_iPropelStep < _listCatmulLength.Count)
                {
                    // The step advances once the distance along the curve reaches this step's
                    // entry, which also resets the speed ramp.
                    if (_listCatmulLength[_iPropelStep] <= _fCurCatmullLength)
                    {
                        _iPropelStep++;
                        _fAmmoPropelTime = 0.0f;
                    }
                }
                else
                {
                    // 유도 탄의 경우 유도가 끝나면 무조건 직선으로 가므로 처리 필요없다.
                }

                // Distance advances after sampling, so each step's position uses the distance from
                // before this step's move.
                _fCurCatmullLength += fMove;
                _fAccumulateDistance += fMove;
            }
            else
            {
                Quaternion qSpiralRot = Quaternion.identity;

                if (_ammoData._fFlightSpiralRadius != 0.0f && _ammoData._fFlightSpiralVelocity != 0.0f)
                {
                    // The spiral turns in opposite directions for right and left sockets.
                    if (_bSocketRight)
                    {
                        _fRotZ += _ammoData._fFlightSpiralVelocity * Time.deltaTime;
                    }
                    else
                    {
                        _fRotZ -= _ammoData._fFlightSpiralVelocity * Time.deltaTime;
                    }

                    if (_fRotZ >= 360.0f)
                    {
                        _fRotZ -= 360.0f;
                    }

                    if (_fRotZ <= -360.0f)
                    {
                        _fRotZ += 360.0f;
                    }

                    qSpiralRot = Quaternion.Euler(0.0f, 0.0f, _fRotZ);

                    if (_fCurRadius < _ammoData._fFlightSpiralRadius)
                    {
                        // The radius grows by its full value per second, so it reaches full size
                        // in about one second.
                        _fCurRadius += _ammoData._fFlightSpiralRadius * Time.deltaTime;
                        if (_fCurRadius > _ammoData._fFlightSpiralRadius)
                        {
                            _fCurRadius = _ammoData._fFlightSpiralRadius;
                        }
                    }
                }

                // After the propel phase the speed is fixed at the maximum launch velocity.
                _fVelocity = _ammoData._fLaunchMaxVelocity;

                float fMove = _fVelocity * Time.deltaTime;
                _fAccumulateDistance += fMove;

                if (Target != null)
                {
                    // iDeathCheck is 0 with no tracked projectile or unit, 1 when alive and 2 when
                    // dead; the unit check runs second, so it decides when both are set.
                    int iDeathCheck = 0;
                    if (_targetProj != null)
                    {
                        iDeathCheck = (_targetProj.death == true) ? 2 : 1;
                    }
                    if (_targetUnit != null)
                    {
                        iDeathCheck = (_targetUnit.death == true) ? 2 : 1;
                    }

                    // 유도가 살아있을 때
                    if (_Guide._State == Guide.State.Guide || _Guide._State == Guide.State.FakeGuide)
                    {
                        // 타겟이 살아있을 때
                        if (iDeathCheck != 2)
                        {
                            Vector3 vTarget = new Vector3();
                            if (_targetUnit != null)
                            {
                                // The aim point for units is their bounds center plus the accuracy
                                // offset, measured from the base position so the spiral offset
                                // does not skew the aim.
                                vTarget = (_targetUnit.BoundWorldCenterPos + _vGuideAccuracy) - _vBasePos;
                            }
                            else
                            {
                                vTarget = (Target.transform.position + _vGuideAccuracy) - _vBasePos;
                            }

                            vTarget.Normalize();

                            float fDot = Vector3.Dot(vTarget, transform.forward);
                            // Angle in degrees between the current nose and the aim direction,
                            // from the dot product of two unit vectors.
                            float fAngle = Mathf.Acos(fDot) * Mathf.Rad2Deg;

                            if (fAngle > 0.01f)
                            {
                                Quaternion qTargetRot = Quaternion.LookRotation(vTarget);
                                Quaternion qAmmoStart = Quaternion.LookRotation(_vDirection);

                                // 방향과 버텍터에 따른 로테이션 계산

                                // 공대공 미사일의 경우 유도시 자체 속도가 붙는다. (최초 발사 값이 있고 이후 최초 회전 속도의 변화도 적용된다.)
                                float deltaAngle = (Time.deltaTime * (_ammoData._fGuideTrackMaxDegree + _Guide._addGuideDegreeVelocity));
                                // The turn per step is capped; for example, track degree 90 plus
                                // 30 added guide velocity at a 0.02 s step allows 2.4°, so a 12°
                                // error gives a lerp fraction of 0.2.
                                float clampAngle = fAngle < deltaAngle ? fAngle : deltaAngle;

                                float fLerpValue = clampAngle / fAngle;

                                // 최종적으로 어디로 갈 지 계산
                                _qBaseRot = Quaternion.Lerp(qAmmoStart, qTargetRot, fLerpValue);

                                transform.rotation = _qBaseRot;

                            }

                            // The new heading is stored as the starting rotation for the next
                            // step's turn.
                            _vDirection = transform.forward;

                            // 미사일 나선 반경 축소
                            Vector3 vTargetDist = Target.transform.position - _vBasePos;
                            float fTargetDist = vTargetDist.magnitude;
                            // Within 35 units the spiral is removed; between 35 and 40 the radius
                            // scales as R/5 times the distance past 35, so R 2 at 37.5 units gives
                            // 1.0 and it reaches R at 40.
                            if (fTargetDist < 40.0f)
                            {
                                if (fTargetDist < 35.0f)
                                {
                                    _fRotZ = 0.0f;
                                    _fCurRadius = 0.0f;
                                }
                                else
                                {
                                    fTargetDist -= 35.0f;

                                    if (fTargetDist <= 0.0f)
                                    {
                                        _fCurRadius = 0.0f;
                                    }
                                    else
                                    {
                                        _fCurRadius = (_ammoData._fFlightSpiralRadius / 5.0f) * fTargetDist;
                                    }
                                }
                            }
                            
                            // Spiral
                            Vector3 vForward = (_qBaseRot * Vector3.forward);
                            // The base moves along _qBaseRot, which stays unchanged when the error
                            // is under 0.01°.
                            _vBasePos += vForward * fMove;

                            if (_ammoData._fFlightSpiralRadius != 0.0f && _ammoData._fFlightSpiralVelocity != 0.0f)
                            {
                                Vector3 vRadiusUp = Vector3.right * _fCurRadius;
                                Vector3 vSpiralPos = (_qBaseRot * (qSpiralRot * vRadiusUp));
                                transform.position = _vBasePos + vSpiralPos;
                            }
                            else
                            {
                                transform.position = _vBasePos;
                            }
                        }
                        // 타겟이 죽었을 때 목표 정보를 가지고 있는 게 아무것도 없어서 일정한 각도로 그냥 방향으로 끝까지 미사일을 보낸다. 타겟방향을 향하지도 않는다.
                        else
                        {
                            // With the target dead, the missile keeps its last heading and no
                            // longer turns.
                            Vector3 vForward = (_qBaseRot * Vector3.forward);
                            _vBasePos += vForward * fMove;
                            transform.position = _vBasePos;

                            // Spiral
                            if (_ammoData._fFlightSpiralRadius != 0.0f && _ammoData._fFlightSpiralVelocity != 0.0f)
                            {
                                Vector3 vRadiusUp = Vector3.right * _fCurRadius;
                                Vector3 vSpiralPos = (_qBaseRot * (qSpiralRot * vRadiusUp));
                                transform.position = _vBasePos + vSpiralPos;
                            }
                        }
                    }
                    // 유도가 끝났을 때 직선으로 가므로 회전 값을 변경할 필요가 없다.
                    else
                    {
                        // Once guidance has ended, the missile flies straight along its last
                        // _qBaseRot.
                        Vector3 vForward = (_qBaseRot * Vector3.forward);
                        _vBasePos += vForward * fMove;
                        transform.position = _vBasePos;

                        // Spiral
                        if (_ammoData._fFlightSpiralRadius != 0.0f && _ammoData._fFlightSpiralVelocity != 0.0f)
                        {
                            Vector3 vRadiusUp = Vector3.right * _fCurRadius;
                            Vector3 vSpiralPos = (_qBaseRot * (qSpiralRot * vRadiusUp));
                            transform.position = _vBasePos + vSpiralPos;
                        }
                    }
                }
                else
                {
                    // Without a target, the missile flies straight along _qBaseRot.
                    Vector3 vForward = (_qBaseRot * Vector3.forward);
                    _vBasePos += vForward * fMove;
                    transform.position = _vBasePos;

                    // Spiral
                    if (_ammoData._fFlightSpiralRadius != 0.0f && _ammoData._fFlightSpiralVelocity != 0.0f)
                    {
                        Vector3 vRadiusUp = Vector3.right * _fCurRadius;
                        Vector3 vSpiralPos = (_qBaseRot * (qSpiralRot * vRadiusUp));
                        transform.position = _vBasePos + vSpiralPos;
                    }
                }
            }

            base.FixedUpdate();
        }
    }
}
