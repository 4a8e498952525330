/*
 * Sets a random spin once, with an angular speed of up to tumble.
 */
using UnityEngine;

public class RandomRotator : MonoBehaviour {
	
	public float tumble;
	public Rigidbody miBody; 
	
	void Start ()
	{
		miBody.angularVelocity = Random.insideUnitSphere * tumble;
	}
}
