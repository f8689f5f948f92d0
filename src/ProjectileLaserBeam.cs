/*
 * Keeps a beam stretched from the muzzle along its direction to the nearest hit or to full range,
 * and deals damage in pulses. Each physics step checks for death, then ModifyBeam recasts the ray,
 * updates Target and rescales the beam, and a three-state machine acts on the result. eNone waits
 * for a hit, eFire applies one hit and starts the attack timer, and eCoolTime waits for that
 * timer, then clears Target and returns to eNone. LifeTimer, started in OnFire, limits how long
 * the beam lasts.
 */
using UnityEngine;

namespace TELRATO
{
    public class ProjectileLaserBeam : Projectile
    {
        public enum EBeamState : int
        {
            eNone = 0,
            eFire,
            eCoolTime
        };

        /// <summary>
        /// Beam length that matches a Z scale of 1; a 35-unit beam gets a Z scale of 3.5.
        /// </summary>
        private readonly float RESOURCE_LENGTH = 10.0f;

        private StopWatchTimer LifeTimer = new StopWatchTimer();
        private StopWatchTimer BeamAttackTimer = new StopWatchTimer();

        Vector3 _vScale = Vector3.one;
       
        /// <summary>
        /// Results of the latest ModifyBeam raycast; UpdateOtherCollision reads them, so it must
        /// run after ModifyBeam in the same step.
        /// </summary>
        private RaycastHit[] raycastHit;
        /// <summary>
        /// Index reported by GetRaycastAllShortDistance and used by UpdateOtherCollision to pick
        /// the hit it damages.
        /// </summary>
        private int iShortIndex;
        private float _fDistanceOfArrival;

        private EBeamState eState = EBeamState.eNone;
        private Transform _muzzle;

        public override void OnFire(WeaponBaseData weaponBaseData, AmmoData ammoData, Unit parentUnit,
            Transform muzzle, Vector3 vDir, bool bSocketRight, float fAddEffectiveRange, int iAddDamageValue, Transform target = null)
        {
            // This overload takes the muzzle Transform so the beam can follow it each step.
            base.OnFire(weaponBaseData, ammoData, parentUnit, muzzle, vDir, bSocketRight, fAddEffectiveRange, iAddDamageValue, target);
           
            LifeTimer.Start(ammoData._fBeamLifeTime);

            _muzzle = muzzle;
        }

        private void ModifyBeam()
        {
            // The origin follows the muzzle each step, while the direction stays the stored
            // _vDirection.
            if (_muzzle != null)
            {
                _vStartPos = _muzzle.position;
            }

            Ray ray = new Ray(_vStartPos, _vDirection);

            int layerMask = ProjectileManager.instance.GetLayerMask(ProjectileManager.ELayerType.LaserBeam);
            int iCount = 0;
            float fMinDist;
            raycastHit = GetRaycastAllShortDistance(ray, (_ammoData._fEffectiveRange), layerMask, out iShortIndex, out fMinDist, out iCount);

            Transform target = null;
            if (raycastHit != null && raycastHit.Length > 0)
            {
                float fMinValue = float.MaxValue;

                // Only the first iCount entries reported by the call are scanned; the nearest one
                // sets both the end point and Target.
                for (int i = 0; i < iCount; ++i)
                {
                    float fResult = Vector3.Distance(_vStartPos, raycastHit[i].point);
                    if (fResult < fMinValue)
                    {
                        fMinValue = fResult;
                        TargetPos = raycastHit[i].point;
                        target = raycastHit[i].transform;
                    }
                }
            }
            else
            {
                // With no hits, the beam reaches full effective range and Target ends up null.
                TargetPos = (_vStartPos + _vDirection * _ammoData._fEffectiveRange);
            }

            Target = target;

            if (Target != null)
            {
                // Only a hit while idle starts a pulse; a hit during cooldown does not restart it.
                if (eState == EBeamState.eNone)
                {
                    eState = EBeamState.eFire;
                }
            }

            _fDistanceOfArrival = Vector3.Distance(_vStartPos, TargetPos);

            // The Z scale stretches the beam to the end point, with origin and rotation reapplied
            // each step.
            float scaleZ = _fDistanceOfArrival / RESOURCE_LENGTH;

            gameObject.transform.position = _vStartPos;
            gameObject.transform.rotation = Quaternion.LookRotation(_vDirection);

            _vScale.z = scaleZ;
            gameObject.transform.localScale = _vScale;
        }

        private bool DeathCheack()
        {
            // Returns true only when the parent unit is dead; an expired or unstarted LifeTimer
            // sets death but returns false, so the beam still updates on that step.
            if (_parentUnit != null && _parentUnit.death)
            {
                return true;
            }

            if (LifeTimer.IsStarted())
            {
                if (LifeTimer.IsTimedOut())
                {
                    death = true;
                }
            }
            else
            {
                death = true;
            }

            return false;
        }

        protected override void FixedUpdate()
        {
            if (GameEnviroment.instance.isPauseGame)
            {
                return;
            }
            
            if (DeathCheack())
            {
                death = true;
                return;
            }

            ModifyBeam();

            switch (eState)
            {
                case EBeamState.eNone:
                    break;
                case EBeamState.eFire:
                    // One damage application per pulse, then the timer blocks further hits for
                    // _fBeamAttackPeriod and at least one more step passes in eNone before the
                    // next pulse.
                    UpdateOtherCollision();
                    BeamAttackTimer.Start(_ammoData._fBeamAttackPeriod);
                    eState = EBeamState.eCoolTime;
                    break;

                case EBeamState.eCoolTime:
                    if (BeamAttackTimer.IsStarted() && BeamAttackTimer.IsTimedOut())
                    {
                        BeamAttackTimer.Stop();
                        // Clearing Target lets the next ModifyBeam decide afresh whether a new
                        // pulse starts.
                        Target = null;
                        eState = EBeamState.eNone;

                    }
                    break;
            }

        }

        override protected void UpdateOtherCollision()
        {
            if (raycastHit.Length > 0)
            {
                GameObject collider = raycastHit[iShortIndex].collider.gameObject;

                // The unit is found from the hit collider's parents, and hits on the shooting unit
                // are ignored.
                Unit unit = collider.GetComponentInParent<Unit>();

                // Raycast hit Parent Unit return;
                if (unit != null && _parentUnit != unit)
                {
                    // A hit counts only when the unit is within the culling ignore distance of the
                    // main camera, is visible, or the stage is PVP.
                    float dist = Vector3.Distance(Camera.main.transform.position, unit.transform.position);

                    if (dist <= GameManager.instance._fCullingIgnoreDistance || unit.RenderVisible || CampaignManager.instance.StageType == EStageType.PVP)
                        TriggerEnter(unit, raycastHit[iShortIndex], false);
                }
            }
        }

        override protected void TriggerEnter(Unit triggerUnit, RaycastHit raycastHit, bool bOnTriggerEnter)
        {
            if (triggerUnit == null)
            {
                return;
            }

            // bIsPlayer only chooses the audio group and is decided by instance ID against the PVP
            // current user or the campaign player.
            bool bIsPlayer = false;
            if (CampaignManager.instance.StageType == EStageType.PVP)
            {
                if ((PvPStageManager.instance._curUser != null) && (PvPStageManager.instance._curUser.GetInstanceID() == triggerUnit.GetInstanceID()))
                {
                    bIsPlayer = true;
                }
            }
            else
            {
                if ((GameManager.Player != null) && (GameManager.Player.GetInstanceID() == triggerUnit.GetInstanceID()))
                {
                    bIsPlayer = true;
                }
            }

            // Friendly fire is read from the stage options on each hit.
            _isFriendlyFire = GameManager.instance._stageOption._isFriendlyFire;

            // Damage applies to enemies and neutrals, or to any unit when friendly fire is on.
            if (UnitManager.IsEnermy(_team, triggerUnit.teamEnum) || UnitManager.IsNeutral(_team, triggerUnit.teamEnum) || _isFriendlyFire)
            {           
                var effect = ResourceManager.instance.LoadResource<GameObject>(_ammoData._strExplosionEffect, true, true);

                if (effect != null)
                {
                    effect.transform.position = raycastHit.point;
                    ParticleManager.instance.Add(effect, true, true, true);
                }

                var bgm = (bIsPlayer) ? EAudioGroup.PlayerWeaponHit : EAudioGroup.EnemyWeaponHit;
                string strExplosionSoundName = _fAccumulateDistance < _ammoData._fSoundChangeThreshold ? _ammoData._strSound : _ammoData._strSound2;

                // The effect is spawned separately at the hit point, so PlayFX gets no effect name
                // and only plays the sound.
                PlayFX(null, strExplosionSoundName, bgm, raycastHit.point);
                CreateDamageSphere(raycastHit.point, _isFriendlyFire);
            }
        }
    }
}
