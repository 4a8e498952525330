using UnityEngine;
using System.Collections;

/// <summary>
/// Toggles the renderer every blinkTime seconds while the duration counter stays positive.
/// Afterward it sets the renderer on, so the object never ends hidden.
/// </summary>
public class Blink : MonoBehaviour
{
    public Renderer miRender;

    void OnEnable()
    {
        StartCoroutine(DoBlinks(3.0f, 0.2f));
    }

    IEnumerator DoBlinks(float duration, float blinkTime)
    {
        while (duration > 0f)
        {
            duration -= blinkTime;

            miRender.enabled = !miRender.enabled;
            yield return new WaitForSeconds(blinkTime);
        }
        miRender.enabled = true;
    }
}
