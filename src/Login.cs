/*
 * Runs the login screen. Update turns the login and create buttons on only when both the ID and
 * password fields have text and no network message is pending, and turns them off again if either
 * field is emptied. Login and account creation arrange and save the local user data, mark the user
 * online, build the message handler for online use, and send a request that carries the ID text.
 * The offline path builds the handler for offline use and sends a blank login request.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Login : MonoBehaviour
	{
		private RectTransform _TF;

		public Text loginText;

		public RectTransform idBack;
		public Text idText;

		public RectTransform passBack;
		public Text passText;

		public Text id;
		public InputField pass;


		public GameObject offlineBtn;

		public Button loginButton;
		public Button createButton;

		// Use this for initialization
		void Start()
		{
			loginButton.interactable = false;
			createButton.interactable = false;

			// Keeps the device screen from dimming or sleeping while this scene runs.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

		private void Update()
		{
			if (loginButton.interactable == false)
			{
				// The pending-message check applies only when turning the buttons on; the branch
				// that turns them off looks only at the field lengths.
				if (0 < id.text.Length && 0 < pass.text.Length && loginButton.interactable == false && CNetMgr.instance.isSendMessage == false)
				{
					loginButton.interactable = true;
					createButton.interactable = true;
				}
			}
			else
			{
				if (id.text.Length == 0 || pass.text.Length == 0)
				{
					loginButton.interactable = false;
					createButton.interactable = false;
				}
			}
		}

		public void OnCreateID()
		{
			UserData.instance.ArrangeParts();
			UserData.instance.OnSave();
			Singleton<UserData>.instance.Online = true;
			createButton.interactable = false;
			CreateIDRequest req = new CreateIDRequest();
			req.strID = this.id.text;
			TSingleton<GameMsgHandler>.instance.Build(true);
			TSingleton<GameMsgHandler>.instance.OnSend(req);

			UserData.instance.User.Data.nick = id.text;

			// Update may set interactable back to true, so the Button component is also disabled
			// to keep it from taking a second click.
			createButton.enabled = false;
		}

		public void OnLogin()
		{
			UserData.instance.ArrangeParts();
			UserData.instance.OnSave();
			Singleton<UserData>.instance.Online = true;
			loginButton.interactable = false;
			LoginRequest req = new LoginRequest();
			req.strToken = this.id.text;
			TSingleton<GameMsgHandler>.instance.Build(true);
			TSingleton<GameMsgHandler>.instance.OnSend(req);

			UserData.instance.User.Data.nick = id.text;

			// Update may set interactable back to true, so the Button component is also disabled
			// to keep it from taking a second login.
			loginButton.enabled = false;
		}

		public void RemoveID()
		{
			RemoveIDRequest req = new RemoveIDRequest();
			req.strID = this.id.text;
			TSingleton<GameMsgHandler>.instance.OnSend(req);
		}

		public void OnOffLine()
		{
			UserData.instance.ArrangeParts();

			if (offlineBtn.activeSelf == true)
				offlineBtn.SetActive(false);

			TSingleton<GameMsgHandler>.instance.Build(false);
			TSingleton<GameMsgHandler>.instance.OnSend(new LoginRequest());
		}
	}
}
