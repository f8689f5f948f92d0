/*
 * Moves the alpha of this renderer's emission color back and forth between minVal and maxVal at
 * speed units per second.
 */
using UnityEngine;

public class TestCode_01 : MonoBehaviour 
{
	private Material mat;
	public float minVal = 0.0f;
	public float maxVal = 1.0f;

	public float speed = 1.0f;

	private float cur;
	private bool increase = true;

	private Color color = new Color ();

	void Start ()
	{
		mat = this.GetComponent<Renderer>().material;
		color = mat.GetColor ("_EmissionColor");
		cur = minVal;
	}
	
	void Update ()
	{
		if (increase)
		{
			cur += Time.deltaTime * speed;
		}
		else if (!increase)
		{
			cur -= Time.deltaTime * speed;
		}

		// The direction flips only after cur has passed a bound, so cur can overshoot by one
		// frame's step.
		if(maxVal < cur) { increase = false; }
		if(minVal > cur) { increase = true; }

		color.a = cur;
		mat.SetColor ("_EmissionColor", color);
	}
}
