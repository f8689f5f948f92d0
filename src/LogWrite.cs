/*
 * Keeps a per-user JSON log of items gained and items used, stored in Log.json under the documents
 * path. Awake loads the file once, if it exists. It writes a fresh header instead when the file is
 * empty or was written for a different nick; otherwise it fills the two in-memory lists. GetItem
 * and DeleteItem append to those lists and then rewrite the whole file through WriteLog, so the
 * file holds the lists as of the last call, minus gained entries past the retention window.
 * Pressing L dumps both lists as text to LogOutput.txt.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

namespace TELRATO
{
    public class LogWrite : Singleton<LogWrite>
    {
        /// <summary>
        /// Raw lines of Log.json as read in Awake; stays null when the file does not exist.
        /// </summary>
        public string[] Readfile;
        public string strFileName = "Log.json";

        /// <summary>
        /// Items gained, deduplicated by ItemSN in GetItem; entries are never removed from memory,
        /// only filtered when written.
        /// </summary>
        List<ItemLog> getItemList = new List<ItemLog>();
        /// <summary>
        /// Items used; every DeleteItem call appends here, with no deduplication and no age filter.
        /// </summary>
        List<ItemLog> deleteItemList = new List<ItemLog>();


        void Awake()
        {
            string file = Utility.PathForDocumentsFile(strFileName);
            // With no file, nothing is created here; the first GetItem or DeleteItem call writes
            // it.
            if (File.Exists(file))
            {
                using (FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read))
                using (StreamReader streamReader = new StreamReader(fileStream))
                {
                    // The array length comes from a separate full read of the file, not from the
                    // open reader.
                    int lineMax = File.ReadAllLines(file).Length;
                    Readfile = new string[File.ReadAllLines(file).Length];
                    string line;
                    int i = 0;

                    while ((line = streamReader.ReadLine()) != null || i != lineMax)
                    {
                        Readfile[i] = line;
                        ++i;
                    }
                }


                StringBuilder jsonString = new StringBuilder();
                for (int i = 0; i < Readfile.Length; ++i)
                {
                    jsonString.Append(Readfile[i]);
                }
                // An empty file is replaced by a header holding only UserID and LastLogIn, and the
                // lists stay empty.
                if (jsonString.Length == 0)
                {
                    NewLogData();
                }
                else
                {
                    LitJson.JsonData data = LitJson.JsonMapper.ToObject(jsonString.ToString());

                    LoadLogData(data);
                }
            }
        }

        void Update()
        {
            // Each press of L overwrites LogOutput.txt with the current contents of both lists.
            if (UnityEngine.Input.GetKeyDown(KeyCode.L))
            {
                PrintLog();
            }
        }

        /// <summary>
        /// Overwrites Log.json with just the current nick and the current local time, dropping any
        /// logged items from the file; the in-memory lists are left as they are.
        /// </summary>
        void NewLogData()
        {
            string file = Utility.PathForDocumentsFile(strFileName);
            TextWriter textWrite = new StreamWriter(file);

            LitJson.JsonWriter jsonWriter = new LitJson.JsonWriter();
            jsonWriter.PrettyPrint = true;
            jsonWriter.WriteObjectStart();
            jsonWriter.WritePropertyName("UserID");
            jsonWriter.Write(Singleton<UserData>.instance.User.Data.nick);
            jsonWriter.WritePropertyName("LastLogIn");
            jsonWriter.Write(DateTime.Now.ToString());
            jsonWriter.WriteObjectEnd();

            textWrite.Write(jsonWriter.ToString());
            textWrite.Close();
        }

        /// <summary>
        /// Serialises the full state, replacing the file's previous contents: UserID, LastLogIn set
        /// to now, then the GetItem and DeleteItem arrays.
        /// </summary>
        void WriteLog()
        {
            string file = Utility.PathForDocumentsFile(strFileName);
            TextWriter textWrite = new StreamWriter(file);

            LitJson.JsonWriter jsonWriter = new LitJson.JsonWriter();
            jsonWriter.PrettyPrint = true;
            jsonWriter.WriteObjectStart();
            jsonWriter.WritePropertyName("UserID");
            jsonWriter.Write(Singleton<UserData>.instance.User.Data.nick);
            jsonWriter.WritePropertyName("LastLogIn");
            jsonWriter.Write(DateTime.Now.ToString());
            // Item
            jsonWriter.WritePropertyName("GetItem");
            jsonWriter.WriteArrayStart();
            for (int i = 0; i < getItemList.Count; ++i)
            {
                // Times are stored with DateTime.ToString and read back with DateTime.Parse, both
                // using the current culture.
                DateTime time = DateTime.Parse(getItemList[i].time.ToString());

                // Keeps an entry only until midnight two days after its date. One gained at 23:59
                // on day D has Date D 00:00; adding two days gives D+2 00:00, so it is written
                // until then and dropped from the file afterwards.
                if (time.Date.AddDays(2) > DateTime.Now)
                {
                    jsonWriter.WriteObjectStart();
                    jsonWriter.WritePropertyName("Time");
                    jsonWriter.Write(getItemList[i].time.ToString());
                    jsonWriter.WritePropertyName("ItemSN");
                    jsonWriter.Write(getItemList[i].ItemSN);
                    jsonWriter.WritePropertyName("ItemIndex");
                    jsonWriter.Write(getItemList[i].ItemIndex);
                    jsonWriter.WritePropertyName("ItemType");
                    // The enum is stored by name so LoadLogData can rebuild it with Enum.Parse.
                    jsonWriter.Write(getItemList[i].ItemType.ToString());
                    jsonWriter.WritePropertyName("ItemValue");
                    jsonWriter.Write(getItemList[i].ItemValue);
                    jsonWriter.WriteObjectEnd();
                }
            }
            jsonWriter.WriteArrayEnd();
            jsonWriter.WritePropertyName("DeleteItem");
            jsonWriter.WriteArrayStart();
            for (int i = 0; i < deleteItemList.Count; ++i)
            {
                jsonWriter.WriteObjectStart();
                jsonWriter.WritePropertyName("Time");
                jsonWriter.Write(deleteItemList[i].time.ToString());
                jsonWriter.WritePropertyName("ItemSN");
                jsonWriter.Write(deleteItemList[i].ItemSN);
                jsonWriter.WritePropertyName("ItemIndex");
                jsonWriter.Write(deleteItemList[i].ItemIndex);
                jsonWriter.WritePropertyName("ItemType");
                jsonWriter.Write(deleteItemList[i].ItemType.ToString());
                jsonWriter.WritePropertyName("ItemValue");
                jsonWriter.Write(deleteItemList[i].ItemValue);
                jsonWriter.WriteObjectEnd();
            }
            jsonWriter.WriteArrayEnd();
            jsonWriter.WriteObjectEnd();

            textWrite.Write(jsonWriter.ToString());
            textWrite.Close();
        }

        void LoadLogData(LitJson.JsonData json)
        {
            // A log written for a different nick is discarded: the file is reset to a bare header
            // and nothing is loaded into the lists.
            if (json["UserID"].ToString() != Singleton<UserData>.instance.User.Data.nick)
            {
                Debug.LogError("동일한 유저로 접속 하지 않았음");
                NewLogData();
                return;
            }

            // 아이템
            LitJson.JsonData GetItemJson = Utility.JsonDataContainsKey(json, "GetItem") ? json["GetItem"] : LitJson.JsonMapper.ToObject("[]");
            // A missing GetItem key is treated as an empty array, so a header-only file loads with
            // no entries.
            for (int i = 0; i < GetItemJson.Count; ++i)
            {
                LitJson.JsonData itemJson = GetItemJson[i];

                ItemLog item = new ItemLog();

                EItemType itemType = (EItemType)Enum.Parse(typeof(EItemType), itemJson["ItemType"].ToString());

                // The JSON values go through LitJson's explicit casts to long and int to match
                // SetItemBaseInfo.
                item.SetItemBaseInfo((long)itemJson["ItemSN"], (int)itemJson["ItemIndex"], itemType, (int)itemJson["ItemValue"]);
                item.time = DateTime.Parse(itemJson["Time"].ToString());

                // Entries are appended, not replaced, so the lists are expected to be empty when
                // this runs; here it is called only from Awake.
                getItemList.Add(item);
            }
            // 소모템
            LitJson.JsonData DeleteItemJson = Utility.JsonDataContainsKey(json, "DeleteItem") ? json["DeleteItem"] : LitJson.JsonMapper.ToObject("[]");
            // Used items are restored the same way as gained ones, including every entry the file
            // kept, since they carry no age limit.
            for (int i = 0; i < DeleteItemJson.Count; ++i)
            {
                LitJson.JsonData itemJson = DeleteItemJson[i];

                ItemLog item = new ItemLog();

                EItemType itemType = (EItemType)Enum.Parse(typeof(EItemType), itemJson["ItemType"].ToString());

                item.SetItemBaseInfo((long)itemJson["ItemSN"], (int)itemJson["ItemIndex"], itemType, (int)itemJson["ItemValue"]);
                item.time = DateTime.Parse(itemJson["Time"].ToString());
                deleteItemList.Add(item);
            }
        }

        /// <summary>
        /// Ignores an item whose ItemSN is already in getItemList, without rewriting the file.
        /// Otherwise it stamps the item with the current time, appends it and persists everything.
        /// </summary>
        public void GetItem(ItemInfo info)
        {
            for (int i = 0; i < getItemList.Count; ++i)
            {
                // The check covers every entry in memory, including ones WriteLog no longer writes
                // because they passed the two-day window.
                if (getItemList[i].ItemSN == info.ItemSN)
                    return;
            }

            // List ItemLog에 카운팅
            ItemLog ilItem = new ItemLog();
            ilItem.SetItemBaseInfo(info.ItemSN, info.ItemIndex, info.ItemType, info.ItemValue);
            ilItem.time = DateTime.Now;
            getItemList.Add(ilItem);
            WriteLog();
        }

        /// <summary>
        /// Logs each use separately, so using the same item twice yields two entries; the file is
        /// rewritten on every call.
        /// </summary>
        public void DeleteItem(ItemInfo info)
        {
            ItemLog ilItem = new ItemLog();
            ilItem.SetItemBaseInfo(info.ItemSN, info.ItemIndex, info.ItemType, info.ItemValue);
            ilItem.time = DateTime.Now;
            deleteItemList.Add(ilItem);
            WriteLog();
        }

        public void PrintLog()
        {
            // Builds the whole report in memory, one line per entry in list order: gained items
            // first, then used ones.
            string TotalString = Singleton<UserData>.instance.User.Data.nick + "유저의 아이템 로그 현황\n";
            TotalString += "획득한 아이템\n";

            for (int i = 0; i < getItemList.Count; ++i)
            {
                TotalString = TotalString + "획득시간[" + getItemList[i].time + "]-타입[" + getItemList[i].ItemType.ToString()
                              + "]-인덱스[" + getItemList[i].ItemIndex + "]-수량[" + getItemList[i].ItemValue + "]\n";
            }
            TotalString += "사용한 아이템\n";
            for (int i = 0; i < deleteItemList.Count; ++i)
            {
                TotalString = TotalString + "사용시간[" + deleteItemList[i].time + "]-타입[" + deleteItemList[i].ItemType.ToString()
                              + "]-인덱스[" + deleteItemList[i].ItemIndex + "]-수량[" + deleteItemList[i].ItemValue + "]\n";
            }

            string path;
            path = Utility.PathForDocumentsFile("LogOutput.txt");

            // FileMode.Create truncates any previous report, so only the latest dump is kept.
            FileStream outputFile = new FileStream(path, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(outputFile);

            sw.WriteLine(TotalString);

            sw.Close();
            outputFile.Close();
        }
    }
}
