/*
 * Waits for the TweenPosition on this object to finish, then runs the callback passed to
 * SetCallback and destroys the object.
 */
using UnityEngine;



[AddComponentMenu("Enjoy Cookie/ui/room/Help Effect")]
public class HelpEffect : MonoBehaviour
{
	private EnjoyParameters.OnCompleted callback = null;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void SetCallback(EnjoyParameters.OnCompleted back)
	{
		callback = back;
		TweenPosition tp = GetComponent<TweenPosition>();
		EventDelegate.Add(tp.onFinished, Complete2Top);
	}
	
	void Complete2Top()
	{
		if(callback != null){
			callback();
		}
		
		Destroy(gameObject);
	}
}
