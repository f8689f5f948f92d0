/*
 * Shows one weapon's button sprite for its current state and an ammo gauge whose fill follows the
 * weapon's ammo ratio. Another component sets buttonState each frame, and the setter ignores
 * repeats. Update refreshes the gauge, swapping the Yellow and Red sprites only when the ratio
 * crosses 0.25.
 */
using UnityEngine;

namespace TELRATO
{
	public class WeaponButton : MonoBehaviour
	{
		//weapon button state
		public UnityEngine.UI.Image image;

		public Sprite Normal;
		public Sprite Down;
		public Sprite AmmoEmpty;
		public Sprite AmmoEmpty_Down;
		public Sprite ReLoad;

		//절대로 멋대로 변경하지 말고 함수 또는 프로퍼티로만 사용!!!!
		private EWeaponButtonState _eButtonState;



		//weapon count
		public UnityEngine.UI.Image image_AmmoState;

		public Sprite Yellow;
		public Sprite Red;



		public Weapon WeaponData { get; set; }
		public bool IsUse { get; set; }

		/// <summary>
		/// Starts true, so the first time the ratio drops to 0.25 or below the sprite switches to
		/// Red, and it switches back only above 0.25.
		/// </summary>
		private bool IsYellow { get; set; }

		void Start()
		{
			IsYellow = true;
		}

		public EWeaponButtonState buttonState
		{
			set 
			{
				//동일한 strage는 업때이트 불필요.!!!!!!!
				if (this._eButtonState == value)
				{
					return;
				}

				this._eButtonState = value;
				if (image != null)
				{
					Color ammoColor = this.image_AmmoState.color;
					switch (this._eButtonState)
					{
					case EWeaponButtonState.Normal :
						this.image.sprite = Normal;
						// Released states dim the ammo gauge to alpha 0.6 and pressed states use
						// 1; ReLoad leaves the alpha unchanged.
						ammoColor.a = 0.6f;
						break;
					case EWeaponButtonState.Down :
						this.image.sprite = Down;
						ammoColor.a = 1f;
						break;
					case EWeaponButtonState.AmmoEmpty:
						this.image.sprite = AmmoEmpty;
						ammoColor.a = 0.6f;
						break;
					case EWeaponButtonState.AmmoEmpty_Down :
						this.image.sprite = AmmoEmpty_Down;
						ammoColor.a = 1f;
						break;
					case EWeaponButtonState.ReLoad :
						this.image.sprite = ReLoad;
						break;

					default  :
						break;
					}
					this.image_AmmoState.color = ammoColor;
						
					//있으면 켜놓자.
					if (null == this.image.sprite)
					{
						if (this.image.gameObject.activeSelf == true)
						{
							this.image.gameObject.SetActive (false); 
						}	
					}
					else
					{
						if (this.image.gameObject.activeSelf == false)
						{
							this.image.gameObject.SetActive (true); 
						}	
					}
				}
			}

			get	
			{ 
				return this._eButtonState; 
			}
		}

		void Update()
		{
			UpdateAmmoData();
		}

		public void SetActive(bool active)
		{
			// Only calls SetActive when the active state would actually change.
			if (this.gameObject.activeSelf != active)
			{
				this.gameObject.SetActive (active);
			}
		}

		// * Ammo Image
		public void UpdateAmmoData()
		{
			if (this.WeaponData == null)
			{
				return;
			}

			float _ater = 0.0f;
			// For example, 3 of 12 gives 0.25 and Red, and 4 of 12 gives about 0.33 and Yellow. If
			// either count is zero, the fill is 0 and the sprite is kept.
			if (this.WeaponData.curammocount != 0 && this.WeaponData.ammoTotalCount != 0)
			{
				_ater = (float)this.WeaponData.curammocount / (float)this.WeaponData.ammoTotalCount;
				if (_ater <= 0.25f && IsYellow == true)
				{
					this.image_AmmoState.sprite = this.Red;
					IsYellow = false;
				}
				else if(_ater > 0.25f && IsYellow == false)
				{
					this.image_AmmoState.sprite = this.Yellow;
					IsYellow = true;
				}
			}

			//set image;
			this.image_AmmoState.fillAmount = _ater;
		}
	}
}
