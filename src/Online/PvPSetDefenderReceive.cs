/*
 * Binds the set-defender command to a handler. The switch recognises ret 0 but takes no action for
 * that or any other value.
 */
using UnityEngine;
using LitJson;
namespace TELRATO.Online
{
    public class PvPSetDefenderReceive : ReceivePacket
    {
        public PvPSetDefenderReceive() : base() { }

        public override EPACKET GetCode()
        {
            return EPACKET.PK_CMD_SET_DEFENDER;
        }

        public override void OnCommand(int ret, JsonData jsonData)
        {
            switch (ret)
            {
                case 0 : 
                {
                    break;
                }
            }
        }
    }
}
