/*
 * W/S move along forward and A/D along right, at 10 units per second, and texture is kept at this
 * object's position.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
	public GameObject texture;

	void Start()
	{
	}

	void Update()
	{
		// Set before this frame's movement, so texture trails by one frame.
		texture.transform.position = transform.position;

		if (Input.GetKey(KeyCode.W))
		{
			transform.position += transform.forward * Time.deltaTime * 10;
		}
		else if (Input.GetKey(KeyCode.S))
		{
			transform.position -= transform.forward * Time.deltaTime * 10;
		}

		if (Input.GetKey(KeyCode.A))
		{
			transform.position -= transform.right * Time.deltaTime * 10;
		}
		if (Input.GetKey(KeyCode.D))
		{
			transform.position += transform.right * Time.deltaTime * 10;
		}
	}
}
