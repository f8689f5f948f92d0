/*
 * Fills the player panel with the experience gauge, user serial number and level from UserData.
 * Awake finds the child Image named ImageGage and the Texts named TextUserName and TextLevel.
 * Start calls SetValues, which can be called again to refresh.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class UserInformUI : MonoBehaviour
    {
        Image _expGage;
        Text _userName;
        Text _userLevel;

        void Awake()
        {
            Image[] images = transform.GetComponentsInChildren<Image>();
            for (int i = 0, cnt = images.Length; i < cnt; ++i)
            {
                if(images[i].name == "ImageGage")
                {
                    _expGage = images[i];
                }
            }

            Text[] texts = transform.GetComponentsInChildren<Text>();
            for(int i = 0 , cnt = texts.Length; i < cnt; ++i)
            {
                if(texts[i].name == "TextUserName")
                {
                    _userName = texts[i];
                }
                if(texts[i].name == "TextLevel")
                {
                    _userLevel = texts[i];
                }
            }
        }

        void Start()
        {
            SetValues();
        }
        
        public void SetValues()
        {
            // Zero experience gives an empty gauge directly. Otherwise the fill is experience over
            // the experience required for the current level, so 50 of 200 gives 0.25.
            if (Singleton<UserData>.instance.User.Exp == 0)
            {
                _expGage.fillAmount = 0;
            }
            else
            {
                _expGage.fillAmount = (float)Singleton<UserData>.instance.User.Exp / (float)Singleton<TableManager>.instance.userLevelTable.GetRequiredExp(Singleton<UserData>.instance.User.Level);
            }

            _userName.text = Singleton<UserData>.instance.User.UserSN.ToString();
            _userLevel.text = Singleton<UserData>.instance.User.Level.ToString();
        }
    }
}
