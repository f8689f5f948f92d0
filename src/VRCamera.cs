/*
 * VR camera rig built on CameraBase. Awake finds or creates the left, center and right eye anchors
 * and a tracker anchor under TrackingSpace. Start loads an oxygen mask prefab and parents it to
 * CameraManager's camera. Each Update rotates TrackingSpace from Pitch, Yaw and Roll plus mouseZ,
 * re-applies the mask offsets, and, when both angle limits are positive, hides or shows the mask
 * depending on how far the center eye looks below the horizon. AttachCamera replaces the
 * CenterEyeAnchor with the given camera under a new CameraOffset child and makes it
 * centerEyeAnchor and centerEyeCamera.
 */
namespace TELRATO
{
    using UnityEngine;

    public class VRCamera : CameraBase
    {
        public Transform TrackingSpace;
        public Material mat;
        /// <summary>
        /// Euler angles in degrees, applied to TrackingSpace on every Update.
        /// </summary>
        public float Yaw;
        public float Pitch;
        public float Roll;

        public Camera leftEyeCamera
        {
            get;
            private set;
        }

        public Camera rightEyeCamera
        {
            get;
            private set;
        }

        public Transform leftEyeAnchor
        {
            get;
            private set;
        }

        public Transform centerEyeAnchor
        {
            get;
            set;
        }

        public Transform rightEyeAnchor
        {
            get;
            private set;
        }

        public Transform trackerAnchor
        {
            get;
            private set;
        }

        public Camera centerEyeCamera
        {
            get;
            private set;
        }

        /// <summary>
        /// Anchor names are built from these, for example CenterEyeAnchor and TrackerAnchor, and
        /// the legacy form is Camera followed by the node name.
        /// </summary>
        readonly string trackerAnchorName = "TrackerAnchor";
        readonly string eyeAnchorName = "EyeAnchor";
        readonly string legacyEyeAnchorName = "Camera";

        [Header("[Oxygen Mask]")]
        public GameObject MaskPrefab;
        public Vector3 OffsetPosition = Vector3.zero;
        public Vector3 OffsetRotation = Vector3.zero;
        /// <summary>
        /// Together these form a band: the mask hides when the view points further down than
        /// DisappearDegree and comes back once it is less than AppearDegree.
        /// </summary>
        [Range(0f, 90f)]
        public float DisappearDegree;
        [Range(0f, 90f)]
        public float AppearDegree;
        Transform MaskTransform;
        Renderer MaskRenderer;

        /// <summary>
        /// Extra roll in degrees that Update adds to Roll; it is hidden from the Inspector.
        /// </summary>
        [HideInInspector]
        public float mouseZ;
        void Awake()
        {
            // Runs before Start, so the anchors already exist when Update first reads
            // centerEyeCamera.
            EnsureGameObjectIntegrity();
        }

        public override void Start()
        {
            base.Start();

            // The mask follows the camera held by CameraManager, which is not necessarily
            // centerEyeAnchor.
            Transform centerEyeTransform = CameraManager._Instance._Camera.transform;

            if (MaskPrefab != null)
            {
                // The Inspector prefab only supplies the name; a new instance is loaded through
                // ResourceManager.
                GameObject maskObject = Singleton<ResourceManager>.instance.LoadResource<GameObject>(MaskPrefab.name, true, true);
                if (maskObject != null)
                {
                    MaskTransform = maskObject.transform;
                    MaskTransform.SetParent(centerEyeTransform);
                    MaskTransform.localPosition = OffsetPosition;
                    MaskTransform.localEulerAngles = OffsetRotation;
                    MaskRenderer = maskObject.GetComponent<Renderer>();
                }
            }
        }

        public override void Update()
        {
            base.Update();

            // The rotation is rebuilt from the fields every frame, so any other rotation written
            // to TrackingSpace is overwritten.
            Quaternion trackingSpaceRotation = Quaternion.Euler(Pitch, Yaw, Roll + mouseZ);
            TrackingSpace.rotation = trackingSpaceRotation;

            if (MaskTransform != null)
            {
                // Re-applied every frame, so changes to OffsetPosition and OffsetRotation take
                // effect at once.
                MaskTransform.localPosition = OffsetPosition;
                MaskTransform.localEulerAngles = OffsetRotation;

                if (DisappearDegree > 0f && AppearDegree > 0f)
                {
                    Vector3 centerEyeForwardRotation = centerEyeCamera.transform.forward;

                    //Y의 값이 음수일때만 체크하자
                    if (centerEyeForwardRotation.y < 0f)
                    {
                        // Removing y gives the horizontal direction, and the angle between it and
                        // forward is how far the view points below the horizon. Example: a forward
                        // of (0, -0.5, 0.866) gives 30 degrees.
                        Vector3 pureForwardRotation = new Vector3(centerEyeForwardRotation.x, 0f, centerEyeForwardRotation.z).normalized;

                        float degreeX = Vector3.Angle(pureForwardRotation, centerEyeForwardRotation.normalized);

                        // Between the two limits the renderer keeps its last state; for example,
                        // with limits of 40 and 20, looking down 30 degrees changes nothing.
                        if (degreeX > DisappearDegree)
                        {
                            MaskRenderer.enabled = false;
                        }
                        else if (degreeX < AppearDegree)
                        {
                            MaskRenderer.enabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills in only the anchors that are still null, so calling it again leaves existing
        /// anchors as they are.
        /// </summary>
        public void EnsureGameObjectIntegrity()
        {
            if (leftEyeAnchor == null)
                leftEyeAnchor = ConfigureEyeAnchor(TrackingSpace, UnityEngine.VR.VRNode.LeftEye);

            if (centerEyeAnchor == null)
            {
                centerEyeAnchor = ConfigureEyeAnchor(TrackingSpace, UnityEngine.VR.VRNode.CenterEye);
                // centerEyeCamera stays null unless the anchor that was found already carries a
                // Camera; AttachCamera sets it later.
                centerEyeCamera = centerEyeAnchor.GetComponent<Camera>();
            }

            if (rightEyeAnchor == null)
                rightEyeAnchor = ConfigureEyeAnchor(TrackingSpace, UnityEngine.VR.VRNode.RightEye);

            if (trackerAnchor == null)
                trackerAnchor = ConfigureTrackerAnchor(TrackingSpace);
        }

        Transform ConfigureEyeAnchor(Transform root, UnityEngine.VR.VRNode eye)
        {
            // Maps the node to a prefix: CenterEye becomes Center, LeftEye becomes Left, and any
            // other node becomes Right.
            string eyeType = eye == UnityEngine.VR.VRNode.CenterEye ? "Center" :
                (eye == UnityEngine.VR.VRNode.LeftEye ? "Left" : "Right");

            // There are two possible paths based on how this MonoBehavior was setup: VRCameraRig and MonoBehaviorInstance
            string path = eyeType + eyeAnchorName;
            Transform anchor = transform.Find(root.name + "/" + path);
            if (anchor == null)
                anchor = transform.Find(path);

            // try to find at old path
            if (anchor == null)
            {
                string oldPath = legacyEyeAnchorName + eye.ToString();
                anchor = transform.Find(oldPath);
            }

            // as a last resort create anchor
            if (anchor == null)
            {
                anchor = new GameObject(path).transform;
            }

            // fix naming if from old version
            anchor.name = path;
            // Whichever object was found or created is re-parented to root and reset to identity,
            // so each anchor sits at the TrackingSpace origin.
            anchor.parent = root;
            anchor.localScale = Vector3.one;
            anchor.localPosition = Vector3.zero;
            anchor.localRotation = Quaternion.identity;

            return anchor;
        }

        /// <summary>
        /// Uses the same search-or-create steps as the eye anchors, but searches only under root
        /// and has no legacy path.
        /// </summary>
        Transform ConfigureTrackerAnchor(Transform root)
        {
            string path = trackerAnchorName;
            Transform anchor = transform.Find(root.name + "/" + path);

            if (anchor == null)
            {
                anchor = new GameObject(path).transform;
            }

            anchor.parent = root;
            anchor.localScale = Vector3.one;
            anchor.localPosition = Vector3.zero;
            anchor.localRotation = Quaternion.identity;

            return anchor;
        }

        public override void AttachCamera(Camera camera)
        {
            if (camera == null)
                return;

            // Removes the current CenterEyeAnchor under TrackingSpace, including one created by
            // EnsureGameObjectIntegrity; Destroy takes effect at the end of the frame.
            Transform temp = Utility.SearchHierarchyForTransform(TrackingSpace, "CenterEyeAnchor");
            if (temp != null)
                Destroy(temp.gameObject);

            GameObject offset = new GameObject("CameraOffset");
            offset.transform.SetParent(TrackingSpace);
            offset.transform.localPosition = Vector3.zero;
            offset.transform.localRotation = Quaternion.identity;
            offset.transform.localScale = Vector3.one;

            VRCameraOffest cameraOffset = offset.AddComponent<VRCameraOffest>();

            camera.transform.SetParent(offset.transform);

            // After this rename, a later AttachCamera search for that name matches this camera's
            // object.
            camera.name = "CenterEyeAnchor";
            centerEyeAnchor = camera.transform;
            centerEyeCamera = camera;

            camera.cullingMask |= 1 << (LayerMask.NameToLayer("VR UI Radar") & 31);
            camera.cullingMask |= 1 << (LayerMask.NameToLayer("VR UI Weapon") & 31);
            camera.cullingMask |= 1 << (LayerMask.NameToLayer("VR UI HUD") & 31);
            camera.cullingMask |= 1 << (LayerMask.NameToLayer("VR UI Mission") & 31);

            camera.cullingMask |= 1 << (LayerMask.NameToLayer("WS UI") & 31);
            camera.cullingMask |= 1 << (LayerMask.NameToLayer("WS UI CORVED") & 31);
        }

        /// <summary>
        /// Overridden only to pass straight through to the base property.
        /// </summary>
        public override bool Adjust
        {
            get
            {
                return base.Adjust;
            }
            set
            {
                base.Adjust = value;
            }
        }
    }
}
