/*
 * Shows short system messages, queueing strings and passing them to the panel one at a time, at
 * least _tic seconds apart. Load picks the VR panel variant from the scene type and the stage type
 * before the base load runs. The index overload skips the queue and shows the text at once.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRATO.UI;

namespace TELRATO.Contents.UI
{
    public class SystemMsgUI : Base<Panel_SystemMsg>
    {
        float _accumTime = 0f;
        public float _tic = 0.2f;
        /// <summary>
        /// At most 3 messages wait in the queue.
        /// </summary>
        private int QUEUE_MAX = 3;

        Queue<string> _queueMessage = new Queue<string>();

        public SystemMsgUI()
        {
            panelName = "ui_Panel_SystemMsg";
			layerName = "System";
        }

        public override bool Load()
        {
			// The lobby uses the curved panel; other scenes use the SSC panel for special stages
			// and the WS panel otherwise.
			bool isLobbyScene = Singleton<IXRENIXSceneManager>.instance._currScene.sceneType == Scene.EType.Lobby;

            if ( isLobbyScene == false )
            {
                if ( Singleton<CampaignManager>.instance.StageType == EStageType.Special )
                {
                    panelVRName = "ui_Panel_SystemMsg_SSC";
                }
                else
                {
                    panelVRName = "ui_Panel_SystemMsg_WS";
                }
            }
            else
            {
                panelVRName = "ui_Panel_SystemMsg_CURVED";
            }

            return base.Load();
        }

        public void Message(string msg)
        {
            // When 3 messages are already waiting, a new one is dropped and the panel is not
            // brought forward.
            if(_queueMessage.Count >= QUEUE_MAX)
            {
                return;
            }

            Show();
            _panel.GoFirstSibling();

            _queueMessage.Enqueue(msg);
        }

        public override void UpdateFromPanel()
        {
            // Time stops adding up once it passes _tic, so a long idle spell does not build up;
            // the next queued message shows on the following update.
            if (_accumTime <= _tic)
            {
                _accumTime += Time.deltaTime;
            }

            if (_accumTime > _tic && _queueMessage.Count > 0)
            {
                _panel.Message(_queueMessage.Dequeue());
                _accumTime = 0f;
            }
        }

        public override void OnLast()
        {
            UIManager.instance.LastPanel(_panel);
        }

        public void Message(int stringIndex)
        {
            string msg = TableManager.instance.language.GetLanguage(stringIndex);

            Show();
            _panel.GoFirstSibling();
            _panel.Message( msg );
        }

        public override void Clear()
        {
            base.Clear();

            // After the base clear, the panel's object is returned to ResourceManager.
            ResourceManager.ReturnObject( _panel.gameObject );
        }
    }
}
