/*
 * Turns save-file JSON into in-memory game state held by the UserData and InventoryManager
 * singletons. Everything lives under a top-level "data" object. ParsingFileinfoOnly reads just its
 * "fileinfo" entry into the caller's object. Parsing resets both singletons and then parses each
 * known section into the matching UserData member.
 */
using LitJson;

namespace TELRATO
{
    public class JsonGameDataParser
    {
        public JsonGameDataParser()
        {
        }

        /// <summary>
        /// Returns true only when both "data" and "data.fileinfo" exist; otherwise fileInfo is left
        /// untouched. Exceptions from JsonMapper.ToObject are not caught here.
        /// </summary>
        public bool ParsingFileinfoOnly(string gameData, ref SaveFileInfo fileInfo)
        {
            JsonData jsonData = JsonMapper.ToObject(gameData);
            if (Utility.JsonDataContainsKey(jsonData, "data"))
            {
                JsonData data = jsonData["data"];
                if (Utility.JsonDataContainsKey(data, "fileinfo"))
                {
                    fileInfo.Parse(data["fileinfo"]);
                    return true;
                }
            }

            return false;
        }

        public bool Parsing(string gameData)
        {
            JsonData jsonData = JsonMapper.ToObject(gameData);
            if (Utility.JsonDataContainsKey(jsonData, "data"))
            {
                JsonData data = jsonData["data"];

                // Both stores are reset only when "data" exists, so sections missing from the text
                // end up in whatever state Clear leaves them.
                UserData.instance.Clear();
                InventoryManager.instance.Clear();

                if (Utility.JsonDataContainsKey(data, "fileinfo"))
                {
                    UserData.instance.FileInfo.Parse(data["fileinfo"]);
                }

                // Every section after this one depends on "user" being present; without it only
                // fileinfo is applied.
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

            // Returns true whenever ToObject succeeds, even if no "data" key was found and nothing
            // was parsed.
            return true;
        }

    }
}
