/*
 * Shows damage effects on a unit as its health drops. At Start it loads one particle object per
 * socket name, parents it to the matching transform in the hierarchy, stops it and hides it. Each
 * Update turns the owner's hpRate into a percentage and, for each threshold in Step that health is
 * below, starts the matching object once, tracked in _bPlayFx. When health climbs back above the
 * first threshold after its effect has started, Reset hides and stops everything and clears the
 * flags. Clear shows every object again and turns looping off on its particle systems.
 */
namespace TELRATO
{
    using UnityEngine;

    public class DamageEffector : MonoBehaviour
    {
        public Unit owner { get; set; }

        /// <summary>
        /// SocketName, Step and ParticleObject are parallel arrays read by the same index; Step
        /// holds health percentages, so 30 means 30 % of full health.
        /// </summary>
        public string[] SocketName = new string[] { "eff_damage_01" };
        public float[] Step = new float[] { 30f };
        public GameObject[] ParticleObject = new GameObject[1];
        /// <summary>
        /// One flag per Step entry, set to true once that threshold's effect has started.
        /// </summary>
        private bool[] _bPlayFx;
        private const int MaxEffect = 1;

        void Start()
        {
            // The owner is the Unit on this same GameObject; if there is none, Update does
            // nothing.
            owner = (Unit)gameObject.GetComponent(typeof(Unit));
            CreateDamageEffect();

            // Allocated after CreateDamageEffect and sized from Step rather than ParticleObject,
            // so Reset and Update check ParticleObject indexes separately.
            _bPlayFx = new bool[Step.Length];
        }

        void CreateDamageEffect()
        {
            for (int i = 0; i < SocketName.Length; i++)
            {
                Transform trs = Utility.SearchHierarchyForTransform(gameObject.transform, SocketName[i]);
                if (trs != null && ParticleObject[i] != null)
                {
                    // The serialized entry only supplies a name to load through ResourceManager;
                    // the loaded instance then takes its place in the array.
                    ParticleObject[i] = Singleton<ResourceManager>.instance.LoadResource<GameObject>(ParticleObject[i].name, true, true);
                    ParticleObject[i].transform.SetParent(trs);
                    ParticleObject[i].transform.position = trs.position;
                    ParticleObject[i].transform.rotation = trs.rotation;
                    ParticleSystem[] childParticleSystem = ParticleObject[i].transform.GetComponentsInChildren<ParticleSystem>();
                    foreach (ParticleSystem p in childParticleSystem)
                        p.Stop();
                    // Stays hidden until health drops below its threshold.
                    ParticleObject[i].gameObject.SetActive(false);
                }
            }
        }

        void Reset()
        {
            for (int i = 0; i < Step.Length; i++)
            {
                if (i < ParticleObject.Length && ParticleObject[i] != null)
                {
                    if (ParticleObject[i].gameObject.activeSelf)
                    {
                        ParticleObject[i].gameObject.SetActive(false);
                    }

                    ParticleSystem[] childParticleSystem = ParticleObject[i].transform.GetComponentsInChildren<ParticleSystem>();
                    for (int j = 0; j < childParticleSystem.Length; ++j)
                    {
                        ParticleSystem p = childParticleSystem[j];
                        if (p.isPlaying)
                        {
                            p.Stop();
                            // Clearing removes particles already emitted, so a later activation
                            // starts fresh.
                            p.Clear();                        
                        }
                    }
                }
                _bPlayFx[i] = false;
            }
        }

        /// <summary>
        /// Unlike Reset, this shows every effect object and lets its particle systems finish their
        /// current cycle by turning looping off, rather than stopping them.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < Step.Length; i++)
            {
                if (i < ParticleObject.Length && ParticleObject[i] != null)
                {
                    if (!ParticleObject[i].gameObject.activeSelf)
                    {
                        ParticleObject[i].gameObject.SetActive(true);
                    }

                    ParticleSystem[] childParticleSystem = ParticleObject[i].transform.GetComponentsInChildren<ParticleSystem>();
                    for (int j = 0; j < childParticleSystem.Length; ++j)
                        childParticleSystem[j].loop = false;
                }     
            }
        }

        void Update()
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
                return;

            if (owner == null)
                return;

            // Example: an hpRate of 0.25 gives 25, which is below the default Step of 30, so the
            // first effect starts.
            float hpRate = owner.hpRate * 100f;

            //HP가 안깍였다면 Reset
            if (hpRate > Step[0] && _bPlayFx[0])
            {
                // Health is back above the first threshold after its effect started, so every
                // effect is reset and nothing else runs this frame.
                Reset();
                return;
            }

            for (int i = 0; i < Step.Length; i++)
            {
                // Each threshold fires only once; health must rise above Step[0] and trigger Reset
                // before the effect can start again.
                if (hpRate < Step[i] && !_bPlayFx[i])
                {
                    _bPlayFx[i] = true;
                    if (i < ParticleObject.Length && ParticleObject[i] != null)
                    {
                        if (!ParticleObject[i].gameObject.activeSelf)
                        {
                            ParticleObject[i].gameObject.SetActive(true);
                        }

                        ParticleSystem[] childParticleSystem = ParticleObject[i].transform.GetComponentsInChildren<ParticleSystem>();
                        for (int j = 0; j < childParticleSystem.Length; ++j)
                        {
                            ParticleSystem p = childParticleSystem[j];
                            if (!p.isPlaying)
                            {
                                p.Stop();
                                p.Clear();
                            }
                            else
                            {
                                p.Play();
                            }
                        }
                    }
                }
            }
        }
    }
}
