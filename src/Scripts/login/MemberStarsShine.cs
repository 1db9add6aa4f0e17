/*
 * Spawns decorative star prefabs as children of this object, with at most five present at once.
 */
using System;

using UnityEngine;

public class MemberStarsShine : MonoBehaviour {
	public GameObject prefabStar;
	DateTime nextTime;
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void FixedUpdate()
	{
		if(transform.childCount < 5) {
			// A star spawns at once when there are none, otherwise after a random delay of
			// 500–1499 ms. rnd%3 picks the band: rnd 1000 gives 1, the upper band (y -30..119),
			// while remainder 2 gives the low band (y -360..-291). Scale is 0.80–1.49.
			if(transform.childCount == 0 || nextTime <= DateTime.Now) {
				int rnd = UnityEngine.Random.Range(500, 1500);
				nextTime = DateTime.Now + new TimeSpan(0,0,0,0,rnd);
				int x = UnityEngine.Random.Range(-300, 300);
				int y = 0;
				switch(rnd%3) {
					case 0: case 1: y = UnityEngine.Random.Range(-30, 120); break;
					default: y = UnityEngine.Random.Range(-360, -290); break;
				}
				float scale = UnityEngine.Random.Range(80, 150);
				scale /= 100.0f;
				GameObject item = NGUITools.AddChild(gameObject, prefabStar);
				item.transform.localPosition = new Vector3(x, y, 0);
				item.transform.localScale = new Vector3(scale, scale, 1);
			}
		}
	}
}
