/*
 * Scales this RectTransform uniformly, in 0.1 steps when an arrow key is released or by a
 * two-finger pinch. The ScrollRect is disabled during a pinch so the gesture does not also scroll.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleUI : MonoBehaviour 
{
	private RectTransform tf;
	public ScrollRect rect;

	Vector3 vec = new Vector3(1f, 1f, 1f);

	// Use this for initialization
	void Start ()
	{
		tf = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.UpArrow))
		{
			vec += new Vector3(0.1f,0.1f,0.1f);
			tf.localScale = vec;
		}

		else if(Input.GetKeyUp(KeyCode.DownArrow) && vec.x > 0.15f)
		{
			// Shrinking by key works only while scale is above 0.15, so a key step cannot take it
			// below 0.05.
			vec -= new Vector3(0.1f,0.1f,0.1f);
			tf.localScale = vec;
		}

		// 터치 스케일 확대/축소
		if(Input.touchCount == 2)
		{
			rect.enabled = false;

			Touch touch1 = Input.GetTouch(0);
			Touch touch2 = Input.GetTouch(1);

			Vector2 vPos1 = touch1.position - touch1.deltaPosition;
			Vector2 vPos2 = touch2.position - touch2.deltaPosition;

			float fMag = (vPos1 - vPos2).magnitude;
			float fMag2 = (touch1.position - touch2.position).magnitude;

			// fminus is the change in finger distance, positive when the fingers move together.
			// Each pixel closer shrinks the scale by 0.001, so moving 100 pixels closer subtracts
			// 0.1.
			float fminus = fMag - fMag2;

			Vector3 next = vec + new Vector3(-fminus * 0.001f,-fminus * 0.001f, -fminus * 0.001f);
			// A pinch step that would reach zero or below is dropped.
			if(next.x > 0f)
				vec = next;
			tf.localScale = vec;
		}
		else if(!rect.enabled)
			rect.enabled = true;

	}
}
