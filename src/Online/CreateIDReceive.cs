/*
 * Handles the create-account response. A non-zero "code" leaves user data untouched, while code 0
 * copies _id, resTime and utcOffset from "result" into the user record and saves it.
 */
using UnityEngine;
using LitJson;
namespace TELRATO.Online
{
    public class CreateIDReceive : ReceivePacket
    {
        public CreateIDReceive() : base() { }

        public override EPACKET GetCode()
        {
            return EPACKET.PK_CMD_CREATE_ACCOUNT;
        }

        public override void OnCommand(int ret, JsonData jsonData)
        {

            int code = (int)jsonData["code"];
            if(code != 0){
                return;
            }
            Singleton<UserData>.instance.User.Data.id        = jsonData["result"]["_id"].ToString();
            Singleton<UserData>.instance.User.Data.resTime   = jsonData["result"]["resTime"].ToString();
            // The explicit int cast on JsonData throws InvalidCastException unless the value is a
            // JSON integer.
            Singleton<UserData>.instance.User.Data.utcOffset = (int)jsonData["result"]["utcOffset"];

            Singleton<UserData>.instance.OnSave();
        }
    }
}
