/*
 * Wraps a single UserElem record and saves it in the Restore and Data envelope. UserSN, Level and
 * Exp read and write its id, level and exp fields.
 */
using System;
using LitJson;

namespace TELRATO
{
	[Serializable]
	public class SaveUser : SaveDataBase
	{
		private UserElem data = new UserElem();

		public UserElem Data
		{
			get {return data;}
			set {data = value;}
		}

		public override void Parse(JsonData jsonData)
		{
			Restore = Convert.ToBoolean(jsonData["Restore"].ToString());
			// FromJsonOverwrite fills the existing data object in place, so fields absent from the
			// JSON keep their current values.
			UnityEngine.JsonUtility.FromJsonOverwrite(jsonData["Data"].ToJson(), data);
		}
		public override void DataToJsonRestore(JsonWriter writer)
		{
			writer.WriteObjectStart();
			writer.WritePropertyName("Restore");		JsonMapper.ToJson(Restore, writer);
			writer.WritePropertyName("Data");
			DataToJson(writer);
			writer.WriteObjectEnd();
		}

		public override void DataToJson(JsonWriter writer)
		{
			JsonMapper.ToJson(data, writer);
		}

		public string UserSN
		{
			get { return data.id; }
			set { data.id = value; }
		}

		public int Level
		{
			get { return data.level; }
			set { data.level = value; }
		}

		public int Exp
		{
			get { return data.exp; }
			set { data.exp = value; }
		}
	}
}
