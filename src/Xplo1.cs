/*
 * On each enable, shrinks the object from scale one to zero over half a second. The outer loop
 * runs once: isScaling stays true after the shrink, so the second pass leaves through yield break
 * and the object stays at zero until it is enabled again.
 */
using UnityEngine;
using System.Collections;

public class Xplo1 : MonoBehaviour
{
    bool isScaling;
    float duration = 0.5f;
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
                float amount = (Time.time - startTime) / duration;
                transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, amount);
                yield return null;
            }

            transform.localScale = Vector3.zero;
        }
    }
}
