/*
 * A modal message box with up to three buttons. ShowPopup activates it, positions and shows only
 * the buttons the popup type needs, stores an optional callback and value, and sets the message
 * from a language table entry or a literal string. Each button handler hides the popup first and
 * then calls the stored callback: true for OK, false for No or Cancel, together with the stored
 * value. The callback and value stay in place until the next ShowPopup replaces them.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;
using UnityEngine.UI;
using System;

using TELRATO;

namespace TELRATO
{
	public class MessagePopup : MonoBehaviour
	{
		public Button btnOk;
		public Button btnNo;
		public Button btnCancel;
		public Text okLabel;
		public Text noLabel;
		public Text cancleLabel;
		public Text message;

		/// <summary>
		/// Set on every ShowPopup and may be null; whichever button is pressed invokes it.
		/// </summary>
		DelegateResultCallback _CallBackFunction;
		System.Object _ObjectValue;

		void Start()
		{
			// Hidden at startup, so the popup only appears once ShowPopup is called.
			SetActive(false);
		}

		void SetFormation(EMessagePopupType popupType)
		{
			bool is_ok = false;
			bool is_no = false;
			bool is_cancle = false;
			Vector2 posButton = Vector2.zero;
			// All buttons share one row 120 units below the anchor; only the x position changes
			// between layouts.
			posButton.y = -120.0f;

			switch (popupType)
			{

				case EMessagePopupType.OK:
					{
						is_ok = true;
						btnOk.image.rectTransform.anchoredPosition = posButton;
						break;
					}
				case EMessagePopupType.YesNO:
					{
						is_ok = true;
						is_no = true;
						// Two buttons are placed symmetrically, at x = -150 and x = +150.
						posButton.x = -150.0f;
						btnOk.image.rectTransform.anchoredPosition = posButton;
						posButton.x = 150.0f;
						btnNo.image.rectTransform.anchoredPosition = posButton;
						break;
					}
				case EMessagePopupType.OKCancel:
					{
						is_ok = true;
						is_cancle = true;
						posButton.x = -150.0f;
						btnOk.image.rectTransform.anchoredPosition = posButton;
						posButton.x = 150.0f;
						btnCancel.image.rectTransform.anchoredPosition = posButton;
						break;
					}
				case EMessagePopupType.YesNoCancel:
					{
						is_ok = true;
						is_no = true;
						is_cancle = true;
						// Three buttons are spread at x = -250, 0 and +250.
						posButton.x = -250.0f;
						btnOk.image.rectTransform.anchoredPosition = posButton;
						posButton.x = 0.0f;
						btnNo.image.rectTransform.anchoredPosition = posButton;
						posButton.x = 250.0f;
						btnCancel.image.rectTransform.anchoredPosition = posButton;
						break;
					}
			}

			// Any button the type does not use is deactivated; a popup type not covered by the
			// switch leaves all three hidden.
			btnOk.gameObject.SetActive(is_ok);
			btnNo.gameObject.SetActive(is_no);
			btnCancel.gameObject.SetActive(is_cancle);
		}

		public void ShowPopup(EMessagePopupType popupType, int language, DelegateResultCallback del = null, System.Object value = null)
		{
			this.SetActive(true);
			SetFormation(popupType);

			_CallBackFunction = del;
			_ObjectValue = value;

			message.text = Singleton<TableManager>.instance.language.GetLanguage(language);
		}
		public void ShowPopup(EMessagePopupType popupType, string comment, DelegateResultCallback del = null, System.Object value = null)
		{
			this.SetActive(true);
			SetFormation(popupType);

			_CallBackFunction = del;
			_ObjectValue = value;

			message.text = comment;
		}
		public void ShowPopup(EMessagePopupType popupType, EStrIndex language, DelegateResultCallback del = null, System.Object value = null)
		{
			this.SetActive(true);
			SetFormation(popupType);

			_CallBackFunction = del;
			_ObjectValue = value;

			message.text = Singleton<TableManager>.instance.language.GetLanguage(language);
		}

		public void SetActive(bool active)
		{
			if (this.gameObject.activeSelf != active)
			{
				this.gameObject.SetActive(active);
			}
		}

		public void OnOK()
		{
			// Hiding happens before the callback, so a callback that opens another popup through
			// ShowPopup leaves that popup visible.
			SetActive(false);
			if (_CallBackFunction != null)
				_CallBackFunction(true, _ObjectValue);
		}
		public void OnNo()
		{
			SetActive(false);
			if (_CallBackFunction != null)
				_CallBackFunction(false, _ObjectValue);
		}
		public void OnCancle()
		{
			SetActive(false);
			// Cancel reports false just like No, so the boolean alone cannot tell a callback which
			// one was pressed.
			if (_CallBackFunction != null)
				_CallBackFunction(false, _ObjectValue);
		}
	}
}
