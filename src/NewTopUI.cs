/*
 * Top bar that shows the user's nickname and a level label. Start registers this object as the
 * shared instance and fills both labels, with the level text fixed at 99. The menu click, mode
 * change and value setters take arguments but change nothing on screen.
 */
using UnityEngine;
using UnityEngine.UI;

using TELRATO;

namespace TELRATO
{
	public class NewTopUI : MonoBehaviour
	{
		public Text mainTitle;
		public Text subTitle;

		public Text goldValue;
		public Text dollarValue;

		public GameObject hiddenObject;

		private float _fGoldCntAniTime;
		private int _iIncreaseGold;

		private int _iIncreaseDollar;
		private float _fDollarCntAniTime;

	    public Text _userName;
	    public Text _userLevel;

	    private static NewTopUI _Instance;

		public static NewTopUI instance
		{
			get
			{
	            // Falls back to a scene search if Start has not run yet; OnDestroy clears the
	            // cache so a destroyed object is never returned.
	            if ( null == _Instance  )
	            {
	                _Instance = GameObject.FindObjectOfType<NewTopUI>();
	            }
	            return _Instance;
			}
		}

	    void OnDestroy()
	    {
	        _Instance = null;
	    }

		// Use this for initialization
		void Start()
		{
	        // Assigned directly so that lookups after Start skip the scene search.
	        _Instance = this;
	        // Needs UserData to hold a user with data already; if the user is null, this line
	        // throws.
	        _userName.text = UserData.instance.User.Data.nick.ToString();
	        _userLevel.text = "99";
		}

		public void OnClick(ETopMenu top)
		{
			switch (top)
			{
				case ETopMenu.menu:
					break;
				case ETopMenu.profile:
					break;
				case ETopMenu.shop:
					break;
				case ETopMenu.achiev:
					break;
				case ETopMenu.mail:
					break;
				case ETopMenu.option:
					break;
			}
		}

		public void ChangeMode(EGameMode mode)
		{
			switch (mode)
			{
				default:
					break;
			}
		}

		public void SetDollar(int value)
		{
		}

		public void SetSubTitle(EStrIndex value)
		{
		}
		public void SetGold(int value)
		{
		}

	}
}
