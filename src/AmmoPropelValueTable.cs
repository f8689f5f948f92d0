/*
 * Loads propel value rows, each a control point in hundredths plus a section length, and turns
 * chains of those points into positions along Catmull-Rom curves. LoadJson fills a dictionary
 * keyed by propel index, and GetCatmullPointList resolves an ammo's index list into ordered
 * CatmullPoints with running lengths. GetCatmullPos or GetMoveSplinePos then map a travelled
 * distance to a section and a ratio within it, walking the sections and adding each _fLength until
 * the sum reaches the distance, before evaluating CatmullRom. MakeSpline samples one curve section
 * into a list for the drawing helpers, and GetMoveSplineSection reports only which section a
 * distance falls in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
    /// <summary>
    /// Raw row as stored in the table: coordinates and length in hundredths plus a speed value, all
    /// integers mapped from JSON by property name.
    /// </summary>
    public class AmmoPropelValueDataJson
    {
        public AmmoPropelValueDataJson() { }
        public int AmmoPropelValueIndex { get; set; }
        public int Xnum { get; set; }
        public int Ynum { get; set; }
        public int Znum { get; set; }
        public int Length { get; set; }
        public int SpeedBaseValue { get; set; }
    }

    /// <summary>
    /// Runtime form of a row: LoadJson turns the three coordinates and the length into a
    /// CatmullPoint and copies SpeedBaseValue unscaled.
    /// </summary>
    public class AmmoPropelValueData
    {
        public AmmoPropelValueData() { }
        public int AmmoPropelValueIndex { get; set; }
        public CatmullPoint Point { get; set; }
        public float SpeedBaseValue { get; set; }
    }
    //---------------------------------------------------------------
    public class CatmullPoint
    {
        /// <summary>
        /// Control point of the curve; a new CatmullPoint starts at the origin.
        /// </summary>
        public Vector3 _vPos = new Vector3();
        /// <summary>
        /// Length of one section, read differently by the lookups: GetCatmullPos treats it as the
        /// curve into this point, and GetMoveSplinePos as the curve out of it.
        /// </summary>
        public float _fLength;
    }
    //---------------------------------------------------------------

    public class AmmoPropelValueTable
    {
        /// <summary>
        /// Number of samples MakeSpline appends per section; it needs to be at least 2, since the
        /// ratio divides by this count minus one.
        /// </summary>
        public int _iSectionLineCount = 50;
        /// <summary>
        /// Propel rows keyed by AmmoPropelValueIndex, filled by LoadJson and emptied only by Clear
        /// or RemoveAmmoPropelValueData.
        /// </summary>
        Dictionary<int, AmmoPropelValueData> _dicAmmoPropelValueData = new Dictionary<int, AmmoPropelValueData>();
        //---------------------------------------------------------------
        public Dictionary<int, AmmoPropelValueData> DicAmmoPropelValueData { get { return _dicAmmoPropelValueData; } }
        //---------------------------------------------------------------
        public void LoadJson(string strFileName)
        {
            // Adds to the dictionary without clearing it, so a reload needs Clear first; otherwise
            // the first index already present makes Add throw, and the catch ends the load there.
            // A missing resource leaves the table unchanged.
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(strFileName, false, true);
            if (textAsset != null)
            {
                try
                {
                    JsonData jdocs = JsonMapper.ToObject(textAsset.text);

                    for (int i = 0; i < jdocs.Count; i++)
                    {
                        AmmoPropelValueDataJson jdoc = JsonMapper.ToObject<AmmoPropelValueDataJson>(jdocs[i].ToJson());
                        AmmoPropelValueData item = new AmmoPropelValueData();
                        item.AmmoPropelValueIndex = jdoc.AmmoPropelValueIndex;
                        item.Point = new CatmullPoint();
                        // Stored values are hundredths: an Xnum of 150 becomes 1.5, and a Length
                        // of 250 becomes 2.5.
                        item.Point._vPos.x = jdoc.Xnum * 0.01f;
                        item.Point._vPos.y = jdoc.Ynum * 0.01f;
                        item.Point._vPos.z = jdoc.Znum * 0.01f;
                        item.Point._fLength = jdoc.Length * 0.01f;
                        // Unlike the position, the speed value is copied without scaling.
                        item.SpeedBaseValue = jdoc.SpeedBaseValue;
                        _dicAmmoPropelValueData.Add(item.AmmoPropelValueIndex, item);
                    }
                }
                catch (Exception ex)
                {
                    // Rows added before the failure stay in the dictionary.
                    Debug.LogError("AmmoPropelValueTable Exception caught: " + ex.Message);
                }
            }
        }
        //---------------------------------------------------------------
        public void Clear()
        {
            _dicAmmoPropelValueData.Clear();
        }
        public AmmoPropelValueData Find(int iAmmoPropelValueIndex)
        {
            // Returns null for an index not in the table; GetAmmoPropelValueDataList relies on
            // this to skip missing rows.
            AmmoPropelValueData data = null;
            if (_dicAmmoPropelValueData.ContainsKey(iAmmoPropelValueIndex))
            {
                data = DicAmmoPropelValueData[iAmmoPropelValueIndex];
            }
            return data;
        }
        //---------------------------------------------------------------
        public void RemoveAmmoPropelValueData(int iIndex)
        {
            // Removing an absent index does nothing.
            if (_dicAmmoPropelValueData.ContainsKey(iIndex))
            {
                _dicAmmoPropelValueData.Remove(iIndex);
            }
        }
        //---------------------------------------------------------------
        /// <summary>
        /// CatmullRom의 곡선의 한점을 계산해서 돌려준다.
        /// </summary>
        /// <param name="v0">v1의 앞의 제어점</param>
        /// <param name="v1">곡선경로상의 v2의 시작점</param>
        /// <param name="v2">곡선경로상의 v1의 끝점 </param>
        /// <param name="v3">v2의 뒤의 제어점</param>
        /// <param name="fRatio">진행비율</param>
        /// <returns></returns>
        public Vector3 CatmullRom(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, float fRatio)
        {
            // Uniform Catmull-Rom blend: at fRatio 0 the result is v1 and at 1 it is v2, with v0
            // and v3 shaping the tangents. Ratios outside 0 to 1 extrapolate the same cubic.
            Vector3 v = 0.5f * (2f * v1 + (-v0 + v2) * fRatio + (2f * v0 - 5f * v1 + 4f * v2 - v3) * fRatio * fRatio + (-v0 + 3f * v1 - 3f * v2 + v3) * fRatio * fRatio * fRatio);
            return v;
        }
        //---------------------------------------------------------------
        public void MakeSpline(ref List<Vector3> listCatmullRomPoint, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
        {
            for (int i = 0; i < _iSectionLineCount; i++)
            {
                // The ratio runs from 0 to 1 inclusive, so with 50 samples the steps are 0, 1/49
                // and so on up to 1. Back-to-back sections that share an end point therefore both
                // add that point.
                float fRatio = (float)i / (float)(_iSectionLineCount - 1);
                Vector3 vPos = CatmullRom(v0, v1, v2, v3, fRatio);
                // Appends to the caller's list, so calls for successive sections build one point
                // list in order.
                listCatmullRomPoint.Add(vPos);
            }
        }
        //---------------------------------------------------------------
        public void DrawCatmull(List<Vector3> listPos)
        {
            // Collects samples for every section into a local list. One to three points use the
            // origin as the leading control points, while four or more form a closed loop whose
            // first section takes the last point as its leading control point.
            List<Vector3> listCatmullRomPoint = new List<Vector3>();

            if (listPos.Count == 1)
            {
                MakeSpline(ref listCatmullRomPoint, Vector3.zero, Vector3.zero, listPos[0], listPos[0]);
            }
            else if (listPos.Count == 2)
            {
                MakeSpline(ref listCatmullRomPoint, Vector3.zero, Vector3.zero, listPos[0], listPos[1]);
                MakeSpline(ref listCatmullRomPoint, Vector3.zero, listPos[0], listPos[1], listPos[1]);
            }
            else if (listPos.Count == 3)
            {
                MakeSpline(ref listCatmullRomPoint, Vector3.zero, Vector3.zero, listPos[0], listPos[1]);
                MakeSpline(ref listCatmullRomPoint, Vector3.zero, listPos[0], listPos[1], listPos[2]);
                MakeSpline(ref listCatmullRomPoint, listPos[0], listPos[1], listPos[2], listPos[2]);
            }
            else
            {
                for (int i = 0; i < listPos.Count; i++)
                {
                    if (i == 0)
                    {
                        MakeSpline(ref listCatmullRomPoint, listPos[listPos.Count - 1], listPos[0], listPos[1], listPos[2]);
                    }
                    else if (i == 1)
                    {
                        MakeSpline(ref listCatmullRomPoint, listPos[0], listPos[1], listPos[2], listPos[3]);
                    }
                    else if (i == listPos.Count - 1)
                    {
                        // For the last point the section wraps to point 0, which closes the loop;
                        // with 4 points this uses points 2, 3, 0 and 1.
                        MakeSpline(ref listCatmullRomPoint, listPos[i - 1], listPos[i], listPos[0], listPos[1]);
                    }
                    else
                    {
                        // The modulo wraps only the trailing control point, which matters for the
                        // second-to-last point.
                        MakeSpline(ref listCatmullRomPoint, listPos[i - 1], listPos[i], listPos[i + 1], listPos[(i + 2) % listPos.Count]);
                    }
                }
            }

            for (int i = 0; i < listCatmullRomPoint.Count - 1; i++)
            {
            }
        }

        //---------------------------------------------------------------
        /// <summary>
        /// AmmoPropelValueIndex를 통해서 탄도 카멀롬 리스트와 리스트 구간 길이 리스트를 돌려준다.
        /// </summary>
        /// <param name="listAmmoPropelValueIndex">ex) { 1,2,3,}</param>
        /// <returns></returns>
        public List<CatmullPoint> GetCatmullPointList(List<int> listAmmoPropelValueIndex, out List<float> listCatmullLength)
        {
            // Returns points in the order of the index list, skipping indexes not in the table,
            // and fills listCatmullLength with running totals of their lengths at matching
            // positions; lengths 2, 3 and 5 give totals 2, 5 and 10.
            List<CatmullPoint> listCatmullPoint = new List<CatmullPoint>();
            listCatmullLength = new List<float>();
            for (int i = 0, iCount = listAmmoPropelValueIndex.Count; i < iCount; i++)
            {
                if (_dicAmmoPropelValueData.ContainsKey(listAmmoPropelValueIndex[i]))
                {
                    AmmoPropelValueData data = _dicAmmoPropelValueData[listAmmoPropelValueIndex[i]];
                    listCatmullPoint.Add(data.Point);

                    float fLength = data.Point._fLength;
                    if (listCatmullLength.Count == 0)
                    {
                        listCatmullLength.Add(fLength);
                    }
                    else
                    {
                        // Reads the last running total, so indexes missing from the table are
                        // skipped without shifting the list.
                        float fTotalLength = listCatmullLength[listCatmullLength.Count - 1] + fLength;
                        listCatmullLength.Add(fTotalLength);
                    }
                }
            }
            //---------------------------------------------------------------
            return listCatmullPoint;
        }
        /// <summary>
        /// 인자값으로 포지션 리스트와 이동할 거리를 받아서 리스트에서의 해당 위치를 돌려준다
        /// </summary>
        /// <param name="fDistance">이동할 거리</param>
        /// <returns></returns>
        public Vector3 GetCatmullPos(List<CatmullPoint> listCatmullPoint, float fDistance)
        {
            // Finds the section containing fDistance by adding lengths until the sum reaches it,
            // then evaluates the curve there; section i ends at point i, and section 0 starts at
            // the origin. With lengths 2, 3 and 5 and a distance of 4, the sum passes 4 at section
            // 1, so the ratio is (4 - 2) / 3, about 0.67.
            Vector3 vPos;
            vPos = new Vector3();
            float fLengthPos = 0;
            // On an empty list iIndex is -1, no branch below matches, and all four control points
            // stay zero, so the result is the origin.
            int iIndex = listCatmullPoint.Count - 1;
            float fRatio = 1;
            for (int i = 0, iCount = listCatmullPoint.Count; i < iCount; i++)
            {
                float fPreLengthPos = fLengthPos;
                fLengthPos = fLengthPos + listCatmullPoint[i]._fLength;
                if (fDistance <= fLengthPos)
                {
                    iIndex = i;
                    //비율 = (이동할 거리 - 현재위치 이전의 총합)/현재위치 구간의 길이
                    float fDiv = fDistance - fPreLengthPos;
                    fRatio = fDiv / listCatmullPoint[i]._fLength;
                    break;
                }
            }
            //---------------------------------------------------------------
            //이동할 포지션인 vNewPos 을 구한다.
            Vector3 pos0;
            pos0 = new Vector3();
            Vector3 pos1;
            pos1 = new Vector3();
            Vector3 pos2;
            pos2 = new Vector3();
            Vector3 pos3;
            // If fDistance is past the total length, the last section is used at ratio 1, so the
            // result is the end of the path.
            pos3 = new Vector3();
            //리스트 크기가 2보다 크면
            //리스트 앞뒤에 하나씩의 값이 필요함. 
            if (listCatmullPoint.Count > 2)
            {
                //0번째 위치이면
                if (iIndex == 0)
                {
                    // The first section curves from the origin to point 0, with point 1 as the
                    // trailing control point.
                    pos0 = Vector3.zero;
                    pos1 = Vector3.zero;
                    pos2 = listCatmullPoint[iIndex]._vPos;
                    pos3 = listCatmullPoint[iIndex + 1]._vPos;
                }
                //가장 앞에서 두번째 위치이면
                else if (iIndex == 1)
                {
                    pos0 = Vector3.zero;
                    pos1 = listCatmullPoint[iIndex - 1]._vPos;
                    pos2 = listCatmullPoint[iIndex]._vPos;
                    pos3 = listCatmullPoint[iIndex + 1]._vPos;
                }
                //마지막번호 위치이면
                else if (iIndex == (listCatmullPoint.Count - 1))
                {
                    // The last point repeats as the trailing control point, so the curve ends on
                    // it without needing a point beyond.
                    pos0 = listCatmullPoint[iIndex - 2]._vPos;
                    pos1 = listCatmullPoint[iIndex - 1]._vPos;
                    pos2 = listCatmullPoint[iIndex]._vPos;
                    pos3 = listCatmullPoint[iIndex]._vPos;
                }
                else
                {
                    // A middle section uses the two points before it and the one after it; iIndex
                    // + 1 is in range because the last index took the branch above.
                    pos0 = listCatmullPoint[iIndex - 2]._vPos;
                    pos1 = listCatmullPoint[iIndex - 1]._vPos;
                    pos2 = listCatmullPoint[iIndex]._vPos;
                    pos3 = listCatmullPoint[iIndex + 1]._vPos;
                }
            }
            //리스트 크기가 2이면
            //여기서는 0번째일때만 해당됨. 리스트 크기가 2이면 가장 앞뒤에 스플라인 앞뒤로 필요한 값을 빼고는 모두 비워서 돌려보낸다.
            else if (listCatmullPoint.Count == 2)
            {
                if (iIndex == 0)
                {
                    // With two points, section 0 runs from the origin to point 0, and section 1
                    // below runs from point 0 to point 1.
                    pos0 = Vector3.zero;
                    pos1 = Vector3.zero;
                    pos2 = listCatmullPoint[iIndex]._vPos;
                    pos3 = listCatmullPoint[iIndex]._vPos;
                }
                else
                {
                    pos0 = Vector3.zero;
                    pos1 = listCatmullPoint[iIndex - 1]._vPos;
                    pos2 = listCatmullPoint[iIndex]._vPos;
                    pos3 = listCatmullPoint[iIndex]._vPos;
                }
            }
            //리스트 크기가 1이면
            //리스트 크기가 1이면 pos0/pos1은 0을 넣어서 돌려보낸다. 
            else if (listCatmullPoint.Count == 1)
            {
                // A single point gives one section from the origin to that point.
                pos0 = Vector3.zero;
                pos1 = Vector3.zero;
                pos2 = listCatmullPoint[iIndex]._vPos;
                pos3 = listCatmullPoint[iIndex]._vPos;
            }
            //---------------------------------------------------------------
            vPos = CatmullRom(pos0, pos1, pos2, pos3, fRatio);
            return vPos;
        }
        public float GetCatmullLength(List<CatmullPoint> listCatmullPoint)
        {
            // Sum of all section lengths, matching the last running total from GetCatmullPointList
            // for the same points; an empty list gives 0.
            float fLength = 0;
            for (int i = 0, iCount = listCatmullPoint.Count; i < iCount; i++)
            {
                fLength = fLength + listCatmullPoint[i]._fLength;
            }
            return fLength;
        }
        /// <summary>
        /// Move
        /// </summary>
        /// <param name="listPos"></param>
        /// <param name="isLoop"></param>
        public void DrawMoveSpline(List<Vector3> listPos, bool isLoop)
        {
            // Collects samples into a local list, with sections running from each point to the
            // next and the end points repeated as their own outer control points; fewer than two
            // points add nothing.
            List<Vector3> listCatmullRomPoint = new List<Vector3>();

            if (listPos.Count == 1)
            {
                return;
            }
            else if (listPos.Count == 2)
            {
                MakeSpline(ref listCatmullRomPoint, listPos[0], listPos[0], listPos[1], listPos[1]);
            }
            else if (listPos.Count == 3)
            {
                MakeSpline(ref listCatmullRomPoint, listPos[0], listPos[0], listPos[1], listPos[2]);
                MakeSpline(ref listCatmullRomPoint, listPos[0], listPos[1], listPos[2], listPos[2]);
            }
            else if (listPos.Count == 4)
            {
                MakeSpline(ref listCatmullRomPoint, listPos[0], listPos[0], listPos[1], listPos[2]);
                MakeSpline(ref listCatmullRomPoint, listPos[0], listPos[1], listPos[2], listPos[3]);
                MakeSpline(ref listCatmullRomPoint, listPos[1], listPos[2], listPos[3], listPos[3]);
            }
            else
            {
                for (int i = 0; i < listPos.Count; i++)
                {
                    if (isLoop == true)
                    {
                        if (i == 0)
                        {
                            // Five or more points go through the table held by the TableManager
                            // singleton, so that instance's _iSectionLineCount sets the sample
                            // count. In loop mode point 0 is its own leading control point, and
                            // the modulo makes the last section run from the last point back to
                            // point 0.
                            Singleton<TableManager>.instance.ammoPropelValueTable.MakeSpline(ref listCatmullRomPoint, listPos[i], listPos[i], listPos[i + 1], listPos[i + 2]);
                        }
                        else
                        {
                            Singleton<TableManager>.instance.ammoPropelValueTable.MakeSpline(ref listCatmullRomPoint, listPos[i - 1], listPos[i], listPos[(i + 1) % listPos.Count], listPos[(i + 2) % listPos.Count]);
                        }
                    }
                    else
                    {
                        // Without looping, indexes are clamped into range, so the ends repeat
                        // their own points as control points and the final section starts and ends
                        // at the last point.
                        Singleton<TableManager>.instance.ammoPropelValueTable.MakeSpline(ref listCatmullRomPoint, listPos[Mathf.Clamp(i - 1, 0, listPos.Count - 1)], listPos[Mathf.Clamp(i, 0, listPos.Count - 1)], listPos[Mathf.Clamp(i + 1, 0, listPos.Count - 1)], listPos[Mathf.Clamp(i + 2, 0, listPos.Count - 1)]);
                    }
                }
            }

            for (int i = 0; i < listCatmullRomPoint.Count - 1; i++)
            {
            }
        }
        public Vector3 GetMoveSplinePos(List<CatmullPoint> listCatmullPoint, float fDistance, bool loop, out bool bEnd)
        {
            // Maps fDistance to a section and ratio as GetCatmullPos does, but here section i runs
            // from point i to point i + 1, with no section from the origin. With lengths 2, 3 and
            // 5 and a distance of 4 when not looping, section 1 at ratio 2/3 curves from point 1
            // to point 2, with points 0 and 2 as controls. A distance beyond the total sets bEnd.
            Vector3 vPos;
            vPos = new Vector3();
            float fLengthPos = 0;
            int iIndex = 0;
            float fRatio = 0;
            bEnd = false;
            bool bFind = false;
            for (int i = 0; i < listCatmullPoint.Count; i++)
            {
                float fPreLengthPos = fLengthPos;
                fLengthPos = fLengthPos + listCatmullPoint[i]._fLength;
                if (fDistance <= fLengthPos)
                {
                    iIndex = i;
                    //비율 = (이동할 거리 - 현재위치 이전의 총합)/현재위치 구간의 길이
                    float fDiv = fDistance - fPreLengthPos;
                    fRatio = fDiv / listCatmullPoint[i]._fLength;

                    if (iIndex == listCatmullPoint.Count)
                    {
                        bEnd = true; ;
                    }
                    bFind = true;
                    break;
                }
            }
            //bFind에 못찾았으면 bEnd도 설정한다.
            //bFind는 테이블 오류나 수학적 계산 오류시 걸리게 남겨둔다.
            if (bFind == false)
                bEnd = true;
            if (bEnd == false)
            {
                //---------------------------------------------------------------
                //이동할 포지션인 vNewPos 을 구한다.
                Vector3 pos0;
                pos0 = new Vector3();
                Vector3 pos1;
                pos1 = new Vector3();
                Vector3 pos2;
                pos2 = new Vector3();
                Vector3 pos3;
                pos3 = new Vector3();
                //리스트 크기가 2보다 크면
                if (listCatmullPoint.Count > 2)
                {
                    if (loop == true)
                    {
                        if (iIndex == 0)
                        {
                            // When looping, section 0 takes the last point as its leading control
                            // point, and the modulo on later sections wraps the last section back
                            // to point 0.
                            pos0 = listCatmullPoint[listCatmullPoint.Count - 1]._vPos;
                            pos1 = listCatmullPoint[iIndex]._vPos;
                            pos2 = listCatmullPoint[iIndex + 1]._vPos;
                            pos3 = listCatmullPoint[iIndex + 2]._vPos;
                        }
                        else
                        {
                            pos0 = listCatmullPoint[iIndex - 1]._vPos;
                            pos1 = listCatmullPoint[iIndex]._vPos;
                            pos2 = listCatmullPoint[(iIndex + 1) % listCatmullPoint.Count]._vPos;
                            pos3 = listCatmullPoint[(iIndex + 2) % listCatmullPoint.Count]._vPos;
                        }
                    }
                    else
                    {
                        // Clamping repeats the first and last points at the ends; with 4 points,
                        // section 3 uses points 2, 3, 3 and 3.
                        pos0 = listCatmullPoint[Mathf.Clamp(iIndex - 1, 0, listCatmullPoint.Count - 1)]._vPos;
                        pos1 = listCatmullPoint[Mathf.Clamp(iIndex, 0, listCatmullPoint.Count - 1)]._vPos;
                        pos2 = listCatmullPoint[Mathf.Clamp(iIndex + 1, 0, listCatmullPoint.Count - 1)]._vPos;
                        pos3 = listCatmullPoint[Mathf.Clamp(iIndex + 2, 0, listCatmullPoint.Count - 1)]._vPos;
                    }
                }
                //리스트 크기가 2이면
                else if (listCatmullPoint.Count == 2)
                {
                    // With two points, index 1 uses zero leading control points; index 0 runs
                    // from point 0 to point 1.
                    if (iIndex == 1)
                    {
                        pos0 = Vector3.zero;
                        pos1 = Vector3.zero;
                        pos2 = listCatmullPoint[iIndex]._vPos;
                        pos3 = listCatmullPoint[iIndex]._vPos;
                    }
                    else
                    {
                        pos0 = listCatmullPoint[0]._vPos;
                        pos1 = listCatmullPoint[0]._vPos;
                        pos2 = listCatmullPoint[1]._vPos;
                        pos3 = listCatmullPoint[1]._vPos;
                    }
                }
                //리스트 크기가 1이면
                if (listCatmullPoint.Count == 1)
                {
                    // A single point is returned as is, whatever the distance within its section.
                    vPos = listCatmullPoint[0]._vPos;
                }
                else
                {
                    vPos = CatmullRom(pos0, pos1, pos2, pos3, fRatio);
                }
                //---------------------------------------------------------------
            }
            else
            {
                // Past the end, the last point is returned directly without evaluating the curve.
                vPos = listCatmullPoint[listCatmullPoint.Count - 1]._vPos;
            }
            return vPos;
        }
        public int GetMoveSplineSection(List<CatmullPoint> listCatmullPoint, float fDistance, out float fRatio)
        {
            // Returns the first section whose running total reaches fDistance, or the last index
            // when the distance is beyond the total; lengths 2, 3 and 5 give section 1 for 4 and
            // section 2 for 20. fRatio is set to 0 and not computed here, and an empty list
            // returns -1.
            float fLengthPos = 0;
            int iIndex = 0;
            fRatio = 0;
            bool bFind = false;
            for (int i = 0; i < listCatmullPoint.Count; i++)
            {
                fLengthPos = fLengthPos + listCatmullPoint[i]._fLength;
                if (fDistance <= fLengthPos)
                {
                    iIndex = i;
                    bFind = true;
                    break;
                }
            }
            if (bFind == false)
                iIndex = listCatmullPoint.Count - 1;
            return iIndex;
        }
    }
}
