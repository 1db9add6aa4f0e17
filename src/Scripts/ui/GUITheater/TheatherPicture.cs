/*
 * Sets up a UITexture from a command table: a background image at its native size, a bottom pivot
 * when a role is given, and an optional position and z rotation. It can then rock the picture
 * around that base rotation and settle back to it.
 */
using UnityEngine;
using System.Collections;

public class TheatherPicture : MonoBehaviour
{
	private int orgRoate;
	private TweenRotation tweenShake;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void SetPicture( Hashtable commandTable )
	{
		UITexture texture = GetComponent<UITexture>();
		Texture2D loadTexture = EnjoyAsset.GetTexture2D("BG" , commandTable["bg"] as string, null);
		texture.mainTexture = loadTexture;
		texture.width = loadTexture.width;
		texture.height = loadTexture.height;
		texture.depth = 8;
		
		if(commandTable["role"] != null)
		{
			texture.pivot = UIWidget.Pivot.Bottom;
		}
		
		if(commandTable["x"] != null && commandTable["y"] != null)
		{
			transform.localPosition = new Vector3( int.Parse(commandTable["x"] as string),  int.Parse(commandTable["y"] as string), 0);
		}
		
		// orgRoate is the rest angle that the shake and its stop are measured from; it is 0 when
		// the command has no "r".
		orgRoate = 0;
		
		if(commandTable["r"] != null)
		{
			orgRoate = int.Parse(commandTable["r"] as string);
			transform.transform.localRotation = Quaternion.Euler(new Vector3(0 , 0 , orgRoate));
		}
	}
	
	public void StartShake()
	{
		// Ping-pong swings between the current rotation and 10 degrees past the rest angle, 0.2
		// seconds per leg; for example r=5 rocks toward 15.
		tweenShake = TweenRotation.Begin(gameObject , 0.2f , Quaternion.Euler(new Vector3(0 , 0 , orgRoate + 10)));
		tweenShake.style = UITweener.Style.PingPong;
	}
	
	public void StopShake()
	{
		// Does nothing unless a shake is running; otherwise it returns to the rest angle in 0.1
		// seconds.
		if(tweenShake != null)
		{
			tweenShake.enabled = false;
			tweenShake = null;

			TweenRotation tween = TweenRotation.Begin(gameObject , 0.1f , Quaternion.Euler(new Vector3(0 , 0 , orgRoate)));
			tween.style = UITweener.Style.Once;
		}
	}
}
