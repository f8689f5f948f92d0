/*
 * Initializes the Play Games manager when the scene starts and offers one button handler. The
 * handler toggles between signing in and signing out.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPGSSample : MonoBehaviour
{
    public Text Login_Label;
    public Text User_Label;
    public RawImage User_Texture;

    private void Start()
    {
        // Enable SaveGame
        Singleton<GPGSManager>.GetInstance.InitializeGPGS();
    }

    public void ClickEvent()
    {
        // Uses the cached bLogin, so the button signs in or out according to the last known state.
        if (Singleton<GPGSManager>.GetInstance.bLogin == false)
        {
            Singleton<GPGSManager>.GetInstance.LoginGPGS(null);
        }
        else
        {
            Singleton<GPGSManager>.GetInstance.LogoutGPGS();
        }
    }
}
