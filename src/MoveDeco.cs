/*
 * Moves this camera toward cuboDeco at velocidad units per second. Within 22 units it calls
 * miCrea.DoUpdate and starts the approach again. The EnPausa event halts movement and the Jugando
 * event restarts it. On enable, the background color is copied from miCrea.
 */
using UnityEngine;
using System.Collections;

public class MoveDeco : MonoBehaviour
{
    public Transform cuboDeco;
    public float velocidad;
    Camera miCam;
    public CreaBack miCrea;
    // Use this for initialization
    void Awake()
    {
        miCam = GetComponent<Camera>();
    }
    void OnEnable()
    {
        GestorCosas.EnPausa += Pausado;
        GestorCosas.Jugando += Jugando;
        StartCoroutine(MueveAlante());
        miCam.backgroundColor = miCrea.backColor;
    }
    void OnDisable()
    {
        GestorCosas.EnPausa -= Pausado;
        GestorCosas.Jugando -= Jugando;
        StopAllCoroutines();
    }
    void Pausado()
    {
        StopAllCoroutines();
    }
    void Jugando()
    {
        StartCoroutine(MueveAlante());
    }
    IEnumerator MueveAlante()
    {
        while (Vector3.Distance(transform.position, cuboDeco.position) > 22)
        {
            transform.position = Vector3.MoveTowards(transform.position, cuboDeco.position, velocidad * Time.deltaTime);
            yield return null;
        }
        miCrea.DoUpdate();
        // Starting a fresh coroutine repeats the approach-and-update cycle for as long as the
        // object stays enabled and unpaused.
        StartCoroutine(MueveAlante());
    }
}
