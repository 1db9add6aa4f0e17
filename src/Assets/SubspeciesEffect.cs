/*
 * Destroys its own object 0.6 seconds after Start, so the effect shows only briefly.
 */
using UnityEngine;
using System.Collections;

public class SubspeciesEffect : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(WaitAndRemoveEffect(0.6f));
	}
	
	IEnumerator WaitAndRemoveEffect(float waitTime) 
	{	
		yield return new WaitForSeconds(waitTime);
		
		NGUITools.Destroy(gameObject);
	}
}
