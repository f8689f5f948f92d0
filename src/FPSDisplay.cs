/*
 * Shows a smoothed frame time and frame rate in the attached Text, blending each new frame time in
 * at one tenth weight.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;
	Text m_Text;

	void Start()
	{
		m_Text = GetComponent<Text>();
	}

	void Update()
	{
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		
		float ms = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
	
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", ms, fps);

		if(m_Text != null)
		{
			m_Text.text = text;
		}
	}
}
