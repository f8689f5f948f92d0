/*
 * A MonoBehaviour whose OnPreRender callback has an empty body.
 */
using UnityEngine;
public class LoadingUIComponent : MonoBehaviour {
	private void OnPreRender()
	{
	}
}
