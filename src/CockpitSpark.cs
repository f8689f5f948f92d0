/*
 * Plays random spark effects in the cockpit once the current player's health ratio is at or below
 * HPRate. Each time a random interval between LoopTimeMin and LoopTimeMax runs out, a roll against
 * SuccessRate decides whether to emit. A random number of sparks is then spawned at random Sparks
 * transforms, each loaded through ResourceManager and handed to ParticleManager.
 */
namespace TELRATO
{
    using UnityEngine;

    public class CockpitSpark : MonoBehaviour
    {
        public Transform[] Sparks;
        public GameObject Effect;

        /// <summary>
        /// Interval bounds in seconds; SetLoopTime draws the next wait between them.
        /// </summary>
        public float LoopTimeMin = 1f;
        public float LoopTimeMax = 2f;
        /// <summary>
        /// A value of 1 lets every interval emit, since Random.Range(0, 1) never exceeds 1.
        /// </summary>
        public float SuccessRate = 1f;
        public float HPRate = 0.3f;
        /// <summary>
        /// The integer Random.Range excludes its upper bound, so with 1 and 3 each burst tries 1 or
        /// 2 sparks.
        /// </summary>
        public int SparkMin = 1;
        public int SparkMax = 3;

        private string EffectName = string.Empty;
        /// <summary>
        /// Starts at zero, so the first burst comes on the first frame below the health threshold.
        /// </summary>
        private float _curLoopTime = 0f;
        private float _elapsedTime = 0f;

        void Awake()
        {
            if (Effect != null)
            {
                // Only the name is kept; each spark loads a fresh instance by that name.
                EffectName = Effect.name;
            }
        }

        void Update()
        {
            if (GameManager.instance.GetCurPlayer().hpRate > HPRate)
                return;

            _elapsedTime += Time.deltaTime;
            if (_elapsedTime > _curLoopTime)
            {
                _elapsedTime = 0f;

                float success = UnityEngine.Random.Range(0f, 1f);
                if (success > SuccessRate)
                    return;

                int sparkCount = UnityEngine.Random.Range(SparkMin, SparkMax);
                int beforeSpark = -1;
                for (int i = 0; i < sparkCount; i++)
                {
                    int sparkIndex = UnityEngine.Random.Range(0, Sparks.Length);
                    // The same socket is not used twice in a row, so a repeated pick uses up one
                    // of the burst's attempts without spawning anything.
                    if (beforeSpark == sparkIndex)
                        continue;

                    PlayEffect(sparkIndex);
                    beforeSpark = sparkIndex;
                }

                // The next wait is drawn only after a successful roll; a failed roll keeps the
                // previous interval.
                SetLoopTime();
            }
        }

        void SetLoopTime()
        {
            _curLoopTime = UnityEngine.Random.Range(LoopTimeMin, LoopTimeMax);
        }

        void PlayEffect(int index)
        {
            GameObject ps = Singleton<ResourceManager>.instance.LoadResource<GameObject>(EffectName, true, true);
            if (ps != null) //이펙트
            {
                // Each effect is attached to its spark socket with a zeroed local transform so it
                // appears exactly at the socket.
                ps.transform.SetParent(Sparks[index]);
                ps.transform.localPosition = Vector3.zero;
                ps.transform.localRotation = Quaternion.identity;
                ps.transform.localScale = Vector3.one;
                Singleton<ParticleManager>.instance.Add(ps, true, true, true);
            }
        }
    }
}
