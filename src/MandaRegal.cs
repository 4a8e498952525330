/*
 * Plays the reward clip, calls GestorDead.Entrega, then hides this object until it is enabled
 * again.
 */
using UnityEngine;

public class MandaRegal : MonoBehaviour
{
	public GestorDead miDead;
	public AudioSource mievent;
	public AudioClip tachan;
	
	public void Activaremio(){
		mievent.PlayOneShot (tachan);
		miDead.Entrega ();
		gameObject.SetActive (false);
	}
}
