/*
 * Keeps the save text in a file under the documents path from Utility.PathForDocumentsFile,
 * implementing the IGameDataStream overrides. Load reads the file line by line into _readData and
 * sets IsLoaded only when it finds text. Save overwrites the file in full, and Reset truncates it
 * to zero bytes.
 */
using System.IO;

namespace TELRATO
{
    public class LocalDataSteam : IGameDataStream
    {
        public LocalDataSteam()
        {
        }

        public override bool Load()
        {
            IsLoaded = false;

            string DataPath = Utility.PathForDocumentsFile(_streamName);
            // A missing file leaves _readData from any earlier load unchanged.
            if (!File.Exists(DataPath))
            {
                IsLoaded = false;
                return false;
            }

            string[] arrayData;
            using (FileStream fileStream = new FileStream(DataPath, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fileStream))
                {
                    arrayData = new string[File.ReadAllLines(DataPath).Length];
                    string inputLine;
                    int index = 0;
                    while ((inputLine = sr.ReadLine()) != null)
                    {
                        arrayData[index] = inputLine;
                        index++;
                    }
                }
            }

            _readData = Utility.ConvertStringArrayToString(arrayData);
            // Empty content returns false with IsLoaded still false.
            if (_readData.Length == 0)
            {
                return false;
            }

            IsLoaded = true;

            return true;
        }

        public override bool Save(string saveData)
        {
            string DataPath = Utility.PathForDocumentsFile(_streamName);

            // StreamWriter(path) replaces any existing content as UTF-8. Unlike the external
            // stream, no trailing newline is added, and the result is always true.
            using (TextWriter tw = new StreamWriter(DataPath))
            {
                tw.Write(saveData);
            }
            return true;
        }

        public override void Reset()
        {
            string DataPath = Utility.PathForDocumentsFile(_streamName);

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
