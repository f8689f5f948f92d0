/*
 * Each frame copies a chosen camera's world position and rotation onto this object, so it follows
 * the camera exactly.
 */
using UnityEngine;

namespace TELRATO {
    public class FollowCamera : MonoBehaviour {
        public Camera _camera;

        private Transform tfCamera;

        public Camera TargetCamera {
            // Caches the transform at assignment so Update reads it directly each frame.
            set {
                _camera = value;
                tfCamera = _camera.transform;
            }
        }

        // Use this for initialization
        void Start () {
            if(_camera != null)
                tfCamera = _camera.transform;
        }
	
        // Update is called once per frame
        void Update () {
            if (_camera != null) {
                this.transform.position = tfCamera.position;
                this.transform.rotation = tfCamera.rotation;
            }
        }
    }
}
