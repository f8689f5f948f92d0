/*
 * Launches decoy flares from a unit. Start plays one launch sound, then handles each decoy in
 * turn. For each one it loads the flare effect, adds a Flare component if the object lacks one,
 * and picks a random launch angle relative to the unit. It then chooses a start position from the
 * flare data's type and initialises the flare with table values. The task completes within Start.
 */
using UnityEngine;

namespace TELRATO.SmallTask.Players
{
    public class FlareShootTask : Task
    {
        protected SkillEffectFlareData _tableData;
        protected Unit _unit;
        protected FlareData _flareData;

        public FlareShootTask(Unit unit, SkillEffectFlareData tableData, FlareData flareData)
        {
            _unit = unit;
            _tableData = tableData;
            _flareData = flareData;
        }

        public override void Start()
        {
            Singleton<SoundManager>.instance.Play("sound_weapon_flare_generate", EAudioGroup.PlayerWeaponFire);
            // A DecoyAmount of zero or less spawns nothing but still completes.
            for ( int i = 0; i < _tableData.DecoyAmount; ++i)
            {
                GameObject spawnGO = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_tableData.FlareDecoyFxPath, true, true);
                if (spawnGO != null)
                {
                    Flare flare = spawnGO.GetComponent<Flare>();
                    if (flare == null)
                    {
                        flare = spawnGO.AddComponent<Flare>();
                    }

                    // Unity's float Random.Range includes both ends, so a min equal to the max
                    // gives a fixed angle.
                    float launchXAngle = Random.Range(_tableData.LaunchXAngleMin, _tableData.LaunchXAngleMax);
                    float launchYAngle = Random.Range(_tableData.LaunchYAngleMin, _tableData.LaunchYAngleMax);

                    // Multiplying the unit's rotation by the offset rotation applies the random
                    // pitch and yaw in the unit's own frame, and angle * Vector3.forward becomes
                    // the launch direction.
                    Quaternion angle = _unit.transform.rotation * Quaternion.Euler(launchXAngle, launchYAngle, 0);
                    
                    Vector3 startPosition = _unit.transform.position;

                    if (_flareData != null)
                    {
                        // Types not listed here keep the unit's own position.
                        switch (_flareData._Type)
                        {
                            case FlareData.EType.FPSR:
                                // FPSR offsets along the unit's forward: with an offset of 2 the
                                // flare starts 2 units ahead, whatever the launch angle.
                                startPosition = _unit.transform.position + _unit.transform.forward * _flareData._OffsetDistance;
                                break;
                            case FlareData.EType.FRSP:
                                // FRSP offsets along the random launch direction instead.
                                startPosition = _unit.transform.position + (angle * Vector3.forward) * _flareData._OffsetDistance;
                                break;
                            case FlareData.EType.PointLine:
                                startPosition = _flareData.GetPosition();
                                break;
                        }
                    }

                    

                    // Without flare data the flare fires with no delay.
                    flare.Init(_unit, angle * Vector3.forward, _tableData.DecoyLifeSpan, _tableData.DecoyLaunchSpeed, _tableData.DecoySlowDownVelocity, _tableData.TemporaryHomingAddition,
                               _tableData.DecoySearchRadius, _tableData.DecoyExplosionRadius, _tableData.FlareExplosionFxPath, startPosition, _flareData != null ? _flareData._FireDelay : 0.0f);
                }
            }

            _state = EState.Complete;
        }
    }
}
