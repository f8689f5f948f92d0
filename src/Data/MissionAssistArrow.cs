using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Mission marker kept over one object; Panel_TargetIndicatorWS shows or hides it each frame.
    /// </summary>
    public class MissionAssistArrow : MonoBehaviour
    {
        public GameObject _Object = null;
        public Unit _unit = null;
        public ETeam _team;
        public bool _isIn = false;

        public void SetObject(GameObject obj, ETeam team, bool isIn)
        {
            _Object = obj;
            _unit = (obj != null) ? obj.GetComponent<Unit>() : null;
            _team = team;
            _isIn = isIn;
            FollowObject();
        }

        /// <summary>
        /// Only changes the active state when it differs.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (gameObject.activeSelf != visible)
            {
                gameObject.SetActive(visible);
            }
        }

        void LateUpdate()
        {
            FollowObject();
        }

        private void FollowObject()
        {
            if (_Object != null)
            {
                transform.position = _Object.transform.position;
            }
        }
    }
}
