/*
 * Turns a lobby look pivot. It spins slowly around the vertical axis by itself, and Accelerate
 * adds drag input that speeds the spin and tilts the pitch. The added speed is clamped per axis
 * and fades back to zero at a rate set by _resist.
 */
using UnityEngine;

namespace TELRATO
{
public class LobbyCamera : MonoBehaviour 
{
	[SerializeField]
	float _defaultRotSpeed = 3.0f;

	[SerializeField]
	Vector2 _speed = Vector2.one;

	[SerializeField]
	float _resist = 2.0f;

	[SerializeField]
	Transform _cameraLookPos;

	Quaternion _final;

	Vector2	_accelerate = Vector2.zero;

	[SerializeField]
	Vector2 _accelerateMin;

	[SerializeField]
	Vector2 _accelerateMax;

	void Start () 
	{
		_final = Quaternion.identity;


		_final = _cameraLookPos.localRotation;
	}
	
	

	public void		Accelerate( Vector2 delta )
	{
		_accelerate += delta;

		if ( _accelerate.x > _accelerateMax.x ) 
			_accelerate.x = _accelerateMax.x;

		if ( _accelerate.y > _accelerateMax.y ) 
			_accelerate.y = _accelerateMax.y;

		if ( _accelerate.x < _accelerateMin.x ) 
			_accelerate.x = _accelerateMin.x;

		if ( _accelerate.y < _accelerateMin.y ) 
			_accelerate.y = _accelerateMin.y;
	}
	
	void Update () 
	{
		var q1 = Quaternion.AngleAxis ( Time.deltaTime  * _defaultRotSpeed, Vector3.up );
		_final *= q1;


		var q2 = Quaternion.AngleAxis( Time.deltaTime * _accelerate.x * _speed.x, Vector3.up );
		var q3 = Quaternion.AngleAxis ( Time.deltaTime * _accelerate.y * _speed.y, Vector3.left );

		_final *= q3;
		_final *= q2;

		Vector3 final = _final.eulerAngles;
		final.z = 0f;

							

		// Keeps pitch between 0 and 45 degrees. Since eulerAngles run from 0 to 360, 300 snaps to
		// 0, 50 snaps to 45, and 30 stays.
		if ( final.x <= 0f || final.x >= 260f )
		{
			final.x = 0f;
		}
		else if ( final.x >= 45f && final.x <= 260f )
		{
			final.x = 45f;
		}



		_final = Quaternion.Euler( final );
		_cameraLookPos.localRotation = _final;

		_accelerate = Vector2.Lerp( _accelerate, Vector2.zero, (Time.deltaTime * _resist ) );
				}
}
}
