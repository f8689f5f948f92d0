/*
 * Keeps the save JSON from UserData in a file in the documents path, with a UTF-16 backup copy in
 * a folder several levels above persistentDataPath. OnSave writes the primary file and, by
 * default, the backup. OnLoad reads the primary file or falls back to the backup, pushes the
 * parsed sections into UserData and, when the backup was used, rewrites the primary file. Every
 * file access except the primary write in OnSave first checks READ_EXTERNAL_STORAGE through
 * PerMissionManager.
 */
using System.IO;
using System.Text;
using UnityEngine;
using System;
using LitJson;

namespace TELRATO
{
    public class JsonGameDataSave
    {
        /// <summary>
        /// Lines from the last successful ReadFile; OnLoad joins them into one string.
        /// </summary>
        public string[] Readfile;

        // 저장 파일 이름
        public string strResourceName = "SaveData.json";
        /// <summary>
        /// ReadFile appends every line it reads here, and nothing in this class clears it, so it
        /// grows over repeated reads.
        /// </summary>
        public string _all = string.Empty;

        public JsonGameDataSave()
        {

        }

        public bool IsLoaded { set; get; }

        public void Initialize()
        {
        }

        // 파일쓰기
        public void OnSave(bool isBackup = true)
        {
            // StreamWriter(path) creates or overwrites the file as UTF-8, with no permission
            // check.
            string DataPath = Utility.PathForDocumentsFile(strResourceName);
            string saveData = UserData.instance.OfflineDataToJson();
            using (TextWriter tw = new StreamWriter(DataPath))
            {
                tw.Write(saveData);
            }

            // OnLoad passes false when restoring from the backup, so the backup it just read is
            // not written straight back.
            if (isBackup)
            {
                SaveDataBackup(saveData);
            }
        }

        private void SaveDataBackup(string strData)
        {
            // Without the permission the backup is skipped silently and OnSave still completes.
            if (!PerMissionManager.instance.CheckPermission(PerMissionManager.EPermission.READ_EXTERNAL_STORAGE))
            {
                return;
            }
            string baseDir = UnityEngine.Application.persistentDataPath;
            // Climbs four levels as the external stream does: GetParent gives one level and each
            // Parent one more. The path must be deep enough, or Parent yields null.
            DirectoryInfo parentDir = Directory.GetParent(baseDir).Parent.Parent.Parent;

            string folderPath = parentDir.FullName + "/GunshipVR";
            DirectoryInfo di = new DirectoryInfo(folderPath);
            if (!di.Exists)
            {
                di.Create();
            }

            FileStream fileStream = new FileStream(folderPath + "/" + strResourceName, FileMode.Create, FileAccess.Write);
            // UTF-16 here must match the encoding that LoadBackupData passes to its reader.
            StreamWriter sw = new StreamWriter(fileStream, System.Text.Encoding.Unicode);
            sw.WriteLine(strData);
            sw.Close();
        }

        private string LoadBackupData()
        {
            if (!PerMissionManager.instance.CheckPermission(PerMissionManager.EPermission.READ_EXTERNAL_STORAGE))
            {
                return string.Empty;
            }
            string baseDir = UnityEngine.Application.persistentDataPath;
            string text = string.Empty;
            DirectoryInfo parentDir = Directory.GetParent(baseDir).Parent.Parent.Parent;
            string folderPath = parentDir.FullName + "/GunshipVR";

            DirectoryInfo di = new DirectoryInfo(folderPath);
            // A missing folder means no backup was ever written, so nothing is read.
            if (!di.Exists)
            {
                return string.Empty;
            }

            try
            {
                using (FileStream fileStream = new FileStream(folderPath + "/" + strResourceName, FileMode.Open, FileAccess.Read))
                {
                    StreamReader sr = new StreamReader(fileStream, System.Text.Encoding.Unicode);
                    if (sr != null)
                    {
                        string mystring;
                        while ((mystring = sr.ReadLine()) != null)
                        {
                            // Lines are joined with no separator, which drops the trailing newline
                            // from WriteLine. In JSON, line breaks only appear between tokens, so
                            // joining does not change how the text parses.
                            text += mystring;
                        }
                    }

                    sr.Close();
                }
            }
            catch (FileNotFoundException)
            {
                // Only a missing file maps to an empty result; other I/O errors leave this method
                // as exceptions.
                return string.Empty;
            }

            return text;
        }

        // 파일읽기
        public bool OnLoad()
        {
            IsLoaded = false;
            bool backupData = false;
            string DataPath = Utility.PathForDocumentsFile(strResourceName);

            string saveData = string.Empty;

            // The backup is tried only when the primary file could not be read, either because it
            // is absent or because the permission is denied. When the permission is denied, the
            // check below fails too and saveData stays empty.
            if (ReadFile(DataPath))
            {
                saveData = Utility.ConvertStringArrayToString(Readfile);
            }
            else if (PerMissionManager.instance.CheckPermission(PerMissionManager.EPermission.READ_EXTERNAL_STORAGE))
            {
                backupData = true;
                saveData = LoadBackupData();
            }

            if (saveData.Length == 0)
            {
                // IsLoaded is set true even on failure, so it marks that a load attempt finished
                // rather than that data exists.
                IsLoaded = true;
                return false;
            }

            try
            {
                JsonData jsonData = JsonMapper.ToObject(saveData);
                if (Utility.JsonDataContainsKey(jsonData, "data"))
                {
                    // Unlike JsonGameDataParser.Parsing, UserData is not cleared first, so
                    // sections absent from the file leave their current values untouched.
                    JsonData data = jsonData["data"];

                    if (Utility.JsonDataContainsKey(data, "fileinfo"))
                    {
                        UserData.instance.FileInfo.Parse(data["fileinfo"]);
                    }

                    if (Utility.JsonDataContainsKey(data, "user"))
                    {
                        UserData.instance.User.Parse(data["user"]);

                        if (Utility.JsonDataContainsKey(data, "stage"))
                        {
                            UserData.instance.Stage.Parse(data["stage"]);
                        }

                        if (Utility.JsonDataContainsKey(data, "unit"))
                        {
                            UserData.instance.Unit.Parse(data["unit"]);
                        }

                        if (Utility.JsonDataContainsKey(data, "module"))
                        {
                            UserData.instance.Module.Parse(data["module"]);
                        }

                        if (Utility.JsonDataContainsKey(data, "radar"))
                        {
                            UserData.instance.Radar.Parse(data["radar"]);
                        }

                        if (Utility.JsonDataContainsKey(data, "engine"))
                        {
                            UserData.instance.Engine.Parse(data["engine"]);
                        }

                        if (Utility.JsonDataContainsKey(data, "weapon"))
                        {
                            UserData.instance.Weapon.Parse(data["weapon"]);
                        }

                        if (Utility.JsonDataContainsKey(data, "defender"))
                        {
                            UserData.instance.Defender.Parse(data["defender"]);
                        }

                        if (Utility.JsonDataContainsKey(data, "item"))
                        {
                            UserData.instance.Item.Parse(data["item"]);
                        }

                        if (Utility.JsonDataContainsKey(data, "money"))
                        {
                            UserData.instance.money.Parse(data["money"]);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the JSON parse or a section parser lands here. Sections
                // parsed before the exception stay applied.
                IsLoaded = true;
                return false;
            }

            IsLoaded = true;
            if (backupData)
            {
                backupData = false;
                // Recreates the primary file from the restored data without rewriting the backup.
                OnSave(false);
            }
            return true;
        }

        private bool ReadFile(string DataPath)
        {
            // Denied permission reports the primary file as unreadable even if it exists.
            if (!PerMissionManager.instance.CheckPermission(PerMissionManager.EPermission.READ_EXTERNAL_STORAGE))
            {
                return false;
            }
            if (File.Exists(DataPath))
            {
                using (FileStream fileStream = new FileStream(DataPath, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader sr = new StreamReader(fileStream))
                    {
                        // Sized by a separate full read so the ReadLine loop fills one slot per
                        // line.
                        Readfile = new string[File.ReadAllLines(DataPath).Length];
                        string inputLine;
                        int index = 0;
                        while ((inputLine = sr.ReadLine()) != null)
                        {
                            Readfile[index] = inputLine;
                            index++;
                            _all = _all + inputLine + "/n";
                        }
                    }
                }
                return true;
            }
            return false;
        }

        public void OnReset()
        {
            // Does nothing without the permission. Only the primary file is emptied; the backup
            // keeps its content.
            if (!PerMissionManager.instance.CheckPermission(PerMissionManager.EPermission.READ_EXTERNAL_STORAGE))
            {
                return;
            }
            string DataPath = Utility.PathForDocumentsFile(strResourceName);

            using (FileStream fileStream = new FileStream(DataPath, FileMode.Create, FileAccess.Write))
            {
                using (TextWriter tw = new StreamWriter(fileStream))
                {
                    tw.Write(string.Empty);
                }
            }
        }
    }
}
