/*
 * Base for the save streams: the virtual Load, Save and Reset report failure or do nothing unless
 * a subclass overrides them.
 */
namespace TELRATO
{
    public class IGameDataStream
    {
        /// <summary>
        /// The local, external and cloud streams share this name, so each addresses its copy under
        /// the same name.
        /// </summary>
        protected string _streamName = "SaveData.json";
        protected string _password = "YOUR_PASSWORD";

        protected string _readData = string.Empty;

        public IGameDataStream()
        {
        }

        public string ReadData
        {
            get { return _readData; }
        }

        public bool IsLoaded { set; get; }

        public virtual bool Load()
        {
            return false;
        }

        public virtual bool Save(string saveData)
        {
            return false;
        }

        public virtual void Reset()
        {
        }

    }
}
