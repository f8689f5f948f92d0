/*
 * Turns the object about its own y axis toward _Target, at most rotateSpeed degrees per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateToTarget : MonoBehaviour
{
	public Transform _Target;
	public Text		_Text;

	void Update ()
	{
		DrawLine();
		RotateTowardsPosition(_Target.transform.position, 10.0f);
	}

	private float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed)
	{
		// The target in local space gives its bearing: local (1,0,1) gives Atan2 = 45 degrees. At
		// speed 10 and 0.02 s, the clamp allows 0.2 degrees this frame.
		Vector3 vPosVsTransform = transform.InverseTransformPoint(targetPos);
		float fAngle = Mathf.Atan2(vPosVsTransform.x, vPosVsTransform.z) * Mathf.Rad2Deg;
		float fMaxAngle = rotateSpeed * Time.deltaTime;
		float fLimitAngle = Mathf.Clamp(fAngle, -fMaxAngle, fMaxAngle);
		transform.rotation *= Quaternion.Euler(0.0f, fLimitAngle, 0.0f);

		return fAngle;
	}

	private float SignedAngle(Vector3 a, Vector3 b)
	{
		
		// The unsigned angle (0..180) takes its sign from the y of the cross product, so turning
		// left and right differ in sign.
		float angle = Vector3.Angle(a, b); // angle 0~180
		return angle * Mathf.Sign(Vector3.Cross(a, b).y); // 곲셈에 의해, - 이면 방향 전환
	}

	private void RotateTowardsObject()
	{
		//y축 Angle
		float YawAngularAcceleration = 10;
		Vector3 forward = transform.forward;

		Vector3 m_dir = _Target.transform.position - transform.position;
		m_dir.Normalize();

		// SignedAngle 함수 구현됨
		float yaw = SignedAngle(forward, m_dir);

		// 회전 제한
		float dragvalue = yaw / YawAngularAcceleration * 10.0f * Time.deltaTime;

		Quaternion result = Quaternion.Euler(0.0f, dragvalue, 0.0f);

		transform.rotation = transform.rotation * result; //용도 : 캐릭터 회전렬 * 이 함수의 꼲
	}

	private void DrawLine()
	{
	}
}
