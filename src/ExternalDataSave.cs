/*
 * Stores the save text as a file in a folder outside the app's own data directory, through the
 * Load, Save and Reset overrides of IGameDataStream. Every method builds the same path through
 * GetExternalPath, which also creates the folder when it is missing. Load fills the inherited
 * _readData and IsLoaded that callers read afterwards, while Save and Reset overwrite the file in
 * place.
 */
using System.IO;
using System.Text;

namespace TELRATO
{
    public class ExternalDataSave : IGameDataStream
    {
        public ExternalDataSave()
        {
        }

        public override bool Load()
        {
            // Cleared first so that a failed or empty load never leaves an earlier true value
            // behind.
            IsLoaded = false;

            string DataPath = GetExternalPath();
            if( !File.Exists(DataPath) )
            {
                return false;
            }

            string[] arrayData;
            using (FileStream fileStream = new FileStream(DataPath, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fileStream))
                {
                    // The array is sized by a separate full read of the file, so the ReadLine loop
                    // below fills exactly one slot per line.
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
            // IsLoaded stays false here, even though _readData already holds the empty result.
            if (_readData.Length == 0)
            {
                return false;
            }

            IsLoaded = true;

            return true;
        }

        public override bool Save( string saveData )
        {
            string DataPath = GetExternalPath();

            // FileMode.Create truncates any existing file. The UTF-16 writer emits a byte order
            // mark, which the default StreamReader in Load detects. The method always returns
            // true, and I/O errors propagate as exceptions.
            using (FileStream fileStream = new FileStream(DataPath, FileMode.Create, FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fileStream, Encoding.Unicode))
                {
                    sw.WriteLine(saveData);
                }
            }

            return true;
        }

        public override void Reset()
        {
            string DataPath = GetExternalPath();

            using (FileStream fileStream = new FileStream(DataPath, FileMode.Create, FileAccess.Write))
            {
                using (TextWriter tw = new StreamWriter(fileStream))
                {
                    tw.Write(string.Empty);
                }
            }
        }

        string GetExternalPath()
        {
            // Climbs four levels above persistentDataPath: GetParent gives one level and each
            // Parent one more, so /a/b/c/d/e/f becomes /a/b. Parent is null at the root, so the
            // data path must be at least five levels deep.
            DirectoryInfo parentDir = Directory.GetParent(UnityEngine.Application.persistentDataPath).Parent.Parent.Parent;
            string folderPath = parentDir.FullName + "/GunshipVR";

            DirectoryInfo di = new DirectoryInfo(folderPath);  
            if (!di.Exists)
            {
                di.Create();
            }
 
            return folderPath + "/" + _streamName;
		}
    }
}
