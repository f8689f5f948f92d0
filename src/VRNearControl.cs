/*
 * Adjusts a camera's near clip plane according to where the camera looks. Start clamps the
 * settings, normalizes the reference direction, and takes controlPelvic from the scene's
 * CockpitLink as the target. Each Update compares the camera's forward vector with either the
 * fixed _zeroVector or the direction to the target. The further the dot product rises above
 * _minDot, the more the near plane moves from _base toward _min along _curve. In the automatic
 * mode, an active shutter flag in GameEnviroment holds the near plane at _min.
 */
using UnityEngine;


public class VRNearControl : MonoBehaviour
{
    Camera _camera;
    Transform targetTransform;

    [SerializeField]
    AnimationCurve _curve;

    [TELRATO.ShowOnly]
    public float currentDot;

    [SerializeField]
    [Header("HELP - 최소 0.2")]
    float _base = 0.2f;
    [Header("HELP - 최소 0.01")]
    [SerializeField]
    float _min = 0.01f;

    [SerializeField]
    [Header("HELP - 자동으로 하는 방식은 인게임에서만 됩니다.")]
    bool _manualVector = true;

    [SerializeField]
    Vector3 _zeroVector = Vector3.down * 1f;

    [Header("HELP - 추천 0.5")]
    [SerializeField]
    float _minDot = 0.8f;

    Vector3 zero = Vector3.zero;

    void Start()
    {
        _camera = this.GetComponent<Camera>();

        // Keeps _minDot between 0.01 and 1 and _min between 0.01 and _base; if _base is below
        // 0.01, _min ends up at 0.01, above it.
        if (_minDot > 1)
            _minDot = 1;

        if (_minDot < 0.01f)
            _minDot = 0.01f;

        if (_min >= _base)
        {
            _min = _base;
        }

        if (_min <= 0.01f)
        {
            _min = 0.01f;
        }

        _zeroVector.Normalize();

        // FindObjectOfType returns the first CockpitLink it finds; without one, or without a
        // controlPelvic, Update returns early every frame.
        TELRATO.CockpitLink cockpit = GameObject.FindObjectOfType<TELRATO.CockpitLink>();
        if(cockpit != null && cockpit.controlPelvic != null)
            targetTransform = cockpit.controlPelvic.transform;
    }

    void Update()
    {
        if (_camera == null)
            return;

        if (targetTransform == null)
            return;

        if (_manualVector)
        {
            zero = _zeroVector;
        }
        else
        {
            zero = (targetTransform.position - this.transform.position).normalized;

            if (TELRATO.TSingleton<TELRATO.GameEnviroment>.instance.isShutter)
            {
                _camera.nearClipPlane = _min;
                return;
            }
        }
        

        float dot = Vector3.Dot(_camera.transform.forward, zero);
        currentDot = dot;

        if (dot > _minDot)
        {
            //NearClipPlane

            float max = 1f - _minDot;
            float val = dot - _minDot;

            float norramlizeval = 1f;
            if (max != 0f)
                norramlizeval = val / max;

            float near = Mathf.Lerp(_base, _min, _curve.Evaluate(norramlizeval));
            _camera.nearClipPlane = near;
        }
        else
        {
            // When the camera looks away from the reference direction, the near plane keeps the
            // full _base distance.
            _camera.nearClipPlane = _base;
        }
        
    }
}
