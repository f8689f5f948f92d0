/*
 * Binds the remove-account command to a handler whose OnCommand ignores both the result code and
 * the response data.
 */
using UnityEngine;
using LitJson;
namespace TELRATO.Online
{
    public class RemoveIDReceive : ReceivePacket
    {
        public RemoveIDReceive() : base() { }

        public override EPACKET GetCode()
        {
            return EPACKET.PK_CMD_REMOVE_ACCOUNT;
        }

        public override void OnCommand(int ret, JsonData jsonData)
        {
        }
    }
}
