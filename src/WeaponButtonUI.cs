/*
 * Binds the gunship's Normal fire type weapons to on-screen buttons and fires them toward the
 * crosshair's world position. Update stops while the game is paused, while the adjust UI is
 * active, or when there is no gunship. In keyboard mode it polls mouse buttons 0 to 2 directly.
 * Otherwise it reads the press flags set by the pointer event handlers. Each frame then ends with
 * UpdateButtonState, which sets every bound button's state and stores this frame's flags as the
 * previous ones for press-edge detection.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TELRATO
{
	public class WeaponButtonUI : MonoBehaviour
	{
		public WeaponButton[] buttons;
		public RectTransform CrossHairTransform;

		private AutoTargetCalculate _AutoTargetCalculate;

		//weapon seperation : except missile, bomb, and use attack button
		private List<Weapon> _listWeapon = new List<Weapon>();

		//flag for button pushing
		public bool[]		_abButton = new bool[5];
		private bool[]		_abOldButton = new bool[5];

		void Awake ()
		{
			Init ();
		}

		// Use this for initialization
		void Start()
		{
			// The auto-target list obtained here is passed to every fire call.
			this._AutoTargetCalculate = GameManager.instance._gunshipObject.GetComponent<AutoTargetCalculate> ();
		}

		public void Init()
		{
			//initialize
			for (int i = 0; i < 5; i++)
			{
				this._abButton [i] = false;
				this._abOldButton [i] = false;
			}
		}

		/// <summary>
		/// Only weapons with the Normal fire type are kept, and button i gets the i-th kept weapon.
		/// For example, 4 weapons with one non-Normal leaves 3, so with 5 buttons, buttons 3 and 4
		/// are deactivated.
		/// </summary>
		public void SetWeapon(List<Weapon> listWeapon)
		{
			this._listWeapon.Clear ();
			for (int i = 0; i < listWeapon.Count; i++) 
			{
				Weapon weapon = listWeapon [i];
				if (weapon.weaponbasedata._eFireType == EFireType.Normal) 
				{
					this._listWeapon.Add (weapon);
				}
			}

			for (int i = 0; i < this.buttons.Length; i++)
			{
				if (i < _listWeapon.Count)  
				{
					buttons [i].SetActive (true);
					buttons [i].WeaponData = _listWeapon [i];
				}
				else
				{
					buttons [i].SetActive (false);
				}
			}
		}
			
		void Update()
		{
			if (TSingleton<GameEnviroment>.instance.isPauseGame)
			{
				return;
			}
			if (InGameUI.adjustUI.isActiveAndEnabled)
			{
				return;
			}
			if (null == GameManager.instance._gunshipObject)
			{
				return;
			}

			Vector3 vFirePoint = InGameUI.crosshairUI._vWorldCrosshairPos;

			//flygame type
			if (GameManager.instance._bUserControl)
			{
				if (GameManager.instance._eInputType == EInputType.Keyboard)
				{
					// Weapons 0, 1 and 2 map to Unity mouse buttons 0, 1 and 2.
					UpdateWeaponFireButton (0, vFirePoint, this._AutoTargetCalculate.AutoTargetDataList);
					UpdateWeaponFireButton (1, vFirePoint, this._AutoTargetCalculate.AutoTargetDataList);
					UpdateWeaponFireButton (2, vFirePoint, this._AutoTargetCalculate.AutoTargetDataList);
				}
				else
				{
					for (int i = 0; i < 5; i++)
					{
						UpdateWeaponFire (i, vFirePoint, this._AutoTargetCalculate.AutoTargetDataList);
					}
				}
			}

			//update state
			UpdateButtonState();
		}

		private void UpdateButtonState()
		{
			//button update : except missile and bomb weapon
			EWeaponButtonState _state = EWeaponButtonState.Normal;

			// Only bound weapons are visited, so flags for unbound slots are never copied into
			// _abOldButton.
			for (int i = 0; i < this._listWeapon.Count; i++) 
			{
				//state
				_state = EWeaponButtonState.Normal;

				//ammo가 0개일 경우.
				if (this._abButton [i] == true)
				{
					// Pressed shows AmmoEmpty_Down only for a weapon with a nonzero total and no
					// current ammo. A weapon whose total is zero always shows Down.
					_state = this._listWeapon [i].ammoTotalCount != 0 && 
						this._listWeapon [i].curammocount == 0 ? 
						EWeaponButtonState.AmmoEmpty_Down : EWeaponButtonState.Down; 
				}
				else
				{
					//ammo를 가지고 있는 총일때.
					if (this._listWeapon [i].ammoTotalCount != 0)
					{
						//bullet empty
						if (this._listWeapon [i].curammocount == 0)
						{
							_state = EWeaponButtonState.AmmoEmpty;
						}
						//reload 중일 경우
						else if (this._listWeapon [i].isreload == true)
						{
							_state = EWeaponButtonState.ReLoad;
						}
					}
				}

				//button stage
				if (this.buttons [i] != null)
				{
					buttons[i].buttonState = _state;	
				}

				_abOldButton [i] = this._abButton [i];
			}
		}

		// * 이벤트 함수
		public void OnWeaponEnter(int index)
		{
			// Entering and pressing both mark the slot as held, and exiting or releasing clears
			// it, so dragging off a button counts as letting go.
			_abButton [index] = true;
		}
		public void OnWeaponExit(int index)
		{
			this._abButton [index] = false;
		}

		public void OnWeaponDown(int index)
		{
			this._abButton [index] = true;
		}
			
		public void OnWeaponUp(int index)
		{
			this._abButton [index] = false;
		}
			
		void UpdateWeaponFire(int iIndex, Vector3 vFirePoint, Dictionary<int, AutoTargetData> dicAutoTargetDataList)
		{
			if (this._listWeapon.Count > iIndex && this._listWeapon [iIndex] != null)
			{
				//single shot
				if (this._listWeapon [iIndex].weaponbasedata._eFireInputType == EFireInputType.SingleShot) 
				{	
					// Single shot fires only on the frame the flag goes from false to true; rapid
					// fire calls WeaponFireButton on every frame the flag is held.
					if(this._abOldButton[iIndex] == false && this._abButton[iIndex] == true)
					{
						WeaponFireButton (iIndex, vFirePoint, dicAutoTargetDataList);
					}
				}
				//rapid fire
				else if (this._listWeapon [iIndex].weaponbasedata._eFireInputType == EFireInputType.RapidFire) 
				{
					if (this._abButton[iIndex] == true)
					{
						WeaponFireButton (iIndex, vFirePoint, dicAutoTargetDataList);
					}
				}
			}
		}

		/// <summary>
		/// The fire direction is the crosshair point minus the socket position, not normalized. One
		/// socket uses socket 0. With several sockets, _bSocketRight picks socket 0, otherwise
		/// socket 1. A weapon with no sockets does not fire.
		/// </summary>
		void WeaponFireButton (int iIndex, Vector3 vFirePoint, Dictionary<int, AutoTargetData> dicAutoTargetDataList)
		{
			//one socket
			if (this._listWeapon [iIndex]._listSocket.Count == 1) 
			{
				Vector3 vDir = vFirePoint - this._listWeapon [iIndex]._listSocket [0].Socket.position;
				this._listWeapon [iIndex].OnFire (vDir, dicAutoTargetDataList);
			}
			//multiple socket
			else if(this._listWeapon [iIndex]._listSocket.Count > 1)
			{
				//left right ammo shot
				if (this._listWeapon [iIndex]._bSocketRight) 
				{
					Vector3 vDir = vFirePoint - this._listWeapon [iIndex]._listSocket [0].Socket.position;
					this._listWeapon [iIndex].OnFire (vDir, dicAutoTargetDataList);
				}
				else
				{
					Vector3 vDir = vFirePoint - this._listWeapon [iIndex]._listSocket [1].Socket.position;
					this._listWeapon [iIndex].OnFire (vDir, dicAutoTargetDataList);
				}
			}
		}

		void UpdateWeaponFireButton(int iIndex, Vector3 vFirePoint, Dictionary<int, AutoTargetData> dicAutoTargetData)
		{
			if (this._listWeapon.Count > iIndex)
			{
				//single shot
				if (this._listWeapon [iIndex].weaponbasedata._eFireInputType == EFireInputType.SingleShot)
				{	
					// GetMouseButtonDown is true only on the press frame, so a single-shot slot's
					// flag, and its Down state, last one frame. This path fires directly and does
					// not use the _abOldButton check.
					if (UnityEngine.Input.GetMouseButtonDown (iIndex))
					{
						this._abButton [iIndex] = true;
						if (this._listWeapon.Count > iIndex && this._listWeapon [iIndex] != null)
						{
							WeaponFireButton (iIndex, vFirePoint, dicAutoTargetData);
						}
					}
					else
					{
						this._abButton [iIndex] = false;
					}
				}
				//rapid fire
				else if (this._listWeapon [iIndex].weaponbasedata._eFireInputType ==EFireInputType.RapidFire)
				{
					if (UnityEngine.Input.GetMouseButton (iIndex))
					{
						this._abButton [iIndex] = true;
						if (this._listWeapon.Count > iIndex && this._listWeapon [iIndex] != null)
						{
							WeaponFireButton (iIndex, vFirePoint, dicAutoTargetData);
						}
					}
					else
					{
						this._abButton [iIndex] = false;
					}
				}
			}
		}
	}
}
