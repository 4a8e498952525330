/*
 * On enable, puts the object at ini unless BajoRecto is set. After 0.5 s, it eases toward end,
 * waits 3 s and deactivates itself. Pausing stops the coroutine, and resuming restarts it with
 * another 0.5 s delay.
 */
using UnityEngine;
using System.Collections;

public class TransCubo : MonoBehaviour
{
    public Transform ini, end;
    public float speed;
    public bool BajoRecto;
    void OnEnable()
    {
		if (!BajoRecto) {
			transform.position = ini.position;
		}
        StartCoroutine(MoveToIni(end));
        GestorCosas.EnPausa += Pausado;
        GestorCosas.Jugando += Jugando;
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
        StartCoroutine(MoveToIni(end));
    }
    IEnumerator MoveToIni(Transform destino)
    {
        yield return new WaitForSeconds(.5f);
        while (Vector3.Distance(transform.position, destino.position) > .15f)
        {
            // Each frame covers the fraction speed*deltaTime of the remaining gap. For example,
            // speed 2 at 60 fps covers about 3.3%, so the motion slows near the end until the 0.15
            // threshold is reached.
            transform.position = Vector3.LerpUnclamped(transform.position, destino.position, speed * Time.deltaTime);
            yield return null;
        }
        yield return new WaitForSeconds(3);
        gameObject.SetActive(false);
    }
}
