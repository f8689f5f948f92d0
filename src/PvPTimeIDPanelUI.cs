/*
 * Shows the PvP match clock and the two combatants' names. Start takes the local nickname and the
 * opponent's user ID only when match data exists, and SetName puts "Player" or "Enemy" in place of
 * any empty name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace TELRATO
{
    public class PvPTimeIDPanelUI : MonoBehaviour
    {
        public Text _timeText;
        public Text _textPlayer;
        public Text _textEnemy;

        // Use this for initialization
        void Start()
        {
            string strPlayerName = string.Empty;
            string strEnemyName = string.Empty;
            if (PvPStageManager.instance.PlayerData._selecctPvPMatchData != null)
            {
                strPlayerName = UserData.instance.User.Data.nick;
                strEnemyName = PvPStageManager.instance.PlayerData._selecctPvPMatchData._strUserID;
            }
            SetName(strPlayerName, strEnemyName);
        }

        public void OnDisPlayTime(float fLeftTime)
        {
            // The float is truncated to whole seconds before splitting: 125.7 gives 2 and 5, shown
            // as "2:05", while 45.3 gives "45" with no minutes part.
            int nMinutes = (int)fLeftTime / 60;
            int nSeconds = (int)fLeftTime % 60;

            StringBuilder sutext = new StringBuilder();
            if (nMinutes > 0)
            {
                sutext.Append(nMinutes);
                sutext.Append(":");
            }
            sutext.Append(string.Format("{0:00}", nSeconds));

            _timeText.text = sutext.ToString();
        }

        public void SetName(string strPlayerName, string strEnemyName)
        {
            _textPlayer.text = strPlayerName.Length > 0 ? strPlayerName : "Player";
            _textEnemy.text = strEnemyName.Length > 0 ? strEnemyName : "Enemy";
        }
    }
}
