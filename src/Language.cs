/*
 * Keeps two maps. One is the language config, from a language index to a text asset path. The
 * other is the active string table, from a string index to text. CreateIntroTable reads the config
 * from Unity Resources and CreateTable reads it through ResourceManager; both then load the file
 * for the system language. LoadLanguage replaces the active strings, and the two GetLanguage
 * overloads look up by int or EStrIndex, returning a placeholder message with the index when a
 * string is missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
    public class Language
    {
        /// <summary>
        /// Language index, an ELanguage cast to int, mapped to the path of that language's string
        /// file.
        /// </summary>
        private Dictionary<int, string> _dicLanguageInfo = new Dictionary<int, string>();
        /// <summary>
        /// String index mapped to text; if a file repeats an index, the first entry is kept.
        /// </summary>
        private Dictionary<int, string> _dicLanguage = new Dictionary<int, string>();

        /// <summary>
        /// The flag chooses Unity's Resources.Load or ResourceManager; the parameter named
        /// Resources hides the class, so the full UnityEngine.Resources name is needed.
        /// </summary>
        private TextAsset LoadTextAsset(string path, bool Resources)
        {
            if (Resources)
                return UnityEngine.Resources.Load<TextAsset>(path);
            else
                return ResourceManager.instance.LoadResource<TextAsset>(path, false, true);
        }

        public void CreateIntroTable() // 인트로에서 쓰는 함수
        {
            // Once either create method has filled the config, both return here without loading a
            // language, so calling CreateTable after CreateIntroTable changes nothing.
            if (0 < _dicLanguageInfo.Count)
            {
                return;
            }

            TextAsset jsonText = LoadTextAsset("StartUp/Intro_LanguageConfig", true);
            if (jsonText != null)
            {
                try
                {
                    JsonData datas = JsonMapper.ToObject(jsonText.text);
                    for (int i = 0; i < datas.Count; ++i)
                    {
                        int LanguageIndex = Int32.Parse(datas[i]["LanguageIndex"].ToString());
                        string LanguageFile = datas[i]["LanguageFile"].ToString();

                        // A repeated LanguageIndex makes Add throw; the catch then skips the
                        // remaining config rows.
                        _dicLanguageInfo.Add(LanguageIndex, LanguageFile);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("StringManager Exception caught: " + e.Message);
                }
            }

            // Passing true makes the language file come from Resources too, like the intro config.
            LoadLanguage(ConvertLanguage(Application.systemLanguage), true);
        }

        public void CreateTable() // 인게임에서 쓰는 함수
        {
            if (0 < _dicLanguageInfo.Count)
            {
                return;
            }

            TextAsset jsonText = LoadTextAsset("table_LanguageConfig", false);
            if (jsonText != null)
            {
                try
                {
                    JsonData datas = JsonMapper.ToObject(jsonText.text);
                    for (int i = 0; i < datas.Count; ++i)
                    {
                        int LanguageIndex = Int32.Parse(datas[i]["LanguageIndex"].ToString());
                        string LanguageFile = datas[i]["LanguageFile"].ToString();

                        _dicLanguageInfo.Add(LanguageIndex, LanguageFile);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("StringManager Exception caught: " + e.Message);
                }
            }
            
            LoadLanguage(ConvertLanguage(Application.systemLanguage));
        }

        public static ELanguage ConvertLanguage(SystemLanguage type)
        {
            // Every system language other than Korean falls back to English.
            ELanguage enumType = ELanguage.English;
            switch (type)
            {
                case SystemLanguage.Korean: enumType = ELanguage.Korean; break;
            }
            return enumType;
        }

        public void LoadLanguage(ELanguage type, bool Resources = false)
        {
            // Clearing first means a missing or unreadable file leaves the table empty, so every
            // lookup returns the placeholder.
            _dicLanguage.Clear();

            // This indexer runs outside the try and throws if the config has no entry for the
            // language, for example when the config failed to load.
            string path = _dicLanguageInfo[(int)type];
            TextAsset jsonText = LoadTextAsset(path, Resources);
            if (jsonText != null)
            {
                try
                {
                    JsonData datas = JsonMapper.ToObject(jsonText.text);
                    for (int i = 0; i < datas.Count; ++i)
                    {
                        int StringIndex = Int32.Parse(datas[i]["StringIndex"].ToString());
                        string String = datas[i]["String"].ToString();
                        // Turns each two-slash-n sequence into a single slash followed by n; it
                        // does not insert a newline character.
                        String = String.Replace("//n", "/n");
                        if (!_dicLanguage.ContainsKey(StringIndex))
                        {
                            _dicLanguage.Add(StringIndex, String);
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("StringManager Exception caught: " + e.Message);
                }
            }
        }

        public string GetLanguage(int index)
        {
            string strString = string.Empty;
            if (_dicLanguage.ContainsKey(index))
            {
                strString = _dicLanguage[index];
            }
            else
            {
                // For example, a missing index 42 returns the placeholder text ending in "(42)".
                strString = "없는 문자열입니다. (" + index + ")";
            }

            return strString;
        }
        public string GetLanguage(EStrIndex eString)
        {
            // Same lookup as the int overload once the enum is cast to its number.
            int index = (int)eString;
            string strLanguage = string.Empty;

            if (_dicLanguage.ContainsKey(index))
            {
                strLanguage = _dicLanguage[index];
            }
            else
            {
                strLanguage = string.Format("없는 문자열입니다. ({0})", index);
            }

            return strLanguage;
        }
    }
}
