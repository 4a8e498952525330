/*
 * Shakes this object's local position around where it was in Awake. Shake starts a new shake only
 * if it is stronger than the one still fading. Every shakeFrequency seconds, Update picks a random
 * offset scaled by shakePower and by the fading strength, then eases toward it. When the shake
 * ends, Update eases back home.
 */
using UnityEngine;
using System;

public class ZmbaCam : MonoBehaviour
{
	private Transform thisTransform;
	private Vector3 originalPosition;
	
	public float shakeFrequency = 0.2f;
	public float shakeLerp = 0.9f;
	public Vector3 shakePower = Vector3.one;
	
	private float nextShakeTime;
	private Vector3 shakeTo;

	private float shakeDuration;
	private float shakeDurationElapsed;

	private float shakeStrength;
	private float shakeStrengthElapsed;
	/// <summary>
	/// While Agitame is true, Update restarts a shake of strength 1 and length 1 second on every
	/// frame, so the shake never fades.
	/// </summary>
	public bool Agitame;
	// Use this for initialization
	void Awake () {
		
		thisTransform = this.transform;
		originalPosition = thisTransform.localPosition;
		shakeTo = originalPosition;
		shakeDuration = 0;
	}
	
	public void Shake (float strength, float duration)
	{
		
		// The comparison uses the decayed strength. For example, a request of 0.5 is ignored while
		// a shake still sits at 0.8, but a request of 1.0 replaces it.
		if (strength <= shakeStrengthElapsed)
			return;
		
		shakeStrength = shakeStrengthElapsed = strength;
		shakeDuration = shakeDurationElapsed = duration;
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Agitame) {
			shakeStrength=shakeStrengthElapsed=1f;
			shakeDuration = shakeDurationElapsed = 1f;
		}
		
		if (shakeDurationElapsed > 0){
			
			shakeDurationElapsed -= Time.deltaTime;
			
			if (shakeDurationElapsed <= 0){
				shakeDurationElapsed = 0;
			}else{
				
				nextShakeTime-= Time.deltaTime;
				// Strength fades linearly with the time left. Halfway through a 2 s shake of
				// strength 1, offsets are scaled by 0.5.
				shakeStrengthElapsed = shakeStrength * (shakeDurationElapsed/shakeDuration);
				if (nextShakeTime <= 0){
					
					nextShakeTime = shakeFrequency;
					shakeTo = originalPosition	+	new Vector3(UnityEngine.Random.Range(-1f, 1f) * shakePower.x,
					                                            UnityEngine.Random.Range(-1f, 1f) * shakePower.y,
					                                            UnityEngine.Random.Range(-1f, 1f) * shakePower.z) * shakeStrengthElapsed;
				}
				
				// Each frame covers the fraction deltaTime*shakeLerp of the remaining gap, so the
				// camera approaches each target without snapping to it.
				thisTransform.localPosition = Vector3.Lerp(thisTransform.localPosition,shakeTo,Time.deltaTime * shakeLerp);
				
			}
		} else if (thisTransform.localPosition != originalPosition){
			thisTransform.localPosition = Vector3.Lerp(thisTransform.localPosition,originalPosition,Time.deltaTime);
		}
		
	}
	
}
