/*
 * A free-flying debug camera. Holding the right mouse button turns it with mouse movement, W/S and
 * A/D move it along its own forward and right axes, and the bracket keys change its speed. Heading
 * and pitch are kept in fields and written back together as Euler angles, so the transform never
 * gains roll.
 */
using UnityEngine;

namespace TELRATO
{
public class DebugFreeCamera : MonoBehaviour
{
	float mHdg;
	float mPitch;
	
	public float sensitivityX = 8F;
	public float sensitivityY = 8F;
	
	public float moveDelta = 45F;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		float mouseX = UnityEngine.Input.GetAxis( "Mouse X" ) * sensitivityX;
		float mouseY = UnityEngine.Input.GetAxis( "Mouse Y" ) * sensitivityY;
		
		if ( UnityEngine.Input.GetKey ( KeyCode.RightBracket ) )
		{
			// Speed changes by 2 for each frame the key is held, so the rate depends on frame
			// rate. Nothing bounds it, and below zero the movement reverses.
			moveDelta += 2.0f;
		}
		else if ( UnityEngine.Input.GetKey( KeyCode.LeftBracket ) )
		{
			moveDelta -= 2.0f;
		}
		
		if(UnityEngine.Input.GetMouseButton(1)) {

			ChangeHeading( mouseX );
			ChangePitch( -mouseY );
		}


		if ( UnityEngine.Input.GetKey( KeyCode.W ) )
		{
			MoveForwards( moveDelta * Time.deltaTime );			
		} else if(UnityEngine.Input.GetKey(KeyCode.S))
		{
			MoveForwards( -moveDelta * Time.deltaTime );
		}
		
		if(UnityEngine.Input.GetKey(KeyCode.A))
		{
			Strafe( -moveDelta * Time.deltaTime );

		} else if(UnityEngine.Input.GetKey(KeyCode.D))
		{
			Strafe( moveDelta * Time.deltaTime );
		}
	}
	
	private void MoveForwards( float aVal ) 
	{
		transform.position += ( aVal * transform.forward );
	}
	
	private void Strafe( float aVal )
	{
		transform.position += ( aVal * transform.right );
	}
	
	private void ChangeHeight( float aVal ) 
	{
		transform.position += ( aVal * transform.up );
	}
	
	private void ChangeHeading( float aVal ) 
	{
		mHdg += aVal;
		WrapAngle(ref mHdg);
		transform.eulerAngles = new Vector3(mPitch, mHdg, 0);
	}
	
	private void ChangePitch( float aVal ) 
	{
		mPitch += aVal;
		WrapAngle(ref mPitch);
		transform.eulerAngles = new Vector3(mPitch, mHdg, 0);
	}
	
	public static void WrapAngle(ref float angle) 
	{
		// One correction per call is enough for small steps: 365 becomes 5, and -370 becomes -10.
		if(angle<-360F)
			angle += 360F;
		if(angle> 360F)
			angle -= 360F;
	}
}
}
