/*
 * Reads and writes a one-field JSON version record. LoadInRes reads the "version" TextAsset
 * through Resources. SaveFromBuild reads version.json from the project's Resources folder on disk,
 * replaces its version with VERSION and writes it back, so later LoadInRes calls see the new
 * value.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;
using LitJson;

namespace TELRATO
{

    public class VersionData
    {
        public string version { get; set; }

        public void Default()
        {
            // Fallback used by Load when the file parses to no object.
            version = "n/a";
        }
    }

    public class VersionManager : TSingleton<VersionManager>
    {
        private VersionData _versionData = null;
        public VersionData versionData { get { return _versionData; } }

        public string VERSION = string.Empty;
        private string _fileTile = "version";
        private string _fileName = "version.json";

        public void SaveFromBuild()
        {
            // An empty VERSION is rejected before the file is touched.
            if (VERSION.Length < 1)
            {
                throw new System.Exception("invalidate version info.");
            }

            // Load leaves _versionData unchanged on any error, so a missing or unreadable file
            // leads to the exception below unless data was loaded earlier.
            Load();

            if(_versionData == null)
            {
                throw new System.Exception("not found version info.");
            }
            _versionData.version = VERSION;

            Save();
        }

        public void LoadInRes()
        {
            try
            {
                StringBuilder sbFileName2 = new System.Text.StringBuilder(_fileTile);
                // Resources paths omit the extension, so "version" resolves to the version.json
                // asset.
                TextAsset textAsset = Resources.Load<TextAsset>(sbFileName2.ToString());
                if (textAsset != null)
                {
                    // The text is parsed to a generic JsonData and re-serialized before being
                    // mapped onto VersionData.
                    JsonData json = JsonMapper.ToObject(textAsset.text);
                    _versionData = JsonMapper.ToObject<VersionData>(json.ToJson());
                }
            }
            catch (Exception e)
            {
                // On failure, the previous _versionData is kept; it is null on first use, which
                // makes VersionDisplay hide its label.
                Debug.LogError("Version Exception caught: " + e.Message);
            }
        }

        public void Save()
        {
            if (_versionData == null)
            {
                return;
            }
            // In the editor, Application.dataPath is the project's Assets folder, so this writes
            // the same file that LoadInRes reads as a resource.
            string filePath = Application.dataPath + "/Resources/" + _fileName;
            try
            {
                // FileMode.Create truncates an existing file before the pretty-printed JSON is
                // written.
                using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                using (TextWriter textWriter = new StreamWriter(fs))
                {
                    JsonWriter writer = new JsonWriter();
                    writer.PrettyPrint = true;
                    JsonMapper.ToJson(_versionData, writer);
                    textWriter.Write(writer.ToString());
                }
            }
            catch (Exception e)
            {
                // Errors here go to the standard console output instead of the Unity log.
                Console.WriteLine("Version Exception caught: " + e.Message);
            }
        }

        public void Load()
        {
            try
            {
                string filePath = Application.dataPath + "/Resources/" + _fileName;

                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                using (StreamReader streamReader = new StreamReader(fs))
                {
                    JsonData Json = JsonMapper.ToObject(streamReader.ReadToEnd());
                    _versionData = JsonMapper.ToObject<VersionData>(Json.ToJson());
                    if (_versionData == null)
                    {
                        _versionData = new VersionData();
                        _versionData.Default();
                    }

                    streamReader.Close();
                    fs.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Version Exception caught: " + e.Message);
            }
        }
    }
}
