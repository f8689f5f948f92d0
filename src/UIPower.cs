/*
 * Sets the Oculus CPU level to 1 at Start and shows the resulting level in this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPower : MonoBehaviour
{
    Text _fpsText;
	
	void Start ()
    {
        _fpsText = GetComponent<Text>();
        OVRManager.cpuLevel = 1;
        _fpsText.text = OVRManager.cpuLevel.ToString();

    }
	
	void Update ()
    {
	}
}
