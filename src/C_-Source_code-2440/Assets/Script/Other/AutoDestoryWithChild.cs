/*
 * Checks every physics step. Once no FloatingDisappear is found on itself or its active children,
 * it calls the optional callback and destroys its own object.
 */
using UnityEngine;

public class AutoDestoryWithChild : MonoBehaviour
{
	public EnjoyParameters.OnCompleted callback;

	void Start ()
	{

	}
	
	void Update ()
	{

	}

	void FixedUpdate ()
	{
		FloatingDisappear[] items = GetComponentsInChildren<FloatingDisappear> ();
		// 子类都消失了，就要销毁
		if (items == null || items.Length == 0) {
			if (callback != null) {
				callback ();
			}
			NGUITools.Destroy (gameObject);
		}
	}
}
