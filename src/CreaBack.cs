/*
 * Sits on the background deco that MoveDeco flies toward. backColor is the camera's background;
 * DoUpdate moves the deco ahead along the flight by avance, so the next approach has ground to
 * cover.
 */
using UnityEngine;

public class CreaBack : MonoBehaviour
{
    public Color backColor;
    public float avance = 100f;

    public void DoUpdate()
    {
        transform.position = transform.position + Vector3.forward * avance;
    }
}
