/*
 * Holds the run's points and the gem balance for every script. Awake loads the balance from
 * "Piedras", so the gems that AnimaCosas adds and saves start from the saved value. While
 * GestorCosas.EsJugando, one point is added for each second of play.
 */
using UnityEngine;

public class MasterCore : MonoBehaviour
{
    static public int misPtos;
    static public int misDiam;
    float tiempo;

    void Awake()
    {
        misDiam = PlayerPrefs.GetInt("Piedras");
    }

    void Update()
    {
        if (GestorCosas.EsJugando)
        {
            tiempo += Time.deltaTime;
            if (tiempo >= 1f)
            {
                tiempo -= 1f;
                misPtos++;
            }
        }
    }
}
