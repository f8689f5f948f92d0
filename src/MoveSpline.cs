/*
 * Describes one path through its child objects. On Awake it records every child's position and
 * MoveSplineAttibute, then deactivates the children so only their data remains. Path positions and
 * per-point speed and type are then queried by distance through the table manager's spline
 * helpers, with speed interpolated between neighbouring points.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
    public class MoveSpline : MonoBehaviour
    {
        //루프인지
        public bool _bLoop = false;

        //이동 경로들
        public List<Vector3> _listPos = new List<Vector3>();
        /// <summary>
        /// Holds only children that carry a MoveSplineAttibute, so its indices match _listPos only
        /// when every child has one.
        /// </summary>
        public List<MoveSplineAttibute> _listMoveSplineAttibute = new List<MoveSplineAttibute>();
        private List<CatmullPoint> _listCatmullPoint = new List<CatmullPoint>();

        private void Awake()
        {
            Init();
        }

        void Init()
        {
            InitMoveLine();
            // Runs after the lists are filled, so child transforms are read before the children
            // are hidden.
            HideChildObject();
        }

        public void SetMoveLineList()
        {
            // Both lists are cleared so repeated calls rebuild them rather than append.
            _listMoveSplineAttibute.Clear();
            _listPos.Clear();

            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                _listPos.Add(child.position);

                MoveSplineAttibute attibute = child.GetComponent<MoveSplineAttibute>();
                if (attibute != null)
                {
                    attibute.transform.position = child.position;
                    _listMoveSplineAttibute.Add(attibute);
                }
            }
        }

        public void InitMoveLine()
        {
            SetMoveLineList();
        }

        void UpdateMoveLine()
        {
            InitMoveLine();
        }

        public void HideChildObject()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                child.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 시작 벡터 넘겨주기
        /// </summary>
        /// <returns></returns>
        public Vector3 GetStartPos()
        {
            // With no children, _listPos is empty and this index throws.
            Vector3 move = _listPos[0];
            return move;
        }

        /// <summary>
        /// 이동 벡터 넘겨주기
        /// </summary>
        /// <returns></returns>
        public Vector3 GetPos(float fDistance, out bool bEnd)
        {
            bEnd = false;
            Vector3 move = Vector3.zero;

            // Position lookup is delegated to the table manager, which also sets bEnd.
            move = Singleton<TableManager>.instance.ammoPropelValueTable.GetMoveSplinePos(_listCatmullPoint, fDistance, _bLoop, out bEnd);
            return move;
        }

        public int GetMoveSplineSection(float fDistance, out float fRatio)
        {
            int section = 0;
            section = Singleton<TableManager>.instance.ammoPropelValueTable.GetMoveSplineSection(_listCatmullPoint, fDistance, out fRatio);
            return section;
        }

        /// <summary>
        /// Speed at a distance blends the section's speed with the next point's speed by the
        /// section ratio; for example, speeds 10 and 20 at ratio 0.25 give 12.5. The final section
        /// uses the last point's speed.
        /// </summary>
        public void GetMovePointData(float fDistance, out int iSection, out float fSpeed, out EMovePointType eMovePointType, out bool bStop)
        {
            fSpeed = 1f;
            float fRatio = 0f;
            iSection = GetMoveSplineSection(fDistance, out fRatio);

            float fStartSpeed = 1f;
            float fEndSpeed = 1f;

            if (iSection < _listMoveSplineAttibute.Count - 1)
            {
                fStartSpeed = _listMoveSplineAttibute[iSection]._fSpeed;
                fEndSpeed = _listMoveSplineAttibute[iSection + 1]._fSpeed;
                fSpeed = Mathf.Lerp(fStartSpeed, fEndSpeed, fRatio);
            }
            else
            {
                fSpeed = _listMoveSplineAttibute[_listMoveSplineAttibute.Count - 1]._fSpeed;
            }

            // Point type comes from the section's own point, and bStop is always false.
            eMovePointType = _listMoveSplineAttibute[iSection]._eMovePointType;
            bStop = false;
        }
    }
}
