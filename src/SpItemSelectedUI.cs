using UnityEngine;
using TELRATO;
using UnityEngine.UI;
/// <summary>
/// Placeholder component with no behaviour yet.
/// </summary>
public class SpItemSelectedUI : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
