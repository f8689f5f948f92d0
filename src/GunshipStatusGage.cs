/*
 * Inspector-set references for a gauge: a label plus two text-and-fill pairs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunshipStatusGage : MonoBehaviour
{
	public Text gageName;
	public Text addStatus;
	public Image addFillImg;
	public Text oriStatus;
	public Image oriFillImg;
}
