/*
 * Reads the version JSON from Resources and shows "VER. " plus its version on the Text, hiding the
 * label when nothing could be read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class VersionDisplay : MonoBehaviour
    {
        public Text Version = null;

        void Start()
        {
            if (Version != null)
            {
                TSingleton<VersionManager>.instance.LoadInRes();
                if (TSingleton<VersionManager>.instance.versionData != null)
                {
                    Version.text = "VER. " + TSingleton<VersionManager>.instance.versionData.version;
                }
                else
                {
                    Version.enabled = false;
                }
            }
        }
    }
}
