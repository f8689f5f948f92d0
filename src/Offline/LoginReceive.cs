/*
 * Offline login handler: on the login command it switches to the Lobby scene, ignoring the
 * response data and result code.
 */
using UnityEngine;
using LitJson;
namespace TELRATO.Offline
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
            Singleton<IXRENIXSceneManager>.instance.ChangeScene(Scene.EType.Lobby, true, null);
        }
    }
}
