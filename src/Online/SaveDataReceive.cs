/*
 * Handles the save-data response by reading "code". Neither branch acts, but a non-integer code
 * still throws on the cast.
 */
using UnityEngine;
using LitJson;
namespace TELRATO.Online
{
    public class SaveDataReceive : ReceivePacket
    {
        public SaveDataReceive() : base() { }

        public override EPACKET GetCode()
        {
            return EPACKET.PK_CMD_SAVEDATA;
        }

        public override void OnCommand(int ret, JsonData jsonData)
        {
            int code = (int)jsonData["code"];
            if(code == 0){
            }else{
				
            }
        }
    }
}
