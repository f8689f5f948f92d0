using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Sends requests and routes each reply to the receiver registered for its packet code. Build
    /// picks the receivers: online ones (TELRATO.Online) answer the game server's replies, offline
    /// ones (TELRATO.Offline) answer a request at once without the network. A reply's "msg" code
    /// equals the code of the request that caused it (ESENDPACKET and EPACKET share their order).
    /// </summary>
    public class GameMsgHandler : TSingleton<GameMsgHandler>
    {
        private Dictionary<EPACKET, ReceivePacket> _receivers = new Dictionary<EPACKET, ReceivePacket>();
        private bool _online = true;

        public void Build(bool online = true)
        {
            _online = online;
            _receivers.Clear();

            if (online)
            {
                AddReceiver(new Online.LoginReceive());
                AddReceiver(new Online.CreateIDReceive());
                AddReceiver(new Online.RemoveIDReceive());
                AddReceiver(new Online.SaveDataReceive());
                AddReceiver(new Online.LoadDataReceive());
                AddReceiver(new Online.PvPSetDefenderReceive());
                AddReceiver(new Online.PvPMatchReceive());
            }
            else
            {
                AddReceiver(new Offline.LoginReceive());
            }
        }

        private void AddReceiver(ReceivePacket receiver)
        {
            _receivers[receiver.GetCode()] = receiver;
        }

        /// <summary>
        /// Online, the request is posted to the server as JSON (or as form fields when it has no
        /// JSON body). Offline, the receiver for its code handles it at once with no data.
        /// </summary>
        public void OnSend(SendPacket packet)
        {
            if (packet == null)
            {
                return;
            }

            if (_online == false)
            {
                OnCommand((EPACKET)(int)packet.GetCode(), 0, null);
                return;
            }

            if (packet.GetJsonData() != null)
            {
                CNetMgr.instance.OnJsonStringSend(packet);
            }
            else
            {
                CNetMgr.instance.OnSend(packet);
            }
        }

        /// <summary>
        /// A reply with no receiver for its code is dropped.
        /// </summary>
        public void OnCommand(EPACKET cmd, int ret, JsonData jsonData)
        {
            ReceivePacket receiver;
            if (_receivers.TryGetValue(cmd, out receiver) == false)
            {
                Debug.LogWarning("No receiver for packet : " + cmd.ToString());
                return;
            }

            receiver.OnCommand(ret, jsonData);
        }
    }
}
