/*
 * Moves the object along NavMesh paths toward a looping list of waypoints by writing its transform
 * position and rotation directly. Space toggles between Move and Stop, and number keys pick a
 * waypoint. Each pick or arrival calls FindPath and resets the height bases. While moving,
 * OnExecute checks arrival at the waypoint and otherwise calls MoveTo, which steps toward the
 * current corner and blends y by the share of path covered. CurrentPos is stored at the end of
 * each Update, and OnStop puts the transform back there, which holds it in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovementPath : MonoBehaviour
{
	// Target 좌표는 모두 높이가 0이어여 한다.
	protected UnityEngine.NavMeshAgent		_Agent;
	public Transform[]	WayPoints;

	private int			_CurrentWayPointIndex;

	public GameObject obj;

	protected UnityEngine.NavMeshPath			path;
	/// <summary>
	/// Set from the whole corner list when a path is computed; MoveTo divides the remaining length
	/// by it to get progress.
	/// </summary>
	protected float			fTotalLength;
	/// <summary>
	/// Taken from path.corners in FindPath; _CurrentConerIndex indexes into it and is reset to 0
	/// for each new path.
	/// </summary>
	protected Vector3[]		corners;
	protected int			_CurrentConerIndex;

	/// <summary>
	/// fCurHeight is the y when the path was computed, and fTotalHeight is the target height minus
	/// it (both as absolute values); MoveTo sets y = fCurHeight + fTotalHeight * progress.
	/// </summary>
	protected float			fTotalHeight;
	protected float			fCurHeight;

	public Text				_DebugText;

	private enum EMoveState
	{
		Stop	= 0,
		Move	= 1,
	}

	private EMoveState eMoveState;

	private Color c = Color.red;
	//시계방향
	private float YawAngularAcceleration = 10;

	protected Color color = Color.green;

	public Vector3 CurrentPos = Vector3.zero;

	// Use this for initialization
	private void Start()
	{
		_Agent = GetComponent<UnityEngine.NavMeshAgent>();
		CurrentPos = _Agent.transform.position;
	}

	/// <summary>
	/// Sums the straight segments between consecutive corners; zero or one corner gives 0. Example:
	/// (0,0,0),(3,0,4),(3,0,10) gives 5 + 6 = 11.
	/// </summary>
	public float CornersToLength(Vector3[] corners)
	{
		float fCornerLength = 0;

		for (int i = 0; i < corners.Length - 1; i++)
			fCornerLength += Vector3.Distance(corners[i], corners[i + 1]);

		return fCornerLength;
	}

	/// <summary>
	/// Remaining distance: vPos to the current corner, plus every segment from that corner to the
	/// end. With the corners above, index 1 and vPos at the origin: 5 + 6 = 11.
	/// </summary>
	public float FromToConers(Vector3 vPos, Vector3[] corners)
	{
		float fLength = 0.0f;

		fLength = Vector3.Distance(vPos, corners[_CurrentConerIndex]);

		for (int i = _CurrentConerIndex; i < corners.Length - 1; ++i)
			fLength += Vector3.Distance(corners[i], corners[i + 1]);

		return fLength;
	}

	/// <summary>
	/// Prepares a run toward the selected waypoint: a new path plus the start height, length and
	/// height gap that MoveTo interpolates over.
	/// </summary>
	private void OnEnter()
	{
		Vector3 vTargetPos = WayPoints[_CurrentWayPointIndex].position;
		FindPath(vTargetPos);

		fCurHeight				= CurrentPos.y;
		fTotalLength			= CornersToLength(path.corners);
		fTotalHeight			= Mathf.Abs(WayPoints[_CurrentWayPointIndex].position.y) - Mathf.Abs(fCurHeight);
	}

	private void OnStop()
	{
		_Agent.transform.position = CurrentPos;
	}

	private void OnExecute()
	{
		Vector3 vTargetPos = WayPoints[_CurrentWayPointIndex].position;
		Vector3 vCurPos = _Agent.transform.position;
		// Horizontal distance to the waypoint itself, not to the current corner.
		float fDiff = CurrentPositionToCorner(vTargetPos, vCurPos);

		// Within 10 units horizontally, a ForwardToNextRot result under 5 in magnitude counts as arrival.
		if (fDiff < 10.0f)
		{
			// 회전 방향이 5도 미만이면 멈춤
			if (Mathf.Abs(ForwardToNextRot()) < 5.0f)
				fDiff = 0.0f;
		}

		// 한 조각 경로 0.1f 가까이 찾아 가기
		if (fDiff < 0.1f)
		{
			// On arrival, the index goes to the next waypoint and wraps to 0 after the last, so
			// waypoints repeat in a loop; this frame replans instead of moving.
			++_CurrentWayPointIndex;

			// 끝 지점 도착 했으면
			if (_CurrentWayPointIndex >= WayPoints.Length)
			{
				// 처음으로 돌아가나?
				_CurrentWayPointIndex = 0;
			}

			// update path
			vTargetPos = WayPoints[_CurrentWayPointIndex].position;

			// FindPath must run first, because the length below reads the new path's corners.
			FindPath(vTargetPos);
			fCurHeight				= CurrentPos.y;
			fTotalHeight			= Mathf.Abs(WayPoints[_CurrentWayPointIndex].position.y) - Mathf.Abs(fCurHeight);
			fTotalLength			= CornersToLength(path.corners);
		}
		else
		{
			MoveTo();
		}

		// 실시간 경로표시
		DrawPathColor(path);
	}

	// Update is called once per frame
	public virtual void Update()
	{
		// Pressing Space while moving stops and keeps the current waypoint; pressing it while
		// stopped replans from where the object now is.
		if (Input.GetKeyUp(KeyCode.Space))	// 처음 
		{
			if (eMoveState == EMoveState.Move)
				eMoveState = EMoveState.Stop;
			else
			{
				OnEnter();
				eMoveState = EMoveState.Move;
			}
		}
		else
		{
			// 웨이포인트 설정
			for (int i = 0; i < WayPoints.Length; ++i)
			{
				KeyCode eKeyCode = KeyCode.Alpha1 + i;

				// GetKey is true while the key is held, so OnEnter replans on every frame the key
				// stays down; waypoint 0 maps to Alpha1.
				bool bInput = Input.GetKey(eKeyCode);
				if (bInput)
				{
					_CurrentWayPointIndex = i;

					OnEnter();
					eMoveState = EMoveState.Move;
				}
			}
		}

		switch (eMoveState)
		{
			case EMoveState.Move: OnExecute(); break;
			case EMoveState.Stop: OnStop(); break;
		}

		// The state handlers run before this line, so next frame's OnStop restores the position
		// stored here.
		CurrentPos = _Agent.transform.position;
	}

	// 수평만 고려해서, 위치 산출
	public float CurrentPositionToCorner(Vector3 vTarget, Vector3 vCurrent)
	{
		Vector3 vTargetPos = vTarget;
		Vector3 vCurPos = vCurrent;
		// Zeroing y on the copies makes the distance horizontal; (0,5,0) to (3,0,4) gives 5.
		vTargetPos.y = 0;
		vCurPos.y = 0;

		return Vector3.Distance(vTargetPos, vCurPos);
	}

	public virtual void MoveTo()
	{
		if (null == path || corners.Length == 0)
			return;

		// 조각 경로로 찾아가기
		Vector3 vTargetPos = corners[_CurrentConerIndex];
		Vector3 vCurPos = _Agent.transform.position;
		float fDiff = CurrentPositionToCorner(vTargetPos, vCurPos);
		// Within 0.1 of the corner, the index advances (wrapping to 0) and the position is not
		// advanced this frame. Otherwise the object moves 10 units per second along its facing, so
		// RotateTo sets the travel direction.
		if (fDiff < 0.1f)
		{
			++_CurrentConerIndex;
			// 끝 지점 도착 했으면
			if (_CurrentConerIndex >= corners.Length)
			{
				// 처음으로 돌아가나?
				_CurrentConerIndex = 0;
			}
		}
		else
		{
			vCurPos += _Agent.transform.forward * 10.0f * Time.deltaTime;
		}


		// Progress = 1 - remaining/total. With total 11 and remaining 8.8 it is 0.2; with
		// fCurHeight 0 and fTotalHeight 5, y becomes 1. A zero total leaves progress at 0.
		float fDiffFromToCornersLength = FromToConers(vCurPos, corners);
		float fPersent = 0.0f;
		if (fTotalLength != 0.0f)
		{
			// (현재 왼쪽 총 길이)/총 길이
			fPersent = 1.0f - Mathf.Abs(fDiffFromToCornersLength) / Mathf.Abs(fTotalLength);
		}

		float fPosY = fCurHeight + fTotalHeight * fPersent;
		vCurPos.y = fPosY;

		// A Lerp factor of 1 returns vCurPos, so this is a plain assignment.
		_Agent.transform.position = Vector3.Lerp(_Agent.transform.position, vCurPos, 1.0f);

		// 이제 회전하기!
		RotateTo(vTargetPos);
	}

	/// <summary>
	/// Turns about world y by yaw/10*10*deltaTime = yaw*deltaTime degrees; 90 degrees at 0.02 s
	/// turns 1.8 this frame, so turning slows as the gap closes.
	/// </summary>
	public void RotateTo(Vector3 targetPos)
	{
		//y축 Angle
		Vector3 forward = _Agent.transform.forward;

		Vector3 m_dir = targetPos - _Agent.transform.position;
		m_dir.Normalize();

		// SignedAngle 함수 구현됨
		float yaw = TELRATO.Utility.SignedAngle(forward, m_dir);

		// 회전 제한
		float dragvalue = yaw / YawAngularAcceleration * 10.0f * Time.deltaTime;

		Quaternion result = Quaternion.Euler(0.0f, dragvalue, 0.0f) * _Agent.transform.rotation;

		_Agent.transform.rotation = Quaternion.Lerp(_Agent.transform.rotation, result, 1.0f);
	}
	/// <summary>
	/// The target's y is zeroed before planning; the path is computed once here and not refreshed
	/// by the agent.
	/// </summary>
	public void FindPath(Vector3 vTarget)
	{
		// y값은 0으로
		vTarget.y = 0.0f;
		path = new UnityEngine.NavMeshPath();
		// 실시간으로 갱신 되는건 아님
		_Agent.CalculatePath(vTarget, path);
		corners = path.corners;
		_CurrentConerIndex = 0;
	}

	private void DrawPath(UnityEngine.NavMeshPath path)
	{
		foreach (var item in path.corners)
		{
			Instantiate(obj, item, Quaternion.identity);
		}
	}


	/// <summary>
	/// Draws the corners as debug lines, coloured by status: complete uses the color field, invalid
	/// red, partial yellow; fewer than two corners draws nothing.
	/// </summary>
	public void DrawPathColor(UnityEngine.NavMeshPath path)
	{
		if (path.corners.Length < 2)
			return;

		switch(path.status)
		{
			case UnityEngine.NavMeshPathStatus.PathComplete: c = color; break;
			case UnityEngine.NavMeshPathStatus.PathInvalid: c = Color.red; break;
			case UnityEngine.NavMeshPathStatus.PathPartial: c = Color.yellow; break;
		}

		Vector3 pos = path.corners[0];
		for (int i = 1; i < path.corners.Length; i++)
		{
			Debug.DrawLine(pos, path.corners[i], c);
			pos = path.corners[i];
		}
	}

	// 월드 좌표계에서는 무조건 전진 방향이 오른쪽...
	// 그냥 실험결과 이렇다고 참고 할 만함..
	private float ForwardToNextRot()
	{
		// With no waypoints this returns float.Epsilon; otherwise it returns the y-angle from the
		// current facing to the direction from the next waypoint toward the current one, in
		// -180..180.
		float fAngle = float.Epsilon;
		if( WayPoints.Length < 1 )
			return fAngle;

		Vector3 vRay = transform.forward;
		int iNextIndex = _CurrentWayPointIndex + 1;
		if( iNextIndex >= WayPoints.Length )
			iNextIndex = 0;

		Quaternion qFwd = Quaternion.LookRotation(vRay);
		Vector3 vResultRay = (WayPoints[_CurrentWayPointIndex].position - WayPoints[iNextIndex].position).normalized;
		Quaternion qRot = Quaternion.LookRotation(vResultRay);

		fAngle = Mathf.DeltaAngle(qFwd.eulerAngles.y, qRot.eulerAngles.y);

		return fAngle;
	}

	public void OnDrawGizmos()
	{
		if( WayPoints.Length < 1 )
			return;

		int iNextIndex = _CurrentWayPointIndex + 1;
		if( iNextIndex >= WayPoints.Length )
			iNextIndex = 0;
		// Editor line from the current waypoint to the next, wrapping to the first.
		Gizmos.DrawLine(WayPoints[_CurrentWayPointIndex].position, WayPoints[iNextIndex].position);
	}
}
