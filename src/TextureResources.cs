/*
 * Holds a Texture reference set in the Inspector, with no behavior.
 */
using TELRATO.AssetBundles;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO {
    public class TextureResources : MonoBehaviour {
        public Texture _textureResource = null;
    }
}
