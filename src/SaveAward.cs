/*
 * Holds award entries as a plain list of AwardElement records. Parse reads the Restore flag and
 * turns each element of the Data array into an AwardElement with Unity's JsonUtility.
 * DataToJsonRestore writes the same Restore and Data envelope back, with the list serialized by
 * LitJson.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
	/// 보상 저장
	[Serializable]
	public class AwardElement: ItemInfo
	{
		public int count;
	}

	public class SaveAward : SaveDataBase
	{
		private List<AwardElement> list = new List<AwardElement>();

		public override void Parse(JsonData jsonData)
		{
			Restore = Convert.ToBoolean(jsonData["Restore"].ToString());
			JsonData data = jsonData["Data"];

			for(int i=0; i<data.Count; i++)
			{
				JsonData forwardData = data[i];
				JsonData itemInfoData = forwardData;

				// Each entry's fields are stored flat on the entry itself.
				AwardElement element = UnityEngine.JsonUtility.FromJson<AwardElement>(itemInfoData.ToJson());

				// Parse appends without clearing the list, so a second call keeps the earlier
				// entries as well.
				list.Add(element);
			}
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
			JsonMapper.ToJson(list, writer);
		}
	}
}
