/*
 * Plays a named clip on RootAnimObject's Animation and, while it plays, sets this object's local
 * pose each LateUpdate. That pose is the one captured at play start, offset by the animated
 * object's local position and rotation; pressing Z plays a fixed clip.
 */
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// ***************
    /// RootAnimaionPlayer.cs
    /// 用来播放根动画
	/// ***************
    /// </summary>
    public class RootAnimaionPlayer : MonoBehaviour
    {
        public GameObject RootAnimObject;

        private Animation _animation;
        private Vector3 _localPos;
        private Quaternion _localRot;

        private string _targetAnim;

        void Awake()
        {
            _localPos = this.gameObject.transform.position;
            _animation = RootAnimObject.gameObject.GetComponent<Animation>();
        }

        void Update()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.Z))
            {
                PlayRootAnim("Airplane_dodgeLeft[360~392]");
            }
        }

        void LateUpdate()
        {
            // Once the clip stops, the last applied pose stays in place.
            if (_targetAnim != null && _animation.IsPlaying(_targetAnim))
            {
                this.gameObject.transform.localPosition = _localPos + RootAnimObject.transform.localPosition;
                this.gameObject.transform.localRotation = _localRot * RootAnimObject.transform.localRotation;
            }
        }

        public void PlayRootAnim(string targetAnim)
        {
            // Names without a clip are ignored, and any current animation continues.
            if (_animation.GetClip(targetAnim) != null)
            {
                _targetAnim = targetAnim;
                _localPos = this.gameObject.transform.localPosition;
                _localRot = this.gameObject.transform.localRotation;
                _animation.Play(targetAnim);
            }
        }
    }//end of class.
}//end of namespace.
