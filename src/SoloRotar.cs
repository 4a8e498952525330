/*
 * Faces GestorCosas.miBoss when enabled, then spins by x, y and z degrees per second around its
 * own axes.
 */
using UnityEngine;

public class SoloRotar : MonoBehaviour
{
    public float x;
    public float y;
    public float z;
    void OnEnable()
    {
        transform.LookAt(GestorCosas.miBoss);
    }
    void Update()
    {
        transform.Rotate(x * Time.deltaTime, y * Time.deltaTime, z * Time.deltaTime);
    }
}
