/*
 * Turns this object each frame to face away from the main camera around the vertical axis, and
 * keeps it 10 units out along that direction.
 */
using UnityEngine;

public class UIFakeCurved : MonoBehaviour {

	private Camera _camera;

    private void Start()
    {
		this._camera = Camera.main;
	}

    private void LateUpdate()
    {
		Vector3 dir = this.transform.position - this._camera.transform.position;
		dir = dir.normalized;

		Quaternion rotate = Quaternion.LookRotation(dir);
		Vector3 euler = rotate.eulerAngles;
		// Zeroing pitch and roll leaves only yaw, so the panel stays upright.
		euler.z = 0f;
		euler.x = 0f;

		this.transform.rotation = Quaternion.Euler(euler);

		this.transform.position = this._camera.transform.position + (dir * 10f);
	}

	private void OnDisable()
	{
		this.transform.localRotation = Quaternion.identity;
	}
}
