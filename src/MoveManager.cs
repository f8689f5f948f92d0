/*
 * Moves the gunship along a Catmull-Rom curve through path points gathered from MoveSpline
 * components, for special stages. Start flattens every spline's points into allPointList, splits
 * them by groupIndex into _dicSpLine, and seeds four cursors in pointGuide. MoveNext reads four
 * control points through those cursors and slides them one point forward. Each FixedUpdate eases
 * the speed, advances progress on the p1-to-p2 segment, places the gunship and turns it toward its
 * travel direction. When progress reaches 1 it loads the next window of points, moving to the next
 * group when a spline does not loop or ExitMoveLoop was called.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
    /// <summary>
    /// One control point for the curve: its position and the speed to approach on the segment it
    /// starts.
    /// </summary>
    public class ControlSpline
    {
        public Vector3 position;
        public float speed;
    }

    public class SpecialStageMoveManager : MonoBehaviour
    {
        /// <summary>
        /// Paths in order; indexed with the same number as the _dicSpLine group key when its loop
        /// flag is checked.
        /// </summary>
        public MoveSpline[] _listMoveSpline;

        private int moveIndex = 0;

        /// <summary>
        /// Four rows, one per control point p0 to p3, each holding a group key and an index within
        /// that group.
        /// </summary>
        private int[,] pointGuide;

        // MOVE CURRENT POSITION
        public GameObject _gunship;
        public Transform _gunshipTransform;
        public Vector3 MoveDirection { get; set; }
        /// <summary>
        /// Set by ExitMoveLoop and cleared once the cursor moves to the next group.
        /// </summary>
        public bool isNextRoot = false;

        // GUIDE LINE CONTROL POINT
        public List<ControlSpline> controlPointsList = new List<ControlSpline>();
        public List<MoveSplineAttibute> allPointList = new List<MoveSplineAttibute>();
        /// <summary>
        /// Points grouped by their groupIndex, keyed 0, 1, 2 in order.
        /// </summary>
        public Dictionary<int, List<MoveSplineAttibute>> _dicSpLine = new Dictionary<int, List<MoveSplineAttibute>>();

        private int currentRootIndex = 0;

        // BETWEEN GUIDE POINT TIME
        private float currentPointTime = 0;

        /// <summary>
        /// Length measure for the current segment, used to turn travelled distance into curve
        /// progress.
        /// </summary>
        private float _curSpLineLength;
        /// <summary>
        /// Distance travelled on the current segment; any overshoot is carried into the next one.
        /// </summary>
        private float _sumDistance;
        [SerializeField]
        private bool _forceStop;

        /// <summary>
        /// Set in Awake, so the last instance to wake is the one referenced.
        /// </summary>
        public static SpecialStageMoveManager _instance = null;
        private float _currSpeed;

        private void Awake()
        {
            _instance = this;
        }
        
        /// <summary>
        /// The very first point of the first spline is added twice; for example, points a, b, c
        /// become a, a, b, c.
        /// </summary>
        public void SetAllPointList()
        {
            allPointList.Clear();

            for (int rootIndex = 0; rootIndex < _listMoveSpline.Length; rootIndex++)
            {
                for (int moveIndex = 0; moveIndex < _listMoveSpline[rootIndex]._listMoveSplineAttibute.Count; moveIndex++)
                {
                    //최초의 순환 처리 포인트를 추가
                    if (rootIndex == 0 && moveIndex == 0)
                    {
                        allPointList.Add(_listMoveSpline[rootIndex]._listMoveSplineAttibute[moveIndex]);
                    }   

                    //전부 넣어주기
                    allPointList.Add(_listMoveSpline[rootIndex]._listMoveSplineAttibute[moveIndex]);
                }
            }
        }
        
        void Start()
        {
            _gunshipTransform = _gunship.transform;
            SetAllPointList();

            int groupIndex = 0;
            List<MoveSplineAttibute> listAllpoint = new List<MoveSplineAttibute>();
            
            // Points are expected in nondecreasing groupIndex order; a point whose groupIndex is
            // not above the current key joins the current group.
            for (int pos = 0; pos < allPointList.Count; pos++)
            {
                if (groupIndex < allPointList[pos].groupIndex)
                {
                    // Closing a group stores it and starts the next key, one higher, with this
                    // point as its first entry.
                    _dicSpLine.Add(groupIndex, listAllpoint);
                    groupIndex++;
                    listAllpoint = new List<MoveSplineAttibute>();
                    listAllpoint.Add(allPointList[pos]);
                }
                else
                {
                    listAllpoint.Add(allPointList[pos]);
                }
            }

            // The last open group is stored after the loop.
            _dicSpLine.Add(groupIndex, listAllpoint);

            // All four cursors start in group 0 at indices 0 to 3.
            pointGuide = new int[4, 2] { { 0, 0 }, { 0, 1 }, { 0, 2 }, { 0, 3 } };
            
            // Fills the first window of four control points and sets the first segment length, so
            // it must run after the grouping above.
            MoveNextSpline();
            
            //LoopIndex : 포인트의 시작 지점의 세부 지점에서 경로 표시
            DisplayCatmullRomSpline(0);
        }

        /// <summary>
        /// Return a point from a catmull-rom spline
        /// </summary>
        Vector3 ReturnCatmullRom(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            // Uniform Catmull-Rom: t = 0 gives p1 and t = 1 gives p2, so the curve runs between
            // the middle two points while p0 and p3 shape the tangents.
            Vector3 part1 = 0.5f * (2.0f * p1);
            Vector3 part2 = 0.5f * (p2 - p0);
            Vector3 part3 = 0.5f * (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3);
            Vector3 part4 = 0.5f * (-p0 + 3.0f * p1 - 3.0f * p2 + p3);

            return part1 + part2 * t + part3 * t * t + part4 * t * t * t;
        }

        void MoveNext(int groupIndex, int moveIndex)
        {
            // Rebuilds the window from scratch on each call.
            controlPointsList.Clear();

            // Worked example: cursors (0,0), (0,1), (0,2), (0,3) read points 0 to 3 and, given
            // more than four points in group 0, become (0,1), (0,2), (0,3), (0,4), so the next
            // call reads points 1 to 4.
            for (int i = 0; i < 4; i++)
            {
                controlPointsList.Add(ReturnMoveVector(
                                    ref pointGuide[i, 0],
                                    ref pointGuide[i, 1], i));
            }
        }

        /// <summary>
        /// 현재의 라인 이동을 빠져나가기 때문에 다른 맵으로 이동이 가능해졌습니다
        /// </summary>
        public void ExitMoveLoop()
        {
            isNextRoot = true;
        }
        
        private float _multiple = 3f;
        
        /// <summary>
        /// Builds the next window and advances moveIndex; called from Start before the first frame.
        /// </summary>
        public void MoveNextSpline()
        {
            MoveNext(currentRootIndex, moveIndex);
            moveIndex++;
            _curSpLineLength = ReturnSplineLength(moveIndex);
        }

        /// <summary>
        /// When force is true, speed eases toward zero; multiple sets the easing rate used for both
        /// stopping and normal speed changes.
        /// </summary>
        public void ForceStop(bool force, float multiple)
        {
            _forceStop = force;
            _multiple = multiple;
        }
        
        void FixedUpdate()
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame )
            {
                return;
            }

            if(_gunship == null)
            {
                return;
            }
            if(GameManager.Player.death == true)
            {
                return;
            }
            // Needs the full window of four points before moving.
            if (controlPointsList.Count > 3)
            {
                // Always advances on the segment from control point 1 to control point 2.
                DisplayCatmullRomSpline(1);
            }
        }

        /// <param name="pos">시작 스플라인 제어 지점</param>
        public void DisplayCatmullRomAllSpline(int pos) // (int)0 = p0, (int)1 = p1, (int)2 = p2, (int)3 = p3
        {
            Vector3 p0 = allPointList[ClampListAllPos(pos - 1)].transform.position;
            Vector3 p1 = allPointList[pos].transform.position;
            Vector3 p2 = allPointList[ClampListAllPos(pos + 1)].transform.position;
            Vector3 p3 = allPointList[ClampListAllPos(pos + 2)].transform.position;

            Vector3 lastPos = Vector3.zero;

            for (float t = 0; t < 1.0f; t += 0.1f)
            {
                Vector3 newPos = ReturnCatmullRom(t, p0, p1, p2, p3);

                if (t == 0)
                {
                    lastPos = newPos;
                }
                else
                {
                    lastPos = newPos;
                }
            }
        }

        /// <summary>
        /// p0 to p3 around pos wrap through ClampListPos, so pos 0 uses the last control point as
        /// p0.
        /// </summary>
        private void DisplayCatmullRomSpline(int pos) // (int)0 = p0, (int)1 = p1, (int)2 = p2, (int)3 = p3
        {
            Vector3 p0 = controlPointsList[ClampListPos(pos - 1)].position;
            Vector3 p1 = controlPointsList[pos].position;
            Vector3 p2 = controlPointsList[ClampListPos(pos + 1)].position;
            Vector3 p3 = controlPointsList[ClampListPos(pos + 2)].position;

            if (_forceStop)
            {
                // Time.deltaTime inside FixedUpdate is the fixed step; for example, speed 0,
                // target 20, step 0.02 and multiple 3 give a factor of 0.06 and a new speed of
                // 1.2.
                _currSpeed = Mathf.Lerp(_currSpeed, 0, Time.deltaTime * _multiple);
            }
            else
            {
                _currSpeed = Mathf.Lerp(_currSpeed, controlPointsList[pos].speed, Time.deltaTime * _multiple);
            }
            // Speed is divided by 10 before accumulating; at speed 20 and a 0.02 step this adds
            // 0.04.
            _sumDistance += Time.deltaTime * (_currSpeed / 10);

            // Fraction of the segment covered, which can exceed 1 on a frame that overshoots.
            currentPointTime = _sumDistance / _curSpLineLength;
            Vector3 newPos = ReturnCatmullRom(currentPointTime, p0, p1, p2, p3);

            // Direction from the previous position to the new one, scaled to the current speed.
            MoveDirection = (newPos - _gunshipTransform.position).normalized * _currSpeed;
            _gunshipTransform.position = newPos;

            //*지나온 포인트가 도착인지 아닌지 체크
            if (currentPointTime >= 1.0f)
            {
                // Finishing a segment slides the window one point forward, keeps the overshoot in
                // both progress and distance, and measures the next segment.
                _lastPos = newPos;
                MoveNext(currentRootIndex, moveIndex);
                moveIndex++;
                currentPointTime -= 1;
                _sumDistance -= _curSpLineLength;
                _curSpLineLength = ReturnSplineLength(pos);
            }
            else
            {
                // Turning is skipped until the gunship has moved more than 0.099 since the last
                // turn, which avoids noisy directions from tiny steps.
                Vector3 dir = newPos - _lastPos;

                if (dir.magnitude > 0.099f)
                {
                    dir.Normalize();

                    Quaternion dQuater = Quaternion.LookRotation(dir);

                    Vector3 localEulerAngle = _gunshipTransform.localRotation.eulerAngles;
                    Vector3 localFronVec3 = _gunshipTransform.localRotation * Vector3.forward;
                    localFronVec3.Normalize();

                    Vector3 targetFronVec3 = new Vector3();

                    // Keeps the current pitch, so only the heading turns toward the path.
                    Vector3 eular = dQuater.eulerAngles;
                    eular.x = localEulerAngle.x;
                    dQuater = Quaternion.Euler(eular);

                    targetFronVec3 = dQuater * Vector3.forward;
                    targetFronVec3.Normalize();

                    // Eases toward the target twice per frame, first by a fixed 0.1 and then by 10
                    // times the step.
                    _gunshipTransform.localRotation = Quaternion.Lerp(_gunshipTransform.localRotation,
                                                                      dQuater,
                                                                       0.1f);
                    Quaternion tempQuad = Quaternion.Lerp(_gunshipTransform.localRotation,
                                                                      dQuater,
                                                                      10f * Time.deltaTime);
                    _gunshipTransform.localRotation = tempQuad;

                    _lastPos = newPos;
                }
            }
        }
        
        /// <summary>
        /// Wraps indices outside the list; with four points, -1 becomes 3, 4 becomes 0 and 5
        /// becomes 1.
        /// </summary>
        private int ClampListPos(int pos)
        {
            if (pos < 0)
            {
                pos = controlPointsList.Count - 1;
            }

            if (pos > controlPointsList.Count)
            {
                pos = 1;
            }
            else if (pos > controlPointsList.Count - 1)
            {
                pos = 0;
            }

            return pos;
        }

        /// <summary>
        /// Applies the same wrapping as ClampListPos, over allPointList.
        /// </summary>
        private int ClampListAllPos(int pos)
        {
            if (pos < 0)
            {
                pos = allPointList.Count - 1;
            }

            if (pos > allPointList.Count)
            {
                pos = 1;
            }
            else if (pos > allPointList.Count - 1)
            {
                pos = 0;
            }

            return pos;
        }

        /// <summary>
        /// For cursors 0 to 2, reads the point and then copies the next cursor into this one.
        /// Cursor 3 instead advances by one point through the overload below and gets no speed.
        /// </summary>
        ControlSpline ReturnMoveVector(ref int rootIndex, ref int moveIndex, int moveAddress)
        {
            ControlSpline move = new ControlSpline();

            if (moveAddress == 3)
            {
                move.position = ReturnMoveVector(ref rootIndex, ref moveIndex);
                return move;
            }

            move.position = _dicSpLine[rootIndex][moveIndex].transform.position;

            move.speed = _dicSpLine[rootIndex][moveIndex]._fSpeed;
            rootIndex = pointGuide[moveAddress + 1, 0];
            moveIndex = pointGuide[moveAddress + 1, 1];

            return move;
        }

        Vector3 _lastPos = Vector3.zero;

        /// <summary>
        /// Steps within the group and wraps to index 0 at its end; for example, in a group of five,
        /// index 3 moves to 4 and index 4 wraps to 0.
        /// </summary>
        Vector3 ReturnMoveVector(ref int rootIndex, ref int moveIndex)
        {
            Vector3 move = new Vector3();
            
            if (_dicSpLine[rootIndex].Count > moveIndex + 1)
            {
                move = _dicSpLine[rootIndex][moveIndex].transform.position;
                moveIndex = moveIndex + 1;
            }
            else
            {
                move = _dicSpLine[rootIndex][moveIndex].transform.position;

                // After wrapping, the cursor moves to the next group when the path does not loop
                // or ExitMoveLoop was called, but only if a next group exists; otherwise it
                // repeats the current group.
                moveIndex = 0;

                //!자동으로 다음 루프로 돌아가는 곳입니다
                if (_listMoveSpline[rootIndex]._bLoop == false || isNextRoot == true)
                {
                    if (_dicSpLine.Count > rootIndex + 1)
                    {            
                        rootIndex = rootIndex + 1;
                        isNextRoot = false;
                    }
                }
            }
            return move;
        }

        /// <summary>
        /// Samples the segment starting at pos at t steps of 0.1; the result divides travelled
        /// distance in DisplayCatmullRomSpline.
        /// </summary>
        private float ReturnSplineLength(int pos)
        {
            float distance = 0f;
            Vector3 lastPos = Vector3.zero;

            for (float t = 0; t < 1.0f; t += 0.1f)
            {
                Vector3 p0 = controlPointsList[ClampListPos(pos - 1)].position;
                Vector3 p1 = controlPointsList[pos].position;
                Vector3 p2 = controlPointsList[ClampListPos(pos + 1)].position;
                Vector3 p3 = controlPointsList[ClampListPos(pos + 2)].position;
                Vector3 newPos = ReturnCatmullRom(t, p0, p1, p2, p3);

                if (t == 0)
                {
                    lastPos = newPos;
                }
                else
                {
                    distance = Vector3.Distance(lastPos, newPos);
                    lastPos = newPos;
                }
            }

            return distance;
        }
    }
}
