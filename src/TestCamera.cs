/*
 * Narrows the main camera's field of view to 10 while the right mouse button is held, and eases
 * back to the starting value otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestCamera : MonoBehaviour
{
	private EZoomState state;

	private float Default_FOV;
	public float FOV_Speed = 100;

	// Use this for initialization
	void Start()
	{
		Default_FOV = Camera.main.fieldOfView;
	}

	// Update is called once per frame
	void Update()
	{
		state = EZoomState.None;
		if (Input.GetMouseButton(1))
		{
			state = EZoomState.ZoomIn;
		}

		UpdateFOV();

	}

	void UpdateFOV()
	{
		float FOV = Camera.main.fieldOfView;
		switch (state)
		{
			case EZoomState.None:
				{
					// The factor is deltaTime*FOV_Speed. At 100 and 60 fps it is about 1.67, which
					// Lerp clamps to 1, so the change finishes in one frame.
					FOV = Mathf.Lerp(FOV, Default_FOV, Time.deltaTime * FOV_Speed);
				}
				break;
			case EZoomState.ZoomIn:
				{
					FOV = Mathf.Lerp(FOV, 10, Time.deltaTime * FOV_Speed);
				}
				break;
			case EZoomState.ZoomOut:
				{
					FOV = Mathf.Lerp(FOV, 100, Time.deltaTime * FOV_Speed);
				}
				break;
		}
		Camera.main.fieldOfView = FOV;
	}
}
