/*
 * Defines the serializable records behind the save file and a base class for sections that read
 * and write themselves as LitJson data. SaveFileInfo wraps a FileInfoElem and writes it as an
 * object with "Restore" and "Data" keys, which Parse reads back. It also stamps the creation and
 * latest times, both as text and as a packed integer.
 */
using UnityEngine;
using System;

namespace TELRATO
{
    [Serializable]
    public class SaveDataBase
    {
        /// <summary>
        /// Starts true and Clear sets it false; SaveFileInfo writes and reads it alongside its
        /// data.
        /// </summary>
        public bool Restore = true;

        public SaveDataBase()
        {
        }

        /// <summary>
        /// The default implementations do nothing; sections override the ones they need.
        /// </summary>
        public virtual void Parse(LitJson.JsonData data)
        {
        }

        public virtual void DataToJsonRestore(LitJson.JsonWriter writer)
        {
        }

        public virtual void DataToJson(LitJson.JsonWriter writer)
        {
        }

        public virtual void Clear()
        {
            Restore = false;
        }
    }

    [Serializable]
    public class CQuestElem
    {
        public int QuestIndex;
        public int QuestValue;
        public int QuestCompleteValue;
        public bool QuestComplete;

        public CQuestElem()
        {
            QuestIndex = 0;
            QuestValue = 0;
            QuestCompleteValue = 0;
            QuestComplete = false;
        }

        /// <summary>
        /// Resets to the same defaults as the constructor.
        /// </summary>
        public void Clear()
        {
            QuestIndex = 0;
            QuestValue = 0;
            QuestCompleteValue = 0;
            QuestComplete = false;
        }
    }

    [Serializable]
    public class MoneyElem : ItemInfo
    {
        public MoneyElem()
        {
        }
    }

    [Serializable]
    public class ItemElem : ItemInfo
    {
        public int effect;

        public ItemElem()
        {
        }
    }

    [Serializable]
    public class FileInfoElem
    {
        public int createDateValue;
        public int lateDateValue;

        /// <summary>
        /// Placeholder text until UpdateCreateData or UpdateLateData overwrites it.
        /// </summary>
        public string createDate = "create";
        public string lateDate = "late";
    }

    [Serializable]
    public class UserElem
    {
        public string token = string.Empty;
        public string id = string.Empty;
        public string nick = string.Empty;

        /// <summary>
        /// level and lastPlayEpisode default to 1; the other numbers start at 0.
        /// </summary>
        public int level = 1;
        public int exp;
        public string regDate = string.Empty;
        public int utcOffset;
        public string resTime = string.Empty;
        public int lastPlayEpisode = 1;
        public int lastPlayUnitIndex;
        public int lastPlayDifficulty;
        public int controllerMode;
    }

    [Serializable]
    public class SaveFileInfo : SaveDataBase
    {
        private FileInfoElem data = new FileInfoElem();

        public SaveFileInfo()
        {
        }

        public FileInfoElem Data
        {
            get { return data; }
            set { data = value; }
        }

        public override void Parse(LitJson.JsonData jsonData)
        {
            // Both the "Restore" and "Data" keys must exist. Restore is read by turning the JSON
            // value into text and parsing that as a boolean. FromJsonOverwrite updates fields in
            // the existing data object, so fields missing from the JSON keep their current values.
            Restore = Convert.ToBoolean(jsonData["Restore"].ToString());
            JsonUtility.FromJsonOverwrite(jsonData["Data"].ToJson(), data);
        }

        public override void DataToJsonRestore(LitJson.JsonWriter writer)
        {
            // The output shape is {"Restore": bool, "Data": {...}}, the form Parse expects.
            writer.WriteObjectStart();
            writer.WritePropertyName("Restore");
            LitJson.JsonMapper.ToJson(Restore, writer);
            writer.WritePropertyName("Data");
            DataToJson(writer);
            writer.WriteObjectEnd();
        }

        public override void DataToJson(LitJson.JsonWriter writer)
        {
            LitJson.JsonMapper.ToJson(data, writer);
        }

        public string createDate
        {
            get { return data.createDate;}
            set { data.createDate = value; }
        }
        
        public string lateDate
        {
            get { return data.lateDate; }
            set { data.lateDate = value; }
        }
        
        public int createDateValue
        {
            get { return data.createDateValue; }
            set { data.createDateValue = value; }
        }
        
        public int lateDateValue
        {
            get { return data.lateDateValue; }
            set { data.lateDateValue = value; }
        }

        public void UpdateCreateData()
        {
            // The date and time text use the current culture's short date and long time formats,
            // joined by "&".
            createDate = DateTime.Today.ToShortDateString() + "&" + System.DateTime.Now.ToLongTimeString();

            int result = 0;
            // Packs the time into bit fields: seconds in bits 0-5, minutes 6-11, hour 12-16, day
            // 17-21, month 22-25 and the two-digit year from bit 26. Larger values therefore mean
            // later times, as long as the year term stays below the sign bit. Example: hour 10,
            // minute 30 and second 5 contribute 10*4096 + 30*64 + 5 = 42885.
            result += (System.DateTime.Now.Year % 100) * (int)System.Math.Pow(2, 26);
            result += System.DateTime.Now.Month * (int)System.Math.Pow(2, 22);
            result += System.DateTime.Now.Day * (int)System.Math.Pow(2, 17);
            result += System.DateTime.Now.Hour * (int)System.Math.Pow(2, 12);
            result += System.DateTime.Now.Minute * (int)System.Math.Pow(2, 6);
            result += System.DateTime.Now.Second;
            createDateValue = result;
        }

        public void UpdateLateData()
        {
            // A value of 0 means creation was never stamped, so the first latest-time stamp also
            // sets creation.
            if (createDateValue == 0)
            {
                UpdateCreateData();
            }

            lateDate = DateTime.Today.ToShortDateString() + "&" + System.DateTime.Now.ToLongTimeString();

            int result = 0;
            result += (System.DateTime.Now.Year % 100) * (int)System.Math.Pow(2, 26);
            result += System.DateTime.Now.Month * (int)System.Math.Pow(2, 22);
            result += System.DateTime.Now.Day * (int)System.Math.Pow(2, 17);
            result += System.DateTime.Now.Hour * (int)System.Math.Pow(2, 12);
            result += System.DateTime.Now.Minute * (int)System.Math.Pow(2, 6);
            result += System.DateTime.Now.Second;
            lateDateValue = result;
        }
    }
}
