/*
 * Fires the hero's shots while enabled: the main shot every fireRate seconds, and one second shot
 * every seconRate seconds for each of TipoDispa1 to TipoDispa3 that is 1. Shots are pooled prefabs
 * spawned by name through PoolManager. EquiShield turns the shield on. Touching an "Enemy" collider
 * spawns the explosion and uses up the shield when it is on; otherwise the run ends.
 */
using UnityEngine;

public class ControlHero : MonoBehaviour
{
    public float fireRate = 0.3f;
    public float seconRate = 0.5f;
    public int TipoDispa1, TipoDispa2, TipoDispa3;
    public string Disparo, Disparo2, Explota;
    public GameObject Escudo;
    float sigDispa, sigSecon;

    void Update()
    {
        if (Time.time >= sigDispa)
        {
            sigDispa = Time.time + fireRate;
            PoolManager.Spawn(Disparo, transform.position, transform.rotation);
        }
        if (Time.time >= sigSecon)
        {
            sigSecon = Time.time + seconRate;
            foreach (int tipo in new int[] { TipoDispa1, TipoDispa2, TipoDispa3 })
            {
                if (tipo == 1) { PoolManager.Spawn(Disparo2, transform.position, transform.rotation); }
            }
        }
    }

    public void EquiShield()
    {
        Escudo.SetActive(true);
    }

    void OnTriggerEnter(Collider otro)
    {
        if (otro.gameObject.tag == "Enemy")
        {
            PoolManager.Spawn(Explota, transform.position);
            if (Escudo.activeSelf)
            {
                Escudo.SetActive(false);
            }
            else
            {
                FindObjectOfType<GestorCosas>().Estadeando(GestorCosas.Estados.Morir);
            }
        }
    }
}
