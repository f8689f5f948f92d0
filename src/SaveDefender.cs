/*
 * Keeps four integer slot values and round-trips them as a JSON object with the keys slot1 through
 * slot4, wrapped in the same Restore and Data envelope as the other save classes.
 */
using System;
using LitJson;


namespace TELRATO
{
	public class SaveDefender: SaveDataBase
	{
		public int slot1;
		public int slot2;
		public int slot3;
		public int slot4;
		
		public override void Parse(JsonData jsonData)
		{
			Restore = Convert.ToBoolean(jsonData["Restore"].ToString());
			JsonData data = jsonData["Data"];
			// Each value is read through its string form, so a non-numeric value makes
			// Convert.ToInt32 throw.
			slot1 = System.Convert.ToInt32(data["slot1"].ToString());
			slot2 = System.Convert.ToInt32(data["slot2"].ToString());
			slot3 = System.Convert.ToInt32(data["slot3"].ToString());
			slot4 = System.Convert.ToInt32(data["slot4"].ToString());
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
			writer.WriteObjectStart();

			// Copying the fields into an array lets one loop write all four, and index i maps to
			// key slot(i+1): i = 0 writes slot1 and i = 3 writes slot4.
			int[] arr = new [] { slot1, slot2, slot3, slot4 };
			for (int i = 0; i < 4; ++i)
			{
				string key = string.Format("slot{0}", i + 1);
				writer.WritePropertyName(key);
				JsonMapper.ToJson(arr[i], writer);
			}

			writer.WriteObjectEnd();
			
		}
	}
}
