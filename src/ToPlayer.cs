/*
 * Makes a pickup fly toward GestorCosas.miBoss, spinning about its up axis by speedRota scaled by
 * the distanceVsSpeed curve at the current distance. Touching a "Player" collider sends it to
 * finaltarget at speedTo. There it spawns the PartisFin effect and deactivates itself. OnEnable
 * resets scale, rotation and layer for pooled reuse.
 */
using UnityEngine;
using System.Collections;

public class ToPlayer : MonoBehaviour
{
    private Transform target;
    public float speed, speedTo,speedRota;
    public BoxCollider miBox;
    public AnimationCurve distanceVsSpeed;
    public string PartisFin;
    public Transform finaltarget;

    void OnEnable()
    {
        transform.localScale = Vector3.one;
		transform.rotation = Quaternion.Euler (0,0,0);
        gameObject.layer = 11;
        // target is assigned only while it is null, so a reused instance keeps the first miBoss it
        // found.
        if (target==null)
        {
            target = GestorCosas.miBoss;
        }
        
        StopAllCoroutines();
        StartCoroutine(MiUpdate());
    }
    void OnBecameInvisible()
    {
        StopAllCoroutines();
    }
    IEnumerator MiUpdate()
    {
        // MoveTowards never overshoots, so the loop ends once the pickup reaches the target.
        while (Vector3.Distance(transform.position, target.position) > 0.01f)
        {
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target.position, step);
            transform.Rotate(Vector3.up, speedRota * Time.deltaTime * distanceVsSpeed.Evaluate(Vector3.Distance(transform.position,target.position)));
            yield return null;
        }
    }
    void OnTriggerEnter(Collider bala)
    {
        if (bala.gameObject.tag == "Player")
        {
            // Stopping the approach first keeps the two movement coroutines from pulling the
            // pickup in different directions.
            StopAllCoroutines();
			SumaGema ();
        }
    }
    void TheEnd()
    {
		PoolManager.Spawn(PartisFin, transform.position,transform.rotation);
		StopAllCoroutines();
        gameObject.SetActive(false);
    }
	void SumaGema(){
			StartCoroutine (ToLeft());
	}

	IEnumerator ToLeft()
	{
		while (Vector3.Distance(transform.position, finaltarget.position) > 0.01f)
		{
			float step = speedTo * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, finaltarget.position, step);
			yield return null;
		}
		TheEnd ();
	}
}
