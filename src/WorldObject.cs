/*
 * A damageable world object with a team, tags and hit points. Start registers it with
 * WorldObjectManager and calls Initialize, which merges its child box and sphere colliders into
 * one bounding sphere, kept as a local center, a radius and a world center. Damage subtracts whole
 * hit points and sets death when HP first drops to zero or below. Setting death to true spawns the
 * destroy effect and hands the object to the destroy and world-object managers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
namespace TELRATO
{
    [ExecuteInEditMode]
    public class WorldObject : MonoBehaviour
    {
        [SerializeField]
        protected ETeam _team = ETeam.Team1;

        public List<string> UnitTag = new List<string>();

        public int _HP = 100;

        /// <summary>
        /// Used only as the gizmo sphere radius; the computed radius is _fBoundRadius, exposed
        /// through boundradius.
        /// </summary>
        public float _boundRadius = 10.0f;

        protected Vector3 _vBoundLocalCenterPos = new Vector3();

        [HideInInspector]
        public Vector3 BoundWorldCenterPos = new Vector3();

        protected float _fBoundRadius;

        public bool MatchDestroyedModelPrefabScaleToParent;

        public string DestroyEffectPrefab = string.Empty;

        public GameObject DestroyedModelPrefab;
        
        public bool _Vibrate;
        public float _DestoryCameraEffectRange;
        public int _DestoryCameraEffectIndex;
        
        /// <summary>
        /// Assigned in Awake, and read by Initialize and by the effect and gizmo code.
        /// </summary>
        public Transform transform;
        
        private bool _Death;

        public ETeam teamEnum
        {
            set
            {
                _team = value;
            }
            get
            {
                return _team;
            }
        }
        
        public float boundradius
        {
            get
            {
                return _fBoundRadius;
            }
        }

        void Awake()
        {
            transform = GetComponent<Transform>();
        }

        void Start()
        {
            WorldObjectManager.instance.Add(this);

            Initialize();
        }

        public void Initialize()
        {
            // Each box or sphere collider becomes one sphere built from the collider's own center
            // and size fields; other collider types are skipped.
            List<BoundData> listBoundData = new List<BoundData>();
            Collider[] aCollider = GetComponentsInChildren<Collider>();
            for (int i = 0; i < aCollider.Length; ++i)
            {
                BoxCollider boxCollider = aCollider[i] as BoxCollider;
                if (boxCollider != null)
                {
                    // Local size, matching the local center; half-diagonal, e.g. a 2x2x2
                    // box gives radius sqrt(3) ≈ 1.73.
                    Vector3 vSize = boxCollider.size;

                    float fHalfWidth = vSize.x * 0.5f;
                    float fHalfHeight = vSize.y * 0.5f;
                    float fHalfDepth = vSize.z * 0.5f;

                    float fLengthSquare = fHalfWidth * fHalfWidth + fHalfHeight * fHalfHeight + fHalfDepth * fHalfDepth;
                    float fLength = Mathf.Sqrt(fLengthSquare);

                    BoundData boundData = new BoundData();
                    boundData._fRadius = fLength;
                    boundData._vCenter = boxCollider.center;

                    listBoundData.Add(boundData);
                }
                else
                {
                    SphereCollider sphereCollider = aCollider[i] as SphereCollider;
                    if (sphereCollider != null)
                    {
                        BoundData boundData = new BoundData();
                        boundData._fRadius = sphereCollider.radius;
                        boundData._vCenter = sphereCollider.center;

                        listBoundData.Add(boundData);
                    }
                }
            }

            // The first sphere seeds the result and is then merged with itself, which changes
            // nothing: distance 0 gives radius (0 + r + r) / 2 = r and a center offset of 0.
            BoundData FinalBoundData = new BoundData();
            for (int i = 0; i < listBoundData.Count; ++i)
            {
                if (i == 0)
                {
                    FinalBoundData._vCenter = listBoundData[i]._vCenter;
                    FinalBoundData._fRadius = listBoundData[i]._fRadius;
                }

                FinalBoundData = CalcBoundData(FinalBoundData, listBoundData[i]);
            }

            // A margin of 0.1 is added to the merged radius.
            _fBoundRadius = FinalBoundData._fRadius + 0.1f;
            _vBoundLocalCenterPos = FinalBoundData._vCenter;

            // The world center is the position plus the local center rotated and scaled by the
            // transform. It is computed once here, so it does not follow later movement.
            BoundWorldCenterPos = transform.position + transform.TransformVector(_vBoundLocalCenterPos);
        }

        /// <summary>
        /// Returns the damage unchanged for every weapon type.
        /// </summary>
        public float PrevDamageProcess(float damage, EWeaponType weaponType)
        {
            float weaponTypeDamage = damage;

            

            return weaponTypeDamage;
        }

        public bool Damage(WorldObjDamage damage)
        {           
            int prevHP = _HP;
            // Damage is floored, so 12.9 removes 12 HP and 0.5 removes none.
            _HP -= Mathf.FloorToInt(damage.damage);
            if (prevHP > 0 && _HP <= 0)
            {
                // Death is set only on the hit that brings HP to 0 or below.
                death = true;
            }

            return true;            
        }

        public bool death
        {
            set
            {
                // Setting true again reruns the effect and the destruction; setting false only
                // clears the flag.
                _Death = value;
                if (_Death == true)
                {
                    DisplayDeathEffect();
                    DestroyEntity();
                }
            }
            get
            {
                return _Death;
            }
        }

        public virtual void DisplayDeathEffect()
        {
            // An empty prefab name skips the effect.
            if (DestroyEffectPrefab.Any() == false) return;

            var go = Singleton<ResourceManager>.instance.LoadResource<GameObject>(DestroyEffectPrefab);
            if (go != null)
            {
                // The effect is placed at the object's pivot and rotation, not at the bound
                // center.
                go.transform.position = transform.position;
                go.transform.rotation = transform.rotation;
                ParticleManager.instance.Add(go);
            }
        }

        public virtual void DestroyEntity()
        {
            if (null != DestroyedModelPrefab)
            {
                // Only objects with a destroyed-model prefab are swapped through DestroyManager.
                // Each object is then removed from the registry, which also returns its game
                // object.
                DestroyManager.instance.AddChangeObject(DestroyedModelPrefab, gameObject, _Vibrate, _DestoryCameraEffectRange, _DestoryCameraEffectIndex, MatchDestroyedModelPrefabScaleToParent, EUnitType.Structure);
            }

            WorldObjectManager.instance.Remove(this);
        }

        /// <summary>
        /// Returns a sphere enclosing both inputs. If the larger sphere already contains the other,
        /// it is returned as is. Otherwise the radius is half of distance plus both radii, and the
        /// center moves from the larger sphere's center toward the other by the new radius minus
        /// the larger radius. For example, A (r 3 at origin) and B (r 1 at (4,0,0)) give radius
        /// (4+3+1)/2 = 4, centered at (1,0,0).
        /// </summary>
        public BoundData CalcBoundData(BoundData boundDataA, BoundData boundDataB)
        {
            BoundData boundData = new BoundData();

            float fDist = Vector3.Distance(boundDataA._vCenter, boundDataB._vCenter);

            if (boundDataA._fRadius > boundDataB._fRadius)
            {
                // The test is strict, so an internally tangent sphere takes the merge formula.
                // That gives the same sphere: r 3 and r 1 at distance 2 yield radius 3 with offset
                // 0.
                if (boundDataA._fRadius > fDist + boundDataB._fRadius)
                {
                    boundData._vCenter = boundDataA._vCenter;
                    boundData._fRadius = boundDataA._fRadius;
                }
                else
                {
                    boundData._fRadius = (fDist + boundDataA._fRadius + boundDataB._fRadius) * 0.5f;

                    float fMyRadius = boundData._fRadius - boundDataA._fRadius;

                    Vector3 vDir = boundDataB._vCenter - boundDataA._vCenter;
                    vDir.Normalize();

                    boundData._vCenter = boundDataA._vCenter + vDir * fMyRadius;
                }
            }
            else
            {
                // Equal radii take this branch.
                if (boundDataB._fRadius > fDist + boundDataA._fRadius)
                {
                    boundData._vCenter = boundDataB._vCenter;
                    boundData._fRadius = boundDataB._fRadius;
                }
                else
                {
                    boundData._fRadius = (fDist + boundDataB._fRadius + boundDataA._fRadius) * 0.5f;

                    float fMyRadius = boundData._fRadius - boundDataB._fRadius;

                    Vector3 vDir = boundDataA._vCenter - boundDataB._vCenter;
                    vDir.Normalize();

                    boundData._vCenter = boundDataB._vCenter + vDir * fMyRadius;
                }
            }

            return boundData;
        }

        /// <summary>
        /// Always true; no visibility test is made.
        /// </summary>
        public bool RenderVisible
        {
            get
            {
                return true;
            }
        }

        void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;

            Vector3 vPos = transform.position + BoundWorldCenterPos;
            Gizmos.DrawSphere(vPos, _boundRadius);
        }
    }
}
