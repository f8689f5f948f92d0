using UnityEngine;
using TELRATO;

public class TestResouseMgr : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public void OnLoadSprite()
	{

	}
}
