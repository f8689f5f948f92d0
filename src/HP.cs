using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
/// <summary>
/// Holds the background and gauge images of an HP bar; there is no per-frame behaviour.
/// </summary>
public class HP : MonoBehaviour
{
    public Image _imageBG;
    public Image _imageGage;


	// Use this for initialization
	void Start ()
    {
 
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
}
