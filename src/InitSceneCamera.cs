/*
 * Drives a camera's background colour through a small state machine. SetInitBC sets the initial
 * colour, and CurveStartBC eases it toward the start colour. After three seconds the state moves
 * on, and ExitStartCurve fires the _startCurveEnd callback if one is set.
 */
using UnityEngine;

namespace TELRATO
{
public class InitSceneCamera : MonoBehaviour 
{
	Camera _camera;

	[SerializeField]
	Color _initColor;

	[SerializeField]
	Color _startColor;

	public System.Action	_startCurveEnd = null;

	enum EBCState
	{
		Init,
		StartCurve,
		StartCurveEnd,
	}

	FuncStateMachine< EBCState > 			_fsm = new FuncStateMachine< EBCState >();

	void Awake () 
	{
		_fsm.AddState( EBCState.Init, EnterInit );
		_fsm.AddState( EBCState.StartCurve, null, ExecuteStartCurve, ExitStartCurve );
		_fsm.AddState( EBCState.StartCurveEnd );

		_camera = GetComponent< Camera >();
	}

	void Update()
	{
		_fsm.UpdateProcess();
	}

	public void SetInitBC()
	{
		_fsm.ChangeState( EBCState.Init );
	}


	
	//! BackgroundColor는 초기컬러에서 시작해서 제자리 색상으로 돌아가게 합니다.
	public void	CurveStartBC()
	{
		_fsm.ChangeState( EBCState.StartCurve );
	}


	
	//! 초기화 합니다.
	void			EnterInit()
	{
		_camera.backgroundColor = _initColor;
	}

	float accumTime = 0.0f;


	
	// !Curve 모드에서 시작해서 일정 시간 이후 다음 단계로 넘어 갑니다. 
	void			ExecuteStartCurve()
	{
		// Each frame closes a share of the remaining gap: at 60 fps the factor is 0.05, so about
		// 5% per frame.
		_camera.backgroundColor = Color.Lerp ( _camera.backgroundColor, _startColor, Time.deltaTime * 3.0f );
		accumTime += Time.deltaTime;
		if ( accumTime > 3f )
			_fsm.ChangeState( EBCState.StartCurveEnd );
	}

	
	
	void			ExitStartCurve()
	{
		if ( _startCurveEnd != null )
			_startCurveEnd();
	}
}
}
