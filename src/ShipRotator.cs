/*
 * Tilts targetObject toward the steering input each frame while UseSteerCalc is on and the game is
 * not paused. The externally set xAxis and zAxis are scaled to target roll and pitch angles,
 * smoothed with SmoothDamp, and blended into the object's rotation while its current yaw is kept.
 */
namespace TELRATO
{
    using UnityEngine;

    public class ShipRotator : MonoBehaviour
    {
        public bool UseSteerCalc = false;
        public float SteerSpeed = 2.0f;

        private Vector2 _newSteer = Vector2.zero;
        private Vector2 _curSteer = Vector2.zero;

        public float xAxis { get; set; }
        public float zAxis { get; set; }
        public float yAxis { get; set; }
        public float xAngle { get; set; }
        public float yAngle { get; set; }
        public Animator shipAnimator { get; set; }
        public Transform targetObject { get; set; }


        private void Start()
        {
            _curSteer = Vector2.zero;
            _newSteer = Vector2.zero;
        }
        
        private void Update()
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }
            if( UseSteerCalc == false )
            {
                return;
            }                   
            

            // An input of ±1 targets up to 30 degrees of roll and 25 degrees of pitch.
            _newSteer.x = xAxis * 30.0f;
            _newSteer.y = zAxis * 25.0f;

            Vector2 vel = _newSteer.normalized * SteerSpeed;
            // The velocity passed to SmoothDamp is rebuilt each frame from the target direction
            // rather than carried over between frames.
            _curSteer = Vector2.SmoothDamp(_curSteer, _newSteer, ref vel, 0.07f);

            float xAtan = 1.0f;
            float yAtan = 1.0f;
            float lerpSpeed = (20.0f * Time.deltaTime);
            // When an axis input has magnitude 0.5 or less (square at most 0.25) but smoothed
            // steer remains, that angle's sign flips and the blend speeds up. For example, xAxis
            // 0.4 gives 0.16, so the roll is negated.
            if (Mathf.Abs(_curSteer.x) > Mathf.Epsilon && (xAxis * xAxis) <= 0.25f)
            {
                xAtan = -1.0f;
                lerpSpeed = (30.0f * Time.deltaTime);
            }
            if (Mathf.Abs(_curSteer.y) > Mathf.Epsilon && (zAxis * zAxis) <= 0.25f)
            {
                yAtan = -1.0f;
                lerpSpeed = (30.0f * Time.deltaTime);
            }
            // X takes the pitch from _curSteer.y, Y keeps the current yaw, and Z takes the roll
            // from -_curSteer.x.
            this.targetObject.rotation = Quaternion.Lerp(this.targetObject.rotation,
                                Quaternion.Euler(new Vector3(_curSteer.y * yAtan, targetObject.rotation.eulerAngles.y, -_curSteer.x * xAtan)), lerpSpeed);
        }        
    }
}
