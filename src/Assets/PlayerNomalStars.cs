/*
 * Moves the TextureSt1 child along 19 fixed local points, one step every 0.06 s, growing toward
 * the middle of the path and shrinking toward its end. Start waits delayTime, and startEffect
 * waits a further delayTime plus 1 s before showStar1 begins stepping. After the last point,
 * startEffect runs again 1 s later, so the loop repeats.
 */
using UnityEngine;

public class PlayerNomalStars : MonoBehaviour 
{
	public float delayTime;
					
	private GameObject st1;
	private int st1Index;
	
	private Vector2[] st1Pos = new Vector2[]{
		new Vector2(7f,82f),
		new Vector2(0f,85f),
		new Vector2(-8f,88f),
		new Vector2(-16f,85f),
		new Vector2(-23f,81f),
		new Vector2(-28f,73f),
		
		new Vector2(-29f,60f),
		new Vector2(-27f,38f),
		new Vector2(-21f,17f),
		new Vector2(-13f,-6f),
		new Vector2(0f,-30f),
		new Vector2(17f,-52f),
		
		new Vector2(34f,-69f),
		new Vector2(50f,-81f),
		new Vector2(57f,-85f),
		new Vector2(69f,-83f),
		new Vector2(79f,-81f),
		new Vector2(84f,-71f),
		new Vector2(84f,-62f)
	};
	
	// Use this for initialization
	void Start () 
	{
		st1 = transform.Find("TextureSt1").gameObject;
		
		InvokeRepeating("startEffect",delayTime,(float)1);
	}
	
	private void startEffect()
	{
		CancelInvoke("startEffect");
		
		InvokeRepeating("showStar1",delayTime + (float)1,0.06f);
	}
	
	private void showStar1()
	{
		st1.transform.localPosition = st1Pos[st1Index];
		
		// Scale rises to 1 mid-path and then folds back. At index 9 it is 9/19*2 ≈ 0.95; at index
		// 18 it is 2−1.89 ≈ 0.105, which falls under 0.12 and is set to 0. Index 0 is also 0.
		float scal = (float)st1Index / (float)st1Pos.Length * 2;
		if(scal > 1)
		{
			scal = 2 - scal;
		}
		if(scal < 0.12f)
		{
			scal = 0;
		}
		st1.transform.localScale = new Vector2(scal,scal);
		
		st1Index ++;
		if(st1Index >= st1Pos.Length)
		{
			CancelInvoke("showStar1");
			
			st1Index = 0;
			
			InvokeRepeating("startEffect",(float)1,(float)1);
		}
	}
}
