/*
 * Makes a light flicker at random. Each frame may start a short burst to maxIntensity and back,
 * and after more than maxFlickering bursts flickering stops for a random cool-down. Bursts are
 * coroutines, so several can overlap.
 */
using System;
using System.Collections;
using UnityEngine;
public class LightFlickering : MonoBehaviour
{
	public float flickeringSpdMax = 0.5f;

	public float flickeringSpdMin = 0.25f;

	public float maxFlickering = 7f;

	public float coolTimeMin = 10f;

	public float coolTimeMax = 15f;

	public float maxIntensity = 8f;

	public float flickerProb;

	public Light myLight;

	private float randomValue;

	private float originalIntensity;

	private float flickeringCount;

	private bool enableFlicker = true;

	private void Start()
	{
		// Replaces any light set in the inspector with the Light on this object, and stores its
		// intensity as the level bursts return to.
		this.myLight = base.GetComponent<Light>();
		this.originalIntensity = this.myLight.intensity;
	}

	private void Update()
	{
		this.randomValue = UnityEngine.Random.Range(0f, 1f);
		// Random.Range over floats includes 1, so a frame fires with about flickerProb chance; at
		// the default 0 it never fires.
		if (this.randomValue > 1f - this.flickerProb && this.enableFlicker)
		{
			base.StartCoroutine(this.DoFlicker());
			this.flickeringCount += 1f;
		}
		// With maxFlickering 7 the cool-down starts after the eighth burst.
		if (this.flickeringCount > this.maxFlickering)
		{
			this.enableFlicker = false;
			base.StartCoroutine(this.Wait());
			this.flickeringCount = 0f;
		}
	}

	private IEnumerator DoFlicker()
	{
		this.myLight.intensity = this.maxIntensity;
		yield return new WaitForSeconds(UnityEngine.Random.Range(this.flickeringSpdMin, this.flickeringSpdMax));
		this.myLight.intensity = this.originalIntensity;
		// The second wait only holds the coroutine open; the intensity is already restored.
		yield return new WaitForSeconds(UnityEngine.Random.Range(this.flickeringSpdMin, this.flickeringSpdMax));
		yield break;
	}

	private IEnumerator Wait()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(this.coolTimeMin, this.coolTimeMax));
		this.enableFlicker = true;
		yield break;
	}
}
