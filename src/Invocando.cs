/*
 * Spawns the enemies and pickups. While enabled and the game is in play, every cadencia seconds it
 * spawns one of Locos, picked at random by name, at sitio through PoolManager.
 */
using UnityEngine;
using System.Collections;

public class Invocando : MonoBehaviour
{
    public string[] Locos;
    public Transform sitio;
    public float cadencia = 2f;

    void OnEnable()
    {
        StartCoroutine(Invoca());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Invoca()
    {
        while (true)
        {
            yield return new WaitForSeconds(cadencia);
            if (GestorCosas.EsJugando)
            {
                PoolManager.Spawn(Locos[Random.Range(0, Locos.Length)], sitio.position);
            }
        }
    }
}
