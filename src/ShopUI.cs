/*
 * Front-end shop panel that registers itself as the shared instance in Start and passes Initialize
 * on to its gunship tree.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class ShopUI : FrontEndUIBase
	{
		public GunshipTreeUI_old gunshipTreeUI;

		private static ShopUI _Instance;

		public ShopUI()
		{
		}
		
		// Use this for initialization
		void Start () {
			_Instance = this;
		}
		
		// Update is called once per frame
		void Update () {
		}
		
		
		public override void Initialize()
		{	
			gunshipTreeUI.Initialize();
		}
		
		
		

		/// <summary>
		/// Searches the scene when accessed before Start has run.
		/// </summary>
		public static ShopUI instance
		{
			get
			{
				if (null == _Instance)
				{
					_Instance = GameObject.FindObjectOfType<ShopUI>();
				}

				return _Instance;
			}
		}

		void OnDestroy()
		{
			_Instance = null;
		}
	}

}
