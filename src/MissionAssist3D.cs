/*
 * Guides the VR player to mission objects. MissionAssistUI3D takes each object that has a Unit
 * only once, matched by instance ID, and builds a pooled MissionAssist3D world marker and a
 * MissionAssist3DImage arrow parented under itself. The marker follows the object, grows with
 * camera distance and faces the camera. The arrow reads the marker's mesh renderer; when the
 * marker is not visible or is 1200 units or more away, the arrow sits on a 220-unit circle and
 * points toward the object. In VR outside Special stages, both return themselves to the pool once
 * their object is gone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class MissionAssist3D : MonoBehaviour
    {
        /// <summary>
        /// Mission object being followed; once it is destroyed, Update returns the marker to the
        /// pool.
        /// </summary>
        public GameObject _obj;
        /// <summary>
        /// The object's Unit, found in Init. When it is present the marker sits at the unit's bound
        /// centre, not at the object's position.
        /// </summary>
        public Unit _unit;

        private VRCamera _vrCamera;

        public Transform _tfImage;
        [HideInInspector]
        public MeshRenderer _meshRenderer;
        private float _fScale = 1f;
        /// <summary>
        /// Starting scale of _tfImage until Update replaces it with the distance scale.
        /// </summary>
        private Vector3 _vScale = new Vector3(10f, 10f, 1f);

        void Start()
        {
            if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
            {
                if (Singleton<CampaignManager>.instance.StageType != EStageType.Special)
                {
                    _vrCamera = CameraManager._Instance._CameraVR;
                }
            }

            _tfImage.transform.localPosition = new Vector3(0, 0, 0);
            _tfImage.transform.localScale = _vScale;

            _meshRenderer = GetComponentInChildren<MeshRenderer>();
        }

        /// <summary>
        /// Init runs Update right after the marker is pooled, before Start has set the camera, so
        /// the camera is fetched here if it is still missing.
        /// </summary>
        void CheckCamera()
        {
            if (_vrCamera == null)
            {
                _vrCamera = CameraManager._Instance._CameraVR;
            }
        }
        void Update()
        {
            // Off GearVR and Daydream, or in a Special stage, the marker is not moved and never
            // releases itself.
            if ((Framework.instance._platform != Framework.Platform.GearVR && Framework.instance._platform != Framework.Platform.Daydream) || Singleton<CampaignManager>.instance.StageType == EStageType.Special)
                return;

            CheckCamera();

            if (_obj == null)
            {
                ResourceManager.ReturnObject(gameObject);
                return;
            }

            if (_unit != null)
            {
                transform.position = _unit.BoundWorldCenterPos;

                float dist = Vector3.Distance(transform.position, _vrCamera.transform.position);
                // Each unit of distance adds 0.1 to the scale, so 500 units away gives a scale of
                // 50.
                _fScale = dist * 0.1f;
                _vScale = new Vector3(_fScale, _fScale, 1f);
                _tfImage.transform.localScale = _vScale;
            }
            else if (_obj != null)
            {
                transform.position = _obj.transform.position;

                float dist = Vector3.Distance(transform.position, _vrCamera.transform.position);
                _fScale = dist * 0.1f;
                _vScale = new Vector3(_fScale, _fScale, 1f);
                _tfImage.transform.localScale = _vScale;
            }

            transform.LookAt(_vrCamera.transform);
        }

        /// <summary>
        /// Call once after taking the marker from the pool; obj must not be null, since
        /// GetComponent is called on it.
        /// </summary>
        public void Init(GameObject obj)
        {
            _obj = obj;
            _unit = _obj.GetComponent<Unit>();
            Update();
        }
    }

    /// <summary>
    /// Edge-of-view arrow for one mission object, paired with its MissionAssist3D. Init has to set
    /// both before the first Update that passes the VR check.
    /// </summary>
    public class MissionAssist3DImage : MonoBehaviour
    {
        [HideInInspector]
        public GameObject _obj;

        private MissionAssist3D _missionAssist3D;
        private Transform _tfVRCamera;

        private RectTransform _rtf;
        private Image _image;

        void Start()
        {
            if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
            {
                if (Singleton<CampaignManager>.instance.StageType != EStageType.Special)
                {
                    // The arrow measures directions in the space of the centre-eye anchor.
                    _tfVRCamera = CameraManager._Instance._CameraVR.centerEyeAnchor;
                }
            }

            _rtf = GetComponent<RectTransform>();
            _image = GetComponent<Image>();
        }

        public void Init(GameObject obj, MissionAssist3D missionAssist3D)
        {
            _obj = obj;
            _missionAssist3D = missionAssist3D;
        }

        void CheckCamera()
        {
            if (_tfVRCamera == null)
            {
                _tfVRCamera = CameraManager._Instance._CameraVR.centerEyeAnchor;
            }
        }
        void Update()
        {
            if ((Framework.instance._platform != Framework.Platform.GearVR && Framework.instance._platform != Framework.Platform.Daydream) || Singleton<CampaignManager>.instance.StageType == EStageType.Special)
                return;

            CheckCamera();

            if (_obj == null)
            {
                ResourceManager.ReturnObject(gameObject);
                return;
            }

            // Distance to the camera is taken from the world marker, not from the object itself.
            float dist = Vector3.Distance(_missionAssist3D.transform.position, _tfVRCamera.position);
            // The arrow shows when the marker's mesh is not rendered by any camera, or when the
            // marker is at least 1200 units away.
            if (_missionAssist3D._meshRenderer.isVisible == false ||
                dist >= 1200f)
            {
                _image.enabled = true;
                // The target in camera space is flattened onto the camera's x and forward axes,
                // with forward used as up, and placed 220 units from the centre in that direction.
                // If the target is straight above or below the camera, both parts are zero and
                // Normalize leaves zero, so the arrow sits at the centre.
                Vector3 vTarget = _tfVRCamera.InverseTransformPoint(_obj.transform.position);
                vTarget.y = vTarget.z;
                vTarget.z = 0.0f;
                vTarget.Normalize();
                Vector2 vTargetPosition = vTarget * 220f;

                _rtf.anchoredPosition = vTargetPosition;

                // Rotation is the angle from straight down, with its sign set by the side of the
                // camera the target is on. Example: a target to the right, (1,0), is 90° from down
                // and 0° from right, so it turns +90°. A target to the left gets -90°. A target
                // dead ahead is 180° from down and exactly 90° from right, so it gets -180°.
                Vector3 vDir1 = new Vector3(0, -1f, 0);
                Vector3 vDir2 = new Vector3(1f, 0, 0);
                float fAngleDir1 = Vector3.Angle(vDir1, vTarget);
                float fAngleDir2 = Vector3.Angle(vDir2, vTarget);
                if (fAngleDir2 < 90f)
                {
                    _rtf.localRotation = Quaternion.Euler(0f, 0f, fAngleDir1);
                }
                else
                {
                    _rtf.localRotation = Quaternion.Euler(0f, 0f, -fAngleDir1);
                }
            }
            else
            {
                _image.enabled = false;
            }
        }
    }

    public class MissionAssistUI3D : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; the last instance to wake is the one held.
        /// </summary>
        public static MissionAssistUI3D _instance = null;
        private void Awake()
        {
            _instance = this;
        }

        void OnDestroy()
        {
            _instance = null;
        }

        private List<MissionAssist3D> _listMissionAssist3D = new List<MissionAssist3D>();
        private List<MissionAssist3DImage> _listMissionAssist3DImage = new List<MissionAssist3DImage>();

        /// <summary>
        /// Objects without a Unit are ignored, and an object already in _listMissionAssist3D is
        /// skipped. The arrow is created only when the marker loads and has its component.
        /// </summary>
        public void AddMissionObj(GameObject obj)
        {
            Unit unit = obj.GetComponent<Unit>();
            if(unit != null)
            {
                bool bAdd = false;
                for (int i = 0; i < _listMissionAssist3D.Count; i++)
                {
                    if(_listMissionAssist3D[i]._obj.GetInstanceID() == obj.GetInstanceID())
                    {
                        bAdd = true;
                        break;
                    }
                }

                if(bAdd == false)
                {
                    GameObject gameObject3D = Singleton<ResourceManager>.instance.LoadResource<GameObject>("UI/InGame/3D/MissionAssist3D", true, true);
                    if(gameObject3D != null)
                    {
                        MissionAssist3D missionAssist3D = gameObject3D.GetComponent<MissionAssist3D>();
                        if(missionAssist3D != null)
                        {
                            missionAssist3D.Init(obj);

                            _listMissionAssist3D.Add(missionAssist3D);

                            // The arrow is parented under this object at its local origin, and its
                            // anchoredPosition then offsets it from there.
                            GameObject gameObject = Singleton<ResourceManager>.instance.LoadResource<GameObject>("UI/InGame/3D/MissionAssistImage", true, true);
                            if(gameObject != null)
                            {
                                MissionAssist3DImage missionAssist3DImage = gameObject.GetComponent<MissionAssist3DImage>();

                                gameObject.transform.SetParent(transform);
                                gameObject.transform.localPosition = Vector3.zero;

                                missionAssist3DImage.Init(obj, missionAssist3D);

                                _listMissionAssist3DImage.Add(missionAssist3DImage);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns and removes every marker and arrow whose object has obj's instance ID. The index
        /// steps back after RemoveAt so the next entry is not skipped. A null obj does nothing.
        /// </summary>
        public void RemoveMissionObj(GameObject obj)
        {
            if(obj != null)
            {
                for (int i = 0; i < _listMissionAssist3D.Count; i++)
                {
                    if (_listMissionAssist3D[i]._obj.GetInstanceID() == obj.GetInstanceID())
                    {
                        ResourceManager.ReturnObject(_listMissionAssist3D[i].gameObject);

                        _listMissionAssist3D.RemoveAt(i--);
                    }
                }

                for (int i = 0; i < _listMissionAssist3DImage.Count; i++)
                {
                    if (_listMissionAssist3DImage[i]._obj.GetInstanceID() == obj.GetInstanceID())
                    {
                        ResourceManager.ReturnObject(_listMissionAssist3DImage[i].gameObject);

                        _listMissionAssist3DImage.RemoveAt(i--);
                    }
                }
            }
        }
    }
}
