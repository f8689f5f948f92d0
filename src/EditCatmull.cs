/*
 * Edits path data in the AmmoPropelValue table using a set of child objects under _pathObject.
 * Update draws the children's world positions on each unpaused frame. SaveCatmull writes those
 * positions into consecutive table entries, SaveAll recomputes the length of every entry, and
 * LoadCatmull rebuilds the children as spheres from a range of entries. Both save methods reload
 * the table from its JSON first, so they start from the stored data. They then call ExportFiles,
 * which writes the JSON and two CSV files under Resources/DataTable with coordinates scaled by 100
 * to integers.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;

using UnityEngine;
using LitJson;

namespace TELRATO
{
    public class EditCatmull : MonoBehaviour
    {
        public GameObject _pathObject;
        /// <summary>
        /// First table key written by SaveCatmull and first key read by LoadCatmull.
        /// </summary>
        public int _JulDaeIndex;
        /// <summary>
        /// Last key read by LoadCatmull; the range is inclusive.
        /// </summary>
        public int _JulDaeLoadEndIndex;
        public int _iSectionLineCount = 50;

        void Update()
        {            
            // IsExist is checked first so the pause flag is only read when the environment
            // singleton is present.
            if (TSingleton<GameEnviroment>.IsExist() == true && TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }

            if (_pathObject == null)
            {
                return;
            }

            // The list is rebuilt every frame from the children's world positions in sibling
            // order, so moving or reordering children changes the drawn curve at once.
            List<Vector3> temp = new List<Vector3>();
            for (int i = 0, Max = _pathObject.transform.childCount; i < Max; i ++)
            {                
                Transform childTransform = _pathObject.transform.GetChild(i);
                temp.Add(childTransform.position);
            }

            Singleton<TableManager>.instance.ammoPropelValueTable.DrawCatmull(temp);            
        }

        public void SaveAll()
        {
            // Clearing before loading makes the dictionary hold only what the JSON contains, so
            // in-memory edits are replaced by the saved data before lengths are recomputed.
            Singleton<TableManager>.instance.ammoPropelValueTable.Clear();
            Singleton<TableManager>.instance.ammoPropelValueTable.LoadJson("AmmoPropelValue");

            foreach (KeyValuePair<int, AmmoPropelValueData> pair in Singleton<TableManager>.instance.ammoPropelValueTable.DicAmmoPropelValueData)
            {
                AmmoPropelValueData data = pair.Value;
                // Length is the straight-line distance from the origin to _vPos; for example,
                // (3,4,0) gives 5.
                data.Point._fLength = Vector3.Distance(Vector3.zero, data.Point._vPos);
            }

            ExportFiles();
        }

        public void SaveCatmull()
        {
            Singleton<TableManager>.instance.ammoPropelValueTable.Clear();
            Singleton<TableManager>.instance.ammoPropelValueTable.LoadJson("AmmoPropelValue");

            // Points go to consecutive keys: with _JulDaeIndex at 10 and three children, keys 10,
            // 11 and 12 are written.
            int iAmmoPropelValueIndex = _JulDaeIndex;
            AmmoPropelValueData tempData = null;
            List<Vector3> temp = new List<Vector3>();
            for (int i = 0; i < _pathObject.transform.childCount; i ++)
            {
                Transform childTransform = _pathObject.transform.GetChild(i);
                temp.Add(childTransform.position);
            }
            for (int i = 0; i < temp.Count; i ++)
            {
                // An existing entry is fetched, removed and re-added with a new Point, so its
                // other fields, such as SpeedBaseValue, carry over. Removing it first also keeps
                // the Add below from meeting a duplicate key.
                AmmoPropelValueData oldData = Singleton<TableManager>.instance.ammoPropelValueTable.Find(iAmmoPropelValueIndex);
                Singleton<TableManager>.instance.ammoPropelValueTable.RemoveAmmoPropelValueData(iAmmoPropelValueIndex);

                tempData = (oldData != null) ? oldData : new AmmoPropelValueData();
                tempData.AmmoPropelValueIndex = iAmmoPropelValueIndex;
                CatmullPoint tempPoint = new CatmullPoint();
                tempPoint._vPos.x = temp[i].x;
                tempPoint._vPos.y = temp[i].y;
                tempPoint._vPos.z = temp[i].z;
                tempPoint._fLength = Vector3.Distance(Vector3.zero, tempPoint._vPos);

                tempData.Point = tempPoint;
                Singleton<TableManager>.instance.ammoPropelValueTable.DicAmmoPropelValueData.Add(tempData.AmmoPropelValueIndex, tempData);
                ++iAmmoPropelValueIndex;
            }

            ExportFiles();
        }

        /// <summary>
        /// Converts every table entry to an integer record in dictionary enumeration order. The
        /// JSON and both CSVs are then written from this same list, so the three files share one
        /// row order.
        /// </summary>
        void ExportFiles()
        {
            List<AmmoPropelValueDataJson> tempJsonData = new List<AmmoPropelValueDataJson>();

            foreach (KeyValuePair<int, AmmoPropelValueData> pair in Singleton<TableManager>.instance.ammoPropelValueTable.DicAmmoPropelValueData)
            {
                AmmoPropelValueData data = pair.Value;

                AmmoPropelValueDataJson tempJson = new AmmoPropelValueDataJson();
                tempJson.AmmoPropelValueIndex = data.AmmoPropelValueIndex;
                // Scaling by 100 and casting to int truncates toward zero: 1.234 becomes 123 and
                // -0.567 becomes -56.
                tempJson.Xnum = (int)(data.Point._vPos.x * 100);
                tempJson.Ynum = (int)(data.Point._vPos.y * 100);
                tempJson.Znum = (int)(data.Point._vPos.z * 100);
                tempJson.Length = (int)(data.Point._fLength * 100);
                tempJson.SpeedBaseValue = (int)data.SpeedBaseValue;
                tempJsonData.Add(tempJson);
            }

            //Json 파일 세이브.
            string JsonName = Application.dataPath + "/Resources/DataTable/" + "AmmoPropelValue" + ".json";
            TextWriter tw = new StreamWriter(JsonName);
            JsonWriter writer = new JsonWriter(tw);
            writer.PrettyPrint = true;
            JsonMapper.ToJson(tempJsonData, writer);
            tw.Close();


            SaveText_SangDaeValue(tempJsonData);
            SaveText_JulDaeValue(tempJsonData);
        }

        /// <summary>
        /// Writes a CSV of relative values. The first row keeps its own coordinates and length, and
        /// each later row holds its difference from the row before it in the list. Each key is
        /// multiplied by 100. Example: Xnum values of 100 then 250 are written as 100 then 150, and
        /// key 3 is written as 300.
        /// </summary>
        public void SaveText_SangDaeValue(List<AmmoPropelValueDataJson> listAmmoPropelValueDataJson)
        {
            string fileXlxsName = "AmmoPropelValue_SangDae" + ".csv";

            string savePath = "/Resources/DataTable/";
            string strsavePath = Application.dataPath + savePath + fileXlxsName;
            try
            {
                StringBuilder sb = new StringBuilder();
                // UTF8Encoding(true) writes a byte order mark, and the false argument makes the
                // writer overwrite the file rather than append to it.
                using (StreamWriter file = new StreamWriter(strsavePath, false, new System.Text.UTF8Encoding(true)))
                {
                    sb.Append("AmmoPropelValueIndex,");
                    sb.Append("Xnum,");
                    sb.Append("Ynum,");
                    sb.Append("Znum,");

                    sb.Append("Length,");
                    sb.Append("SaveTypeMemo,");
                    sb.Append("Misc,");
                    sb.Append("\n");

                    int Xnum = 0;
                    int Ynum = 0;
                    int Znum = 0;
                    int Length = 0;
                    string Memo = string.Empty;

                    for (int i = 0; i < listAmmoPropelValueDataJson.Count; ++i)
                    {
                        // The scaled key is only written to the CSV; the unscaled key goes into
                        // the memo column.
                        int iAmmoPropelValueIndex = listAmmoPropelValueDataJson[i].AmmoPropelValueIndex * 100;
                        
                        if (i == 0)
                        {
                            Xnum = listAmmoPropelValueDataJson[i].Xnum;
                            Ynum = listAmmoPropelValueDataJson[i].Ynum;
                            Znum = listAmmoPropelValueDataJson[i].Znum;
                            Length = listAmmoPropelValueDataJson[i].Length;
                        }
                        else
                        {
                            // Differences follow list order, so the first row in the list serves
                            // as the base for all the rows after it.
                            Xnum = listAmmoPropelValueDataJson[i].Xnum - listAmmoPropelValueDataJson[i - 1].Xnum;
                            Ynum = listAmmoPropelValueDataJson[i].Ynum - listAmmoPropelValueDataJson[i - 1].Ynum;
                            Znum = listAmmoPropelValueDataJson[i].Znum - listAmmoPropelValueDataJson[i - 1].Znum;
                            Length = listAmmoPropelValueDataJson[i].Length - listAmmoPropelValueDataJson[i - 1].Length;
                        }

                        sb.Append(iAmmoPropelValueIndex + ",");
                        sb.Append(Xnum + ",");
                        sb.Append(Ynum + ",");
                        sb.Append(Znum + ",");

                        sb.Append(Length + ",");
                        // The memo column records the unscaled key, so each relative row can be
                        // matched to its source entry in the absolute data.
                        sb.Append("절대좌표인덱스 기준 : " + listAmmoPropelValueDataJson[i].AmmoPropelValueIndex + ",");
                        sb.Append(Memo + ",");
                        sb.Append("\n");                        
                    }

                    file.Write(sb.ToString());
                    file.Flush();
                }// End of using (StreamWriter file = ...
            }
            catch (IOException e)
            {
                // An IOException, such as one from a file held open elsewhere, is logged rather
                // than rethrown, so ExportFiles still goes on to write the second CSV.
                Debug.LogError(e.ToString() + " >>> " + fileXlxsName + " , 해당파일이 열려있는 상태인지 확인해주시기 바랍니다");
            }
        }

        /// <summary>
        /// Writes the same records as absolute values, copying each key and each scaled coordinate
        /// and length unchanged.
        /// </summary>
        public void SaveText_JulDaeValue(List<AmmoPropelValueDataJson> listAmmoPropelValueDataJson)
        {
            string fileXlxsName = "AmmoPropelValue_JulDae" + ".csv";

            string savePath = "/Resources/DataTable/";
            string strsavePath = Application.dataPath + savePath + fileXlxsName;
            try
            {
                StringBuilder sb = new StringBuilder();
                using (StreamWriter file = new StreamWriter(strsavePath, false, new System.Text.UTF8Encoding(true)))
                {
                    sb.Append("AmmoPropelValueIndex,");
                    sb.Append("Xnum,");
                    sb.Append("Ynum,");
                    sb.Append("Znum,");

                    sb.Append("Length,");
                    sb.Append("SaveTypeMemo,");
                    sb.Append("Misc,");
                    sb.Append("\n");

                    int Xnum = 0;
                    int Ynum = 0;
                    int Znum = 0;
                    int Length = 0;
                    string Memo = string.Empty;

                    for (int i = 0; i < listAmmoPropelValueDataJson.Count; ++i)
                    {
                        Xnum = listAmmoPropelValueDataJson[i].Xnum;
                        Ynum = listAmmoPropelValueDataJson[i].Ynum;
                        Znum = listAmmoPropelValueDataJson[i].Znum;
                        Length = listAmmoPropelValueDataJson[i].Length;

                        sb.Append(listAmmoPropelValueDataJson[i].AmmoPropelValueIndex + ",");
                        sb.Append(Xnum + ",");
                        sb.Append(Ynum + ",");
                        sb.Append(Znum + ",");

                        sb.Append(Length + ",");
                        // Every row gets the same fixed memo text, unlike the relative file, which
                        // records each row's key.
                        sb.Append("절대좌표값 연산,");
                        sb.Append(Memo + ",");
                        sb.Append("\n");
                    }

                    file.Write(sb.ToString());
                    file.Flush();
                }// End of using (StreamWriter file = ...
            }
            catch (IOException e)
            {
                Debug.LogError(e.ToString() + " >>> " + fileXlxsName + " , 해당파일이 열려있는 상태인지 확인해주시기 바랍니다");
            }
        }

        public void LoadCatmull()
        {                        
            Singleton<TableManager>.instance.ammoPropelValueTable.Clear();
            // Reloading gives the latest saved positions before the spheres are rebuilt.
            Singleton<TableManager>.instance.ammoPropelValueTable.LoadJson("AmmoPropelValue");

            List<AmmoPropelValueData> tempLoadData = new List<AmmoPropelValueData>();
            // Keys with no entry are skipped, so the spheres still get consecutive names when
            // there are gaps in the range.
            for (int i = _JulDaeIndex; i <= _JulDaeLoadEndIndex; ++i)
            {
                AmmoPropelValueData tempData = Singleton<TableManager>.instance.ammoPropelValueTable.Find(i);
                if (tempData != null)
                {
                    tempLoadData.Add(tempData);
                }
            }
            
            
            if (_pathObject != null)
            {
                // Children are gathered before any are destroyed, because DestroyImmediate removes
                // them at once, which would shift the indexes GetChild uses while looping over
                // childCount.
                List<GameObject> listDestroy = new List<GameObject>();
                for (int i = 0; i < _pathObject.transform.childCount; i++)
                {
                    Transform item = _pathObject.transform.GetChild(i);
                    listDestroy.Add(item.gameObject);
                }

                for (int i = 0; i < listDestroy.Count; i ++)
                {
                    DestroyImmediate(listDestroy[i]);
                }
            }
            

            for (int i = 0; i < tempLoadData.Count; i ++)
            {
                Vector3 vPos = new Vector3();
                vPos.x = tempLoadData[i].Point._vPos.x;
                vPos.y = tempLoadData[i].Point._vPos.y;
                vPos.z = tempLoadData[i].Point._vPos.z;

                // Each sphere becomes a child placed at its stored position and is named 1, 2 and
                // so on in load order; Update then draws the curve through the spheres.
                GameObject tempBallData = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                tempBallData.transform.SetParent(_pathObject.transform);
                tempBallData.transform.localPosition = vPos;
                tempBallData.name = (i + 1).ToString();
            }
        }        
    }
}
