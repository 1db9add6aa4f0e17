/*
 * Destroys its own GameObject on the first physics step after the attached ParticleSystem stops
 * being alive.
 */
using UnityEngine;

[AddComponentMenu ("Enjoy Cookie/util/Auto Destory ParticleSystem")]

public class AutoDestoryParticleSystem : MonoBehaviour {
	ParticleSystem ps;
	// Use this for initialization
	void Start () {
		ps = GetComponent<ParticleSystem> ();
	}
	
	void FixedUpdate () {
		if (ps != null && !ps.IsAlive ()) {
			Destroy(gameObject);
		}
	}
}
