/*
 * Drives the ammo display for one weapon. Update compares WeaponData.curammocount with the last
 * value it saw and, when they differ, UpdateWeapon rewrites the count text and the gauge's fill
 * and color. Setting Fire only flags a pending change, which the next Update applies through
 * OnFire. OnFire switches between the normal ammo elements and the tab elements by scaling each
 * one to zero or one.
 */
using UnityEngine;
using TELRATO;
using UnityEngine.UI;

namespace TELRATO
{
	public class GunshipWeaponButton : MonoBehaviour
	{
		//weapon data
		public Weapon WeaponData;

		//ammo micro ui
		public Image	_ammoImage;
		public Image	_ammoImageBG;
		public Image	_ammoTabImage;
		public Image	_ammoTabImageBG;
		public Text		_ammoText;
		public Text		_ammoTabText;

		//weaponicon
		public Image _WeaponIcon;

		//last ammo
		private int _lastAmmo;

		//tab
		private bool _updateFire;
		private bool _Fire;
		/// <summary>
		/// One slot per element, in OnFire's order: tab text, ammo text, ammo image, ammo BG, tab
		/// BG, tab image. Each slot holds the fire value that element was last scaled for, so an
		/// element is rescaled only when that value changes.
		/// </summary>
		public  bool[] _pushFire = new bool[6];

		public bool Fire
		{
			// The setter does no drawing, so several sets within one frame collapse into the last
			// value on the next Update.
			set
			{
				_Fire = value;
				_updateFire = true;
			}
			get
			{
				return _Fire;
			}
		}

		void Start ()
		{
			this._Fire = false;
			if (_ammoTabImage != null)
			{
				// Tab elements start at zero scale, which is the not-firing layout OnFire keeps.
				_ammoTabImage.transform.localScale = Vector3.zero;	
			}
			if (_ammoTabImageBG != null)
			{
				_ammoTabImageBG.transform.localScale = Vector3.zero;	
			}
			if (_ammoTabText != null)
			{
				_ammoTabText.transform.localScale = Vector3.zero;	
			}
		}

		void Update ()
		{
			if (this.WeaponData == null)
			{
				return;
			}

			//check fire
			if (_lastAmmo != this.WeaponData.curammocount)
			{
				UpdateWeapon ();
			}
			if (_updateFire)
			{
				_updateFire = false;
				this.OnFire (this.Fire);
			}
		}
		
		void UpdateWeapon ()
		{
			//data update
			this._lastAmmo = this.WeaponData.curammocount;

			//text
			this._ammoText.text = this.WeaponData.curammocount.ToString ();

			//fillamount
			float _ammoPercent = 0.0f;
			// If either count is zero, the fill stays 0 and the color is left as it was. Otherwise
			// 5 of 20 gives 0.25 and the first color, and 6 of 20 gives 0.3 and the second.
			if (this.WeaponData.curammocount != 0 && this.WeaponData.ammoTotalCount != 0)
			{
				_ammoPercent = (float)this.WeaponData.curammocount / (float)this.WeaponData.ammoTotalCount;
				if (_ammoPercent <= 0.25f)
				{
					_ammoImage.color = new Color32 (184, 11, 11, 255);
					if (_ammoTabImage != null)
					{
						_ammoTabImage.color = new Color32 (184, 11, 11, 255);
					}
				}
				else if (_ammoPercent > 0.25f)
				{
					_ammoImage.color = new Color32 (58, 255, 186, 255);
					if (_ammoTabImage != null)
					{
						_ammoTabImage.color = new Color32 (58, 255, 186, 255);
					}
				}	
			}
			_ammoImage.fillAmount = _ammoPercent;

			// Reapplying the current fire state copies the new fill and count onto the tab
			// elements.
			this.OnFire (this.Fire);
		}

		/// <summary>
		/// Does nothing unless _ammoTabImage is assigned. With fire true, the tab text, tab BG and
		/// tab image scale to one while the ammo text, image and BG scale to zero; fire false
		/// reverses this.
		/// </summary>
		void OnFire (bool fire)
		{
			if (_ammoTabImage != null)
			{
				//update ammo
				this._ammoTabImage.fillAmount = this._ammoImage.fillAmount;
				if (_ammoTabText != null)
				{
					this._ammoTabText.text = this.WeaponData.curammocount.ToString ();

					//update scale
					if (this._pushFire[0] != fire)
					{
						this._ammoTabText.transform.localScale = this._pushFire[0] == true ? Vector3.zero : Vector3.one;
						this._pushFire[0] = fire;
					}
				}
				if (this._ammoText != null)
				{
					if (this._pushFire[1] != fire)
					{
						this._ammoText.transform.localScale = this._pushFire[1] == true? Vector3.one : Vector3.zero;
						this._pushFire[1] = fire;
					}
				}
				if (this._ammoImage != null)
				{
					if (this._pushFire[2] != fire)
					{
						this._ammoImage.transform.localScale = this._pushFire[2] ==true ? Vector3.one : Vector3.zero;
						this._pushFire[2] = fire;
					}
				}
				if (this._ammoImageBG != null)
				{
					if (this._pushFire[3] != fire)
					{
						this._ammoImageBG.transform.localScale = this._pushFire[3]? Vector3.one : Vector3.zero;
						this._pushFire[3] = fire;
					}
				}
				if (this._ammoTabImageBG != null)
				{
					if (this._pushFire[4] != fire)
					{
						this._ammoTabImageBG.transform.localScale = this._pushFire[4] ==true ? Vector3.zero : Vector3.one;
						this._pushFire[4] = fire;
					}
				}
				if (this._ammoTabImage != null)
				{
					if (this._pushFire[5] != fire)
					{
						this._ammoTabImage.transform.localScale = this._pushFire[5] == true ? Vector3.zero : Vector3.one;
						this._pushFire[5] = fire;
					}
				}
			}
		}
			
		public void SetWeaponIcon (Sprite sprite)
		{
			_WeaponIcon.sprite = sprite;
		}
	};
};
