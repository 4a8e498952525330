using UnityEngine;
using System.Collections;

/// <summary>
/// On each enable, resets the scale to one, then loops. It grows to Zoom over duration seconds,
/// holds for waittime, and shrinks back over duration. The cycle repeats while the object stays
/// active.
/// </summary>
public class Scalador : MonoBehaviour
{
    public float duration = 0.5f;
    public float waittime;
    bool isScaling;
    public Vector3 Zoom;
    void OnEnable()
    {
        isScaling = false;
        transform.localScale = Vector3.one;
        StartCoroutine(DoScaleThing());
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
    public IEnumerator DoScaleThing()
    {
        while (true)
        {
            if (isScaling)
            {
                yield break;
            }

            isScaling = true;

            float startTime = Time.time;
            while (Time.time - startTime < duration)
            {
                // amount rises from 0 toward 1. With duration 0.5, at 0.25 s the scale is halfway
                // between one and Zoom.
                float amount = (Time.time - startTime) / duration;
                transform.localScale = Vector3.Lerp(Vector3.one, Zoom, amount);
                yield return null;
            }

            // The last frame's amount is below 1, so the scale is snapped to exactly Zoom.
            transform.localScale = Zoom;

            yield return new WaitForSeconds(waittime);


            startTime = Time.time;
            while (Time.time - startTime < duration)
            {
                float amount = (Time.time - startTime) / duration;
                transform.localScale = Vector3.Lerp(Zoom, Vector3.one, amount);
                yield return null;
            }

            // Snapping back to one, and clearing isScaling, leaves the loop ready for its next
            // pass.
            transform.localScale = Vector3.one;

            isScaling = false;
        }
    }
}
