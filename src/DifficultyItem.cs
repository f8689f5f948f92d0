/*
 * Holds the Inspector-assigned label, toggle and star images for one difficulty entry; it has no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;  using System.Collections.Generic;

using TELRATO;

namespace TELRATO
{
	public class DifficultyItem : MonoBehaviour
	{
	    public Text _difText;
	    public Toggle _buttonDif;
	    public Image[] _imageStars;
	    public DifficultyItem() {

	    }
	}
}
