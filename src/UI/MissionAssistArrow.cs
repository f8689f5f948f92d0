using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Arrow on the world-space indicator panel that points at one mission object.
    /// </summary>
    public class MissionAssistArrow : MonoBehaviour
    {
        public GameObject _Object;
        public Unit _unit;
        public ETeam _team;
        public bool _isIn;

        public void SetObject(GameObject obj, ETeam team, bool isIn)
        {
            _Object = obj;
            _unit = (obj != null) ? obj.GetComponent<Unit>() : null;
            _team = team;
            _isIn = isIn;
        }

        public void SetVisible(bool visible)
        {
            if (gameObject.activeSelf != visible)
            {
                gameObject.SetActive(visible);
            }
        }

        void LateUpdate()
        {
            if (_Object == null)
            {
                return;
            }

            Vector3 dir = _Object.transform.position - transform.position;
            if (dir != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(dir);
            }
        }
    }
}
