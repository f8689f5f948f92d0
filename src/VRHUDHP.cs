using UnityEngine;
using UnityEngine.UI;
using TELRATO;

#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#else
#endif

namespace TELRATO
{
    public class VRHUDHP : MonoBehaviour
    {
        public Text _textNumber;

        private void Update()
        {
            if (null != GameManager.Player)
            {
                string strHp = GameManager.Player.hp.ToString();
                _textNumber.text = strHp;
            }
            else
            {
                _textNumber.text = "0";
            }
        }
    }
}
