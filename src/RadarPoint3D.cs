/*
 * Places a radar point on a unit's bound centre, turns it toward the VR camera and returns it to
 * the pool once the unit is gone. For a NonPlayerUnit the scale is UnitIndicatorLength / 800 times
 * the camera distance, so a length of 400 at 200 units gives 100. Other units keep the last scale,
 * which starts at 10. HPUI3D reads _fScale to size and place its bar.
 */
using UnityEngine;

namespace TELRATO
{
    public class RadarPoint3D : MonoBehaviour
    {
        private Unit _unit;
        private VRCamera _vrCamera;

        public float _fScale = 1f;
        public Vector3 _vScale = new Vector3(10f, 10f, 1f);

        void Start()
        {
            if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
            {
                _vrCamera = CameraManager._Instance._CameraVR;
            }

            transform.localScale = _vScale;
        }

        void CheckCamera()
        {
            if (_vrCamera == null)
            {
                _vrCamera = CameraManager._Instance._CameraVR;
            }
        }
        void Update()
        {
            // Off VR, or in a Special stage, the point neither moves nor releases itself.
            if ((Framework.instance._platform != Framework.Platform.GearVR && Framework.instance._platform != Framework.Platform.Daydream) || Singleton<CampaignManager>.instance.StageType == EStageType.Special)
                return;

            CheckCamera();

            if (_unit == null)
            {
                ResourceManager.ReturnObject(gameObject);
                return;
            }

            if (_unit != null)
            {
                transform.position = _unit.BoundWorldCenterPos;

                NonPlayerUnit npUnit = _unit as NonPlayerUnit;
                if (npUnit != null)
                {
                    float dist = Vector3.Distance(transform.position, _vrCamera.transform.position);
                    _fScale = npUnit.UnitIndicatorLength / 800.0f * dist;
                    _vScale = new Vector3(_fScale, _fScale, 1f);
                }

                transform.localScale = _vScale;
            }

            transform.LookAt(_vrCamera.transform);
        }

        public void Init(Unit unit)
        {
            _unit = unit;

            // This runs before Start, so CheckCamera has to fetch the camera.
            Update();
        }
    }
}
