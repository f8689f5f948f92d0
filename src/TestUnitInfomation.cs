/*
 * At Start, gathers the NonPlayerUnit objects that Resources.FindObjectsOfTypeAll returns, builds
 * one "scene,zone,UnitIndex" string per unit, and writes the list as pretty-printed JSON to
 * UnitInfo.json via Utility.PathForDocumentsFile.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.IO;
using LitJson;
using System.Text;

namespace TELRATO
{
	public class TestUnitInfomation : MonoBehaviour
	{
		List<NonPlayerUnit> listGameObjects = new List<NonPlayerUnit>();

		// Use this for initialization
		void Start()
		{
			NonPlayerUnit[] pObjectList = Resources.FindObjectsOfTypeAll(typeof(NonPlayerUnit)) as NonPlayerUnit[];
			foreach (NonPlayerUnit pItem in pObjectList)
			{
				listGameObjects.Add(pItem);
			}

			Print();
		}

		string GetSceneName()
		{
			// 중간 지점의 Scene 명칭을 참조 => Zone 단위로 정리됨
			string strName = SceneManager.GetActiveScene().name;
			// The active scene name needs at least four underscore-separated parts; "A_B_C_D_E"
			// yields "C_D", and fewer parts throws an index exception.
			string[] splitName = strName.Split('_');

			return splitName[2] + "_" + splitName[3];
		}

		/// <summary>
		/// True only when the unit has a parent whose name contains "Zone" or "Wave"; a null unit
		/// or no parent gives false.
		/// </summary>
		bool InnerZone(NonPlayerUnit unit)
		{
			if (unit == null)
				return false;
			if (unit.gameObject == null)
				return false;
			if (unit.transform == null)
				return false;
			if (unit.transform.parent == null)
				return false;

			string strName = unit.transform.parent.name;
			if (strName.IndexOf("Zone") != -1 || strName.IndexOf("Wave") != -1)
				return true;

			return false;
		}

		void Print()
		{
			List<string> listUnitInfo = new List<string>();
			int iCount = listGameObjects.Count;
			NonPlayerUnit item = null;
			for (int i = 0; i < iCount; ++i)
			{
				item = listGameObjects[i];

				// Units outside a zone are written with "None" as the zone.
				string strZoneName = InnerZone(item) ? item.gameObject.transform.parent.name : "None";

				StringBuilder sb = new StringBuilder();
				sb.Append(GetSceneName());
				sb.Append(",");
				sb.Append(strZoneName);
				sb.Append(",");
				sb.Append(item.UnitIndex);
				listUnitInfo.Add(sb.ToString());
			}

			OnSave(listUnitInfo);
		}

		public void OnSave(List<string> listUnitInfo)
		{
			// 파일정보
			string strFilePath = Utility.PathForDocumentsFile("UnitInfo.json");
			TextWriter tw = new StreamWriter(strFilePath);
			JsonWriter jw = new JsonWriter();

			jw.PrettyPrint = true;
			// Serialises the strings as a JSON array into the writer's buffer, which is then
			// written to the file in one piece.
			JsonMapper.ToJson(listUnitInfo, jw);

			tw.Write(jw.ToString());
			tw.Close();
		}
	}
}
