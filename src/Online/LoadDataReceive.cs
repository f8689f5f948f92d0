/*
 * Applies the load-data response to local state. On code 0 it copies level, exp, gold and dollar,
 * and passes the stage, unit, radar, engine and weapon sections to their ParseToServer methods. It
 * then sets the registration date, nickname and id, and saves once. Any other code changes
 * nothing.
 */
using UnityEngine;
using LitJson;
namespace TELRATO.Online
{
    public class LoadDataReceive : ReceivePacket
    {
        public LoadDataReceive() : base() { }

        public override EPACKET GetCode()
        {
            return EPACKET.PK_CMD_LOADDATA;
        }

        public override void OnCommand(int ret, JsonData jsonData)
        {
            int code = (int)jsonData["code"];
            if(code == 0){ //success
                JsonData userData  = jsonData["result"]["user"];
                Singleton<UserData>.instance.User.Data.level = (int)userData["level"];
                Singleton<UserData>.instance.User.Data.exp = (int)userData["exp"];
                // Gold and dollar are written into existing inventory money elements rather than
                // replacing them.
                MoneyElem moneyElem = Singleton<InventoryManager>.instance.GetMoney(EItemType.Gold);
                moneyElem.ItemValue = (int)userData["gold"];

                MoneyElem dollarElem = Singleton<InventoryManager>.instance.GetMoney(EItemType.Dollar);
                dollarElem.ItemValue = (int)userData["dollar"];

                Singleton<UserData>.instance.Stage.ParseToServer(userData["stage"]);

                JsonData unitData = userData["unit"];
                Singleton<UserData>.instance.Unit.ParseToServer(unitData);
                JsonData radarData = userData["radar"];
                Singleton<UserData>.instance.Radar.ParseToServer(radarData);
                JsonData engineData = userData["engine"];
                Singleton<UserData>.instance.Engine.ParseToServer(engineData);
                JsonData weaponsData = userData["weapon"];
                Singleton<UserData>.instance.Weapon.ParseToServer(weaponsData);

                Singleton<UserData>.instance.User.Data.regDate = userData["regDate"].ToString();
                // nick and _id go through Utility.GetString, unlike regDate, which is indexed
                // directly.
                Singleton<UserData>.instance.User.Data.nick    = Utility.GetString(userData, "nick");
                Singleton<UserData>.instance.User.Data.id = Utility.GetString(userData, "_id");
                // Saving only after every field is set means an exception partway leaves in-memory
                // data partly updated but not saved.
                Singleton<UserData>.instance.OnSave();
            }
            else
            {

            }
        }
    }
}
