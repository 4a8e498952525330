/*
 * Applies power-ups when this hero touches tagged colliders. GUN1 lowers ControlHero.fireRate.
 * GUN2 to GUN4 lower seconRate and set one of TipoDispa1 to TipoDispa3 to 1. Drone tags raise
 * GestorCosas.powerup and spawn a drone. Shield calls EquiShield. Each pickup spawns PartisChulis
 * and deactivates the pickup. The AudioSource and ControlHero must sit on this object.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ArmaUp : MonoBehaviour
{
    ControlHero miCtrl;
    AudioSource MiAudio;
    public AudioClip getpower;
    public string PartisChulis;
    public GameObject DroneAma, DroneNara, Shield;
    void Start()
    {
        MiAudio = GetComponent<AudioSource>();
        miCtrl = GetComponent<ControlHero>();

    }
    void OnTriggerEnter(Collider power)
    {
        if (power.gameObject.tag == "GUN1")
        {
            // Steps of 0.01 stop once the rate is at or below 0.09, so it settles within one step
            // of that floor.
            if (miCtrl.fireRate > .09f)
            {
                miCtrl.fireRate -= .01f;
            }
            PoolManager.Spawn(PartisChulis, transform.position,transform.rotation);
            power.gameObject.SetActive(false);

        }
        if (power.gameObject.tag == "GUN2")
        {
            MiAudio.PlayOneShot(getpower,0.7f);
			// GUN2, GUN3 and GUN4 share seconRate and its floor of 0.2, so any mix of them lowers
			// it by 0.01 per pickup.
			if (miCtrl.seconRate > .2f)
			{
				miCtrl.seconRate -= .01f;
			}
            miCtrl.TipoDispa1 = 1;
            PoolManager.Spawn(PartisChulis, transform.position, transform.rotation);
            power.gameObject.SetActive(false);

        }
        if (power.gameObject.tag == "GUN3")
        {
            MiAudio.PlayOneShot(getpower, 0.7f);
            if (miCtrl.seconRate > .2f)
            {
                miCtrl.seconRate -= .01f;
            }
            miCtrl.TipoDispa2 = 1;
            PoolManager.Spawn(PartisChulis, transform.position, transform.rotation);
            power.gameObject.SetActive(false);

        }
        if (power.gameObject.tag == "GUN4")
        {
            if (miCtrl.seconRate > .2f)
            {
                miCtrl.seconRate -= .01f;
            }
            MiAudio.PlayOneShot(getpower, 0.7f);
            miCtrl.TipoDispa3 = 1;
            PoolManager.Spawn(PartisChulis, transform.position, transform.rotation);
            power.gameObject.SetActive(false);

        }
        // Each drone pickup spawns another drone at the hero's position, and each one raises the
        // shared powerup count.
        if (power.gameObject.tag == "DroneAma")
        {
            GestorCosas.powerup++;
            PoolManager.Spawn(DroneAma, transform.position, transform.rotation);
            PoolManager.Spawn(PartisChulis, transform.position, transform.rotation);
            power.gameObject.SetActive(false);
        }
        if (power.gameObject.tag == "DroneNara")
        {
            GestorCosas.powerup++;
            PoolManager.Spawn(DroneNara, transform.position, transform.rotation);
            PoolManager.Spawn(PartisChulis, transform.position, transform.rotation);
            power.gameObject.SetActive(false);
        }
        if (power.gameObject.tag == "Shield")
        {
            miCtrl.EquiShield();
            PoolManager.Spawn(PartisChulis, transform.position, transform.rotation);
            power.gameObject.SetActive(false);
        }
    }
}
