using UnityEngine;

/// <summary>
/// Follows another MovementPath instead of waypoints, re-aiming at that unit's position every 3
/// seconds.
/// </summary>
public class MovementFollow : MovementPath
{
	public MovementPath	_Target;

	private float		_fElapsedTime;

	private Vector3		gotoPostion = Vector3.zero;
	// Use this for initialization
	new public void Start ()
	{
		_Agent = GetComponent<UnityEngine.NavMeshAgent>();

		gotoPostion = _Target.transform.position;
		FindPath(gotoPostion);
		fCurHeight =  transform.position.y;
		
		fTotalHeight = Mathf.Abs(_Target.CurrentPos.y) - Mathf.Abs(fCurHeight);
		fTotalLength = CornersToLength(path.corners);

		color = Color.red;
	}

	// Update is called once per frame
	public override void Update()
	{
		_fElapsedTime += Time.deltaTime;
		// The path is recomputed only every 3 seconds, to the target's position at that refresh.
		if( _fElapsedTime >= 3.0f )		// 1프레임 마다 갱신 하면 과부하
		{
			_fElapsedTime = 0.0f;

			gotoPostion = _Target.transform.position;
			FindPath(gotoPostion);
			fCurHeight = CurrentPos.y;
			fTotalHeight = Mathf.Abs(_Target.CurrentPos.y) - Mathf.Abs(fCurHeight);
			fTotalLength = CornersToLength(path.corners);
		}
		fTotalLength = CornersToLength(path.corners);

		// 실시간 경로표시
		DrawPathColor(path);
		// 이동!
		MoveTo();

		CurrentPos = _Agent.transform.position;
	}

	public override void MoveTo()
	{
		if( null == path || corners.Length == 0 )
			return ;

		// 조각 경로로 찾아가기
		Vector3 vTargetPos = corners[_CurrentConerIndex];
		Vector3 vCurPos = _Agent.transform.position;
		float fDiff = CurrentPositionToCorner(vTargetPos, vCurPos);
		if( fDiff < 0.1f )
		{
			++_CurrentConerIndex;
			// 끝 지점 도착 했으면
			if( _CurrentConerIndex >= corners.Length )
			{
				// Unlike the base class, the index stays on the last corner, so the unit holds
				// there instead of looping.
				_CurrentConerIndex = corners.Length - 1;
			}
		}
		else
		{
			vCurPos += _Agent.transform.forward * 10.0f * Time.deltaTime;
		}


		float fDiffFromToCornersLength = FromToConers(vCurPos, corners);
		float fPersent = 0.0f;
		if( fTotalLength != 0.0f )
		{
			// (현재 왼쪽 총 길이)/총 길이
			fPersent = 1.0f - Mathf.Abs(fDiffFromToCornersLength)/Mathf.Abs(fTotalLength);
		}

		// Height rises linearly with progress. For example, fCurHeight 2, fTotalHeight 3 and 40%
		// walked give y = 3.2.
		float fPosY = fCurHeight + fTotalHeight * fPersent;
		vCurPos.y = fPosY;

		_Agent.transform.position = Vector3.Lerp(_Agent.transform.position, vCurPos, 1.0f);

		// 이제 회전하기!
		RotateTo(vTargetPos);
	}
	
}
