/*
 * Destroys its GameObject on any physics step where it has no child transforms.
 */
using UnityEngine;

[AddComponentMenu ("Enjoy Cookie/util/Detect Children")]

public class DetectChildren : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		if(transform.childCount <= 0){
			Destroy(gameObject);
		}
	}
}
