/*
 * Shows a card's kind and grade as sprites picked from inspector-assigned arrays, and blanks both
 * images when the card is removed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class PartnerCard : MonoBehaviour
	{
		#region Public Field
		public Image	_ImageKind;
		public Sprite[]	_SpriteKind;

		public Image	_ImageGrae;
		public Sprite[]	_SpriteGrade;
		#endregion

		#region Public Methods
		public virtual void OnInsert(int cardbaseimage, int grade)
		{
			_ImageKind.sprite = _SpriteKind[cardbaseimage];
			// Grade is 1-based, so grade 1 uses the first grade sprite.
			_ImageGrae.sprite = _SpriteGrade[grade - 1];
		}

		public virtual void Remove()
		{
			_ImageKind.sprite = null;
			_ImageGrae.sprite = null;
		}
		#endregion
	}
}
