/*
 * Loads a JSON array of texture entries into a dictionary keyed by texture name and looks entries
 * up by that name. Each entry names an effect and a sound for a terrain texture. LoadJson adds to
 * the existing dictionary, so repeated calls accumulate entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    public class TerrainTextureAttribute
    {
        public string Texture
        {
            get; set;
        }
        public string Effect
        {
            get; set;
        }
        public string Sound
        {
            get; set;
        }
    }
    /// <summary>
    /// Table of terrain texture attributes keyed by their Texture value.
    /// </summary>
    public class TerrainTextureAttributeTable
    {
        Dictionary<string, TerrainTextureAttribute> _dicTerrainTextureAttibute = new Dictionary<string, TerrainTextureAttribute>();

        public void LoadJson(string strFileName)
        {
            TextAsset textAssateResource = ResourceManager.instance.LoadResource<TextAsset>(strFileName, false, true);
            if (textAssateResource != null)
            {
                try
                {
                    LitJson.JsonData playerJson = LitJson.JsonMapper.ToObject(textAssateResource.text);

                    for (int i = 0; i < playerJson.Count; ++i)
                    {
                        // Each array element is serialized again and mapped by LitJson onto the
                        // Texture, Effect and Sound properties.
                        TerrainTextureAttribute terrainData = LitJson.JsonMapper.ToObject<TerrainTextureAttribute>(playerJson[i].ToJson());

                        // Add throws on a duplicate or null texture name; the catch below logs it,
                        // loading stops there, and earlier entries stay.
                        _dicTerrainTextureAttibute.Add(terrainData.Texture, terrainData);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("TerrainTextureAttributeTable Exception caught: " + e.Message);
                }
            }
        }

        public TerrainTextureAttribute Find(string strTexture)
        {
            TerrainTextureAttribute ret = null;

            // A null, empty or unknown texture name returns null.
            if (strTexture != null && strTexture.Length > 0)
            {
                if (_dicTerrainTextureAttibute.ContainsKey(strTexture))
                                ret = _dicTerrainTextureAttibute[strTexture];    
            }

            return ret;
        }
    }
}
