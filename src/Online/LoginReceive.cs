/*
 * Handles the online login response. Code 0 stores the returned id, resTime and utcOffset and
 * saves; code 1002 triggers account creation; other codes do nothing.
 */
using UnityEngine;
using LitJson;
namespace TELRATO.Online
{
    public class LoginReceive : ReceivePacket
    {
        public LoginReceive() : base() { }

        public override EPACKET GetCode()
        {
            return EPACKET.PK_CMD_LOGIN;
        }

        public override void OnCommand(int ret, JsonData jsonData)
        {
            int code = (int)jsonData["code"];
            if(code == 0){
                Singleton<UserData>.instance.User.Data.id        = jsonData["result"]["_id"].ToString();
                Singleton<UserData>.instance.User.Data.resTime   = jsonData["result"]["resTime"].ToString();
                Singleton<UserData>.instance.User.Data.utcOffset = (int)jsonData["result"]["utcOffset"];
                Singleton<UserData>.instance.OnSave();
            }else if(code == 1002){//존재하지 않는 ID
                CreateIDRequest request = new CreateIDRequest ();
                // The stored token becomes the new account's ID, so it must already be set before
                // login.
                request.strID           = Singleton<UserData>.instance.User.Data.token;

                // Build(true) is called on the handler before the request is sent.
                TSingleton<GameMsgHandler>.instance.Build (true);
                TSingleton<GameMsgHandler>.instance.OnSend(request);
            }else{
				
            }
        }
    }
}
