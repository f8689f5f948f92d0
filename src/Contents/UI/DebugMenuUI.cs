/*
 * Builds a debug popup whose buttons toggle player cheats, grant money, items and stages, reset
 * save data, end the stage, open a debug window or start test purchases. OnLoadPanel connects the
 * panel's button callbacks to the private handlers and looks up the FPS counter once. Show hides
 * the Default, System and Top layers, remembers the main camera's culling mask and narrows it, and
 * Hide puts all of these back. Most handlers call Hide around their action, so the camera and
 * layers are restored whenever a button is used.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TELRATO;
using TELRATO.Contents;
using TELRATO.Contents.UI;

namespace TELRATO.Contents.UI
{
	/// <summary>
	/// 디버그 메뉴 UI
	/// </summary>
	public class DebugMenuUI : TELRATO.UI.Base<Panel_DebugMenu>
	{
		protected bool				_isTutorial;
		GameObject					_fpsObj;
		FPSCounter					_fpsCounter;
		/// <summary>
		/// Show stores the camera's mask here before replacing it, and Hide writes it back, so Show
		/// has to run before Hide.
		/// </summary>
		private int			_orgCullingMask;
		/// <summary>
		/// Built once in the constructor. Show assigns it to the main camera, so while the menu is
		/// open the camera renders only these two layers.
		/// </summary>
		private int			iLayerMask;

		/// <summary>
		/// Kept here rather than read from the player. It survives reopening the menu and is sent
		/// to the weapon manager on each press.
		/// </summary>
		private bool		_weaponInfinite;

		/// <summary>
		/// 생성자
		/// </summary>
		public DebugMenuUI()
		{
			panelName = "ui_Panel_DebugMenu_SSC";

			// Daydream gets the world-space panel. Every other platform uses the same panel for VR
			// as for normal display.
			if (Framework.instance._platform == Framework.Platform.Daydream)
				panelVRName = "ui_Panel_DebugMenu_WS";
			else
				panelVRName = "ui_Panel_DebugMenu_SSC";

			layerName = "Popup";
			// Each layer index becomes one bit, and the bits are ORed together; for layers 8 and 2
			// that is 256 | 4 = 260. If a name is undefined, NameToLayer returns -1, and the shift
			// then sets bit 31.
			iLayerMask = 1 << LayerMask.NameToLayer("WS UI") | 1 << LayerMask.NameToLayer("Ignore Raycast");

		}
		
		/// <summary>
		/// Panel load시 호출
		/// </summary>
		public override void OnLoadPanel()
		{
			base.OnLoadPanel();
			
			// These use +=, so loading the panel twice would subscribe each handler twice. The two
			// product callbacks below are assigned with = instead.
			_panel._showfpsBtn		+= OnShowFpsBtn;
			_panel._exitBtn			+= OnExitBtn;
			_panel._gunshipInvincible	+= OnGunshipInvincible;
			_panel._weaponInfinite += OnWeaponInfinite;
			_panel._createMoney += OnCreateMoney;

			_panel._createItem += OnCreateItem;
			_panel._stageOpen += OnStageOpen;
			
			_panel._systemReset += OnSystemReset;
			_panel._createItems += OnCreateItems;
			
			_panel._stageSuccess += OnStageSuccess;

			_panel._debugWindow += OnDebugWindow;

			_panel._highPower += OnHighPower;

			_panel._buyProduct_1 = OnBuyProduct_1;
			_panel._buyProduct_2 = OnBuyProduct_2;

			// Find returns null when no active object is named "fps". Every later use checks
			// _fpsCounter for null, so the menu works without a counter.
			_fpsObj = GameObject.Find("fps");

			if (_fpsObj != null)
				_fpsCounter = _fpsObj.GetComponent<FPSCounter>();
		}

		/// <summary>
		/// 활성화
		/// </summary>
		public override void Show()
		{
			base.Show();

			// Makes the FPS button match the counter's current visibility.
			if (_fpsCounter != null)
				_panel.ChangeFpsStatus(_fpsCounter.isShow);

			// Clears any carried-over selection, so no object keeps focus when the menu opens.
			EventSystem.current.SetSelectedGameObject(null);

			// Default, System Layer 없애기
			UIManager.instance.SetVisibleLayer(false, _canvasType, "Default");
			UIManager.instance.SetVisibleLayer(false, _canvasType, "System");
			// Top is hidden as well. Hide re-enables the same three layers.
			UIManager.instance.SetVisibleLayer(false, _canvasType, "Top");

			if (_panel != null)
				_panel.GoLastSibling();

			// The mask must be saved before it is overwritten, because Hide restores exactly this
			// value.
			_orgCullingMask = Camera.main.cullingMask;
			Camera.main.cullingMask = iLayerMask;	
			// Hide always switches back to Skybox, not to whatever clear flags were set before.
			Camera.main.clearFlags = CameraClearFlags.SolidColor;

			UpdatePanelPosition();
		}

		public void UpdatePanelPosition()
		{
			// Only on Daydream: the panel is reset to its local origin, and its VR_POS child is
			// rotated to match the camera. The child is then placed 450 units along the camera's
			// forward vector; a camera at the origin facing +Z puts it at (0,0,450).
			if (Framework.instance._platform == Framework.Platform.Daydream)
			{
				_panel.transform.localPosition = Vector3.zero;
				Transform vrPos = Utility.SearchHierarchyForTransform(_panel.transform, "VR_POS");
				vrPos.transform.rotation = Camera.main.transform.rotation;

				Vector3 pos = Camera.main.transform.position + Camera.main.transform.forward * 450;
				vrPos.transform.position = pos;
			}
		}

		/// <summary>
		/// 비활성화
		/// </summary>
		public override void Hide()
		{
			base.Hide();

			Camera.main.cullingMask = _orgCullingMask;
			Camera.main.clearFlags = CameraClearFlags.Skybox;

			// Default, System Layer 살리기
			UIManager.instance.SetVisibleLayer(true, _canvasType, "Default");
			UIManager.instance.SetVisibleLayer(true, _canvasType, "System");
			UIManager.instance.SetVisibleLayer(true, _canvasType, "Top");
		}

		/// <summary>
		/// Back 호출
		/// </summary>
		public override bool OnBack()
		{
			Hide();
			return true;
		}
		/// <summary>
		/// OK 호출
		/// </summary>
		public override bool OnOK()
		{
			// Whatever the base does, this menu reports false for OK.
			base.OnOK();
			return false;
		}

		/// <summary>
		/// last인 UI에서 Back키를 눌렀을 때 호출
		/// </summary>
		public override void OnLast()
		{
			base.OnLast();

			TSingleton<CommandManager>.instance.UIInput(true, true, false);
		}

		/// <summary>
		/// 회전수 show 버튼
		/// </summary>
		private void OnShowFpsBtn()
		{
			// Without a counter, the button only closes the menu.
			if (_fpsCounter != null)
				_fpsCounter.ShowFps();

			Hide();
		}

		/// <summary>
		/// 출격함 무적 버튼
		/// </summary>
		private void OnGunshipInvincible()
		{
			// With no player, this returns without calling Hide, so the menu stays open.
			if (GameManager.Player == null)
				return;

			GameManager.Player.IsInvincible = !GameManager.Player.IsInvincible;
			Hide();
		}

		/// <summary>
		/// Weapon 무한 버튼
		/// </summary>
		private void OnWeaponInfinite()
		{
			if (GameManager.Player == null)
				return;

			_weaponInfinite = !_weaponInfinite;
			GameManager.Player._weaponManager.SetInfinite(_weaponInfinite);
			Hide();
		}

		/// <summary>
		/// 돈 생성 버튼
		/// </summary>
		private void OnCreateMoney()
		{
			// Adds 100000 Dollars. The user-info display is refreshed only when ContentsManager
			// exists, and the data is then saved so the grant persists.
			Singleton<ItemManager>.instance.CreateMoney(EItemType.Dollar, 100000);
			if(TSingleton<ContentsManager>.IsExist())
			{
				TSingleton<ContentsManager>.instance._userInfoUI.UpdateProperty();
			}
			Singleton<UserData>.instance.OnSave();
			Hide();
		}

		/// <summary>
		/// 임무 해금 버튼
		/// </summary>
		private void OnStageOpen()
		{
			// Calls AddStage for first arguments 1, 2 and 3, second arguments 1–10 and third
			// arguments 0–2. That is 3 × 10 × 3 = 90 calls, followed by one save.
			for (int i = 0; i < 10; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					Singleton<UserData>.instance.Stage.AddStage(1, i + 1, j);
					Singleton<UserData>.instance.Stage.AddStage(2, i + 1, j);
					Singleton<UserData>.instance.Stage.AddStage(3, i + 1, j);
				}
			}
			Singleton<UserData>.instance.OnSave();
			Hide();
		}

		/// <summary>
		/// 아이템 생성 버튼
		/// </summary>
		private void OnCreateItem()
		{
			// Adds one weapon with fixed index 1201 and base group 200101, under a fresh serial
			// from ItemManager. Nothing is saved here.
			WeaponElem weaponItem = new WeaponElem();
			weaponItem.ItemIndex = 1201;
			weaponItem.WeaponBaseGroupIndex = 200101;
			weaponItem.ItemSN = Singleton<ItemManager>.instance.CreateSN();
			Singleton<InventoryManager>.instance.AddItem<WeaponElem>(EItemType.Weapon, weaponItem);

			Hide();
		}

		/// <summary>
		/// 시스템 리셋 버튼
		/// </summary>
		private void OnSystemReset()
		{
			// Order matters here. Both stores are cleared first, then base data is added, saved
			// and reloaded. RechangeState runs last, after the data is in place.
			Hide();
			Singleton<UserData>.instance.Clear();
			Singleton<InventoryManager>.instance.Clear();
			Singleton<UserData>.instance.AddBaseData();
			Singleton<UserData>.instance.OnSave();
			Singleton<UserData>.instance.OnLoad(false);
			Singleton<IXRENIXSceneManager>.instance.RechangeState();
		}

		/// <summary>
		/// 50개 아이템 생성 버튼
		/// </summary>
		private void OnCreateItems()
		{
			// Repeats OnCreateItem's weapon 50 times, with a new serial each time. Hide runs
			// first, and no save follows.
			Hide();
			for (int i = 0; i < 50; i++)
			{
				WeaponElem weaponItem = new WeaponElem();
				weaponItem.ItemIndex = 1201;
				weaponItem.WeaponBaseGroupIndex = 200101;
				weaponItem.ItemSN = Singleton<ItemManager>.instance.CreateSN();
				Singleton<InventoryManager>.instance.AddItem<WeaponElem>(EItemType.Weapon, weaponItem);
			}
		}

		/// <summary>
		/// 임무 성공 버튼
		/// </summary>
		private void OnStageSuccess()
		{
			Hide();
			Singleton<CampaignManager>.instance.StageEnd(true);
		}

		/// <summary>
		/// 디버그 창 버튼
		/// </summary>
		private void OnDebugWindow()
		{
			// If GameManager.instance exists, the in-game debug window is toggled; otherwise the
			// lobby window is. Either way, the chosen window's visibility flips.
			if (GameManager.instance != null)
			{
				if (TSingleton<ContentsManager>.instance._debugWindowUI.IsVisible())
					TSingleton<ContentsManager>.instance._debugWindowUI.Hide();
				else
					TSingleton<ContentsManager>.instance._debugWindowUI.Show();
			}
			else
			{
				if (TSingleton<ContentsManager>.instance._debugWindowLobbyUI.IsVisible())
					TSingleton<ContentsManager>.instance._debugWindowLobbyUI.Hide();
				else
					TSingleton<ContentsManager>.instance._debugWindowLobbyUI.Show();
			}

			Hide();
		}
		
		/// <summary>
		/// 초기화력 버튼
		/// </summary>
		private void OnHighPower()
		{
			// Hide runs before the null check, so the menu closes even without a player, unlike
			// the invincibility toggle.
			Hide();
			if (GameManager.Player != null)
				GameManager.Player.IsHighPower = !GameManager.Player.IsHighPower;
		}

		/// <summary>
		/// 종료 버튼
		/// </summary>
		private void OnExitBtn()
		{
			Hide();
		}

		/// <summary>
		/// Buy Product 1 버튼
		/// </summary>
		public void OnBuyProduct_1()
		{
			// The menu is hidden before the purchase request starts.
			Hide();
			Singleton<IAPManager>.instance.BuyProduct_1();
		}

		/// <summary>
		/// Buy Product 2 버튼
		/// </summary>
		public void OnBuyProduct_2()
		{
			Hide();
			Singleton<IAPManager>.instance.BuyProduct_2();
		}
	}
}
