/*
 * Sends HTTP POST requests through a shared WWWHelper and routes each JSON response to
 * GameMsgHandler by the numeric command in its "msg" field. The lazily created singleton
 * subscribes OnHttpRecv in its constructor, so responses flow from WWWHelper to OnHttpRecv and
 * then to GameMsgHandler.OnCommand. isSendMessage is cleared whenever a response arrives,
 * including failed ones. The URL helpers read the game-server environment variable and fall back
 * to a built-in address when it is unset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TELRATO;
using LitJson;

namespace TELRATO
{
    //네트워크 통신 관련 함수들을 관리 하는 클래스
    public class CNetMgr
    {
        private const int PACKET_DATA_CNT_LIMIT = 3;
        //현재 인스턴스  
        private static CNetMgr _instance;
        /// <summary>
        /// Cleared on every response; nothing in this class sets it to true.
        /// </summary>
        public bool isSendMessage;
        public WWWHelper WWWNet;
        /// <summary>
        /// Scratch buffer reused by GetUrl, so each call does not allocate a new builder.
        /// </summary>
        private System.Text.StringBuilder url_sb_ = new System.Text.StringBuilder();
        public static CNetMgr instance
        {
            get
            {
                // Lazy creation. The constructor below also subscribes the response handler, so
                // each new CNetMgr adds one more subscription.
                if (_instance == null)
                {
                    _instance = new CNetMgr();
                }
                return _instance;
            }
        }

        public CNetMgr()
        {
            WWWNet = Singleton<WWWHelper>.instance;
            WWWNet.OnHttpRequest += new WWWHelper.HttpRequestDelegate(OnHttpRecv);
        }

        //Server로부터 Response 받았을 때
        private void OnHttpRecv(int id, WWW www)
        {
            // Reset before the error check so that a failed request also clears the flag.
            isSendMessage = false;
            if (www.error != null)
            {
                // Failed requests are dropped without reaching any handler.
                return;
            }

            JsonData jsonPacket = JsonMapper.ToObject(www.text);


            JsonData jsonSN = null;
            if (jsonPacket.Keys.Contains("msg"))
            {
                jsonSN = jsonPacket["msg"];
            }

            if (jsonSN == null)
            {
                Debug.LogError("Can`t get command data");
                return;
            }
            // The "msg" value is converted through its string form, so both 5 and "5" map to
            // command 5.
            EPACKET cmd = (EPACKET)Convert.ToInt32(jsonSN.ToString());
            // Always 0 from this path, so handlers that branch on ret see 0.
            int ret = 0;
            TSingleton<GameMsgHandler>.instance.OnCommand(cmd, ret, jsonPacket);
        }

        public string Encrypt(string plain_text)
        {
            byte[] key = System.Text.Encoding.ASCII.GetBytes("ENCRYPTION_KEY");
            byte[] text = System.Text.Encoding.ASCII.GetBytes(plain_text);

            if (string.IsNullOrEmpty(plain_text))
            {
                throw new ArgumentException("The string which needs to be encrypted can not be null.");
            }
            // Each input char yields one ASCII byte, so the loop stays within text. The key
            // repeats cyclically: with a 4-byte key, input index 5 uses key byte 1.
            int cypher_length = plain_text.Length;
            int key_length = key.Length;
            char[] cyphered = new char[cypher_length];

            for (int i = 0; i < cypher_length; i++)
            {
                cyphered[i] = (char)(text[i] ^ key[i % key_length]);
            }

            plain_text = new string(cyphered);

            return plain_text;
        }

        public void OnSend(SendPacket packet)
        {
            // The id 100 comes back as OnHttpRecv's id parameter, which that method does not use.
            WWWNet.post(100, packet.GetURL(), packet.GetData());
        }

        public void OnJsonStringSend(SendPacket packet)
        {
            string strJsonData = packet.GetJsonData();
            WWWNet.post(100, packet.GetURL(), strJsonData);
        }

        public void OnSendTestCreateAccount(string ID, string PW)
        {
            string url = (Environment.GetEnvironmentVariable("TELRATO_GAME_SERVER") ?? "http://203.0.113.10") + "/TestAccount.php";
            var data = new Dictionary<string, string>();
            data.Add("nId", ID);
            data.Add("PW", PW);
            WWWNet.post(100, url, data);
        }

        public string GetUrl(string appendix)
        {
            url_sb_.Remove(0, url_sb_.Length);
            // The result is the server base followed directly by appendix, with no separator
            // inserted. For example, "/login" gives base + "/login".
            url_sb_.Append(Environment.GetEnvironmentVariable("TELRATO_GAME_SERVER") ?? "http://203.0.113.20:30000");
            url_sb_.Append(appendix);

            return url_sb_.ToString();
        }
    }
}
