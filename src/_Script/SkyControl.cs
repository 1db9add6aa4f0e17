/*
 * Rotates a town sky backdrop every ten seconds: each swap tells the current sky's TownSky to
 * disappear, then spawns a new prefab child at the local origin with the next sprite from a
 * wrapping name list.
 */
using UnityEngine;
using System;

public class SkyControl : MonoBehaviour
{
	public GameObject	prefabSky;
	string[]	arrySkyName = new string[]{"Sky1", "Sky4", "Sky3", "Sky2"};
	private int	skyIndex;
	private GameObject	skyNow;
	private DateTime	timeSky;

	void Start()
	{
		skyIndex = 0;
		UpdateSky();
	}

	void FixedUpdate()
	{
		// This is checked per physics step, so a swap lands on the first fixed step past the
		// deadline.
		if(timeSky <= DateTime.Now)
		{
			UpdateSky();
		}
	}
		
	private void UpdateSky()
	{
		if(skyNow != null)
		{
			TownSky	obj;
			obj = skyNow.GetComponent<TownSky>();
			obj.DisappearSky(null);
		}
		timeSky = DateTime.Now + new TimeSpan(0, 0, 10);
		skyNow = Instantiate(prefabSky) as GameObject;
		skyNow.transform.parent = transform;
		skyNow.transform.localPosition = Vector3.zero;
		SpriteRenderer	skySprite;
		skySprite = skyNow.GetComponent<SpriteRenderer>();
		skySprite.sprite = Resources.Load<Sprite>("Town/"+arrySkyName[skyIndex]);
		skyIndex++;
		// After "Sky2" (index 3) the index wraps to 0.
		if(skyIndex >= arrySkyName.Length)
		{
			skyIndex = 0;
		}
	}
}
