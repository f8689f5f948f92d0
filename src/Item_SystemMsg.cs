/*
 * Shows a timed system message. Play activates the object, sets the text and starts a clip picked
 * by scene type, and the animation event then calls OnAnimationEnd to stop the animation and hide
 * the object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Item_SystemMsg : MonoBehaviour
    {
        [SerializeField]
        private Animation _ani;
        [SerializeField]
        private AnimationEventer _animationEventer;
        [SerializeField]
        private Text _msgText;

        private void Awake()
        {
            // Assigning replaces any action already set on the eventer.
            _animationEventer._onAnimationEventAction = OnAnimationEnd;
        }

        public void Play(string msg)
        {
            gameObject.SetActive(true);
            _msgText.text = msg;

            switch(Singleton<IXRENIXSceneManager>.instance._currScene.sceneType)
            {  
                case Scene.EType.CampaignPlay:
                    // Stopping first makes the clip restart from its beginning when a message
                    // arrives while one is still showing.
                    _ani.Stop("SystemMessage_Ingame");
                    _ani.Play("SystemMessage_Ingame");
                    break;
                case Scene.EType.Lobby:
                    _ani.Stop("SystemMessage");
                    _ani.Play("SystemMessage");
                    break;
            }            
        }

        public void OnAnimationEnd()
        {
            _ani.Stop();
            gameObject.SetActive(false);
        }
    }
}
