/*
 * Stops the particle system on this object once killAfterSeconds have passed after Start.
 */
using UnityEngine;
using System.Collections;

public class KillParticlesAfterTime : MonoBehaviour
{
	public float killAfterSeconds = 60;
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(KillAfterSeconds());
	}
	
	IEnumerator KillAfterSeconds()
	{
		yield return new WaitForSeconds(killAfterSeconds);
		GetComponent<ParticleSystem>().Stop();
	}
}
