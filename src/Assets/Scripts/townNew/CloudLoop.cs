/*
 * Manages the town's sky backdrop under this object. On the first ChangeWeather call it creates
 * one sky sprite and two clouds. Every call then swaps the sky sprite loaded from
 * "Town/<weather>/Sky", fades the clouds in or out, and creates or removes stars. Awake publishes
 * the instance through a static field so other scripts can call it. CreateCloud and DisappearCloud
 * work on the cloud list that ChangeWeather creates, and nowWeather carries the current weather
 * between these calls.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 
///    小鎮雲朵迴圈腳本
///    2014/12/09
/// 
/// </summary>
public class CloudLoop : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance, so other scripts can reach
	/// ChangeWeather and CreateCloud without holding a reference.
	/// </summary>
	public static CloudLoop cloudLoop;

	public GameObject prefabCloud;
    public GameObject prefabSky;
    public GameObject prefabStar;

    //天空
    private GameObject objSky;

    //雲朵
    private ArrayList arryClouds;

    //星星
    private ArrayList arryStars;

	/// <summary>
	/// Last weather passed to ChangeWeather. CreateCloud reads it so that a cloud added at night
	/// starts transparent, like the clouds already faded out.
	/// </summary>
	private string nowWeather;

	//時間
	private float dTime = 1f;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		cloudLoop = this;
	}
		
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Must run after the first ChangeWeather call, because arryClouds is only created there.
	/// </summary>
	public void CreateCloud(){
		GameObject obj = UnityEngine.Object.Instantiate(prefabCloud) as GameObject;
		obj.transform.parent = gameObject.transform;
		// New clouds start at the left edge, 7.5 units left of this object's origin and 4 units
		// up.
		obj.transform.localPosition = new Vector3(-7.5f, 4f, 0);
		arryClouds.Add(obj);
		switch(nowWeather){
		case "Night":
			SpriteRenderer spRenderer = obj.GetComponent<SpriteRenderer>();
			// Alpha 0 at night matches the faded clouds. Any other weather keeps the prefab's own
			// color.
			spRenderer.color = new Color(1,1,1,0);
			break;
		}
	}

	/// <summary>
	/// 變換天空
	/// </summary>
	public void ChangeWeather(string weather) {
		
		Debug.Log("CloudLoop.變換天空..........." + weather);
		
		nowWeather = weather;
		
		//天空
		if (objSky == null) {
			// Created only on the first call. Later calls reuse it and only swap its sprite.
			objSky = UnityEngine.Object.Instantiate(prefabSky) as GameObject;
			objSky.transform.parent = gameObject.transform;
			objSky.transform.localPosition = new Vector3(0, -1, 0);
			objSky.name = "TownSky";
		}
		SpriteRenderer spRenderer = objSky.GetComponent<SpriteRenderer>();
		
		//改天空
		if (spRenderer != null) {
			// For "Night" this loads "Town/Night/Sky". If no such sprite exists, the cast yields
			// null and the sky shows no sprite.
			spRenderer.sprite = Resources.Load("Town/" + weather + "/Sky", typeof(Sprite)) as Sprite;
		}
		
		//產生雲朵
		if (arryClouds == null) {
			// Runs on the first call only. It places one cloud at (0, 4), and CreateCloud adds a
			// second at (-7.5, 4).
			arryClouds = new ArrayList();
			GameObject obj = UnityEngine.Object.Instantiate(prefabCloud) as GameObject;
			obj.transform.parent = gameObject.transform;
			obj.transform.localPosition = new Vector3(0, 4, 0);
			arryClouds.Add(obj);
			CreateCloud();
		}
		
		if (arryClouds != null) {
			for (int i=0; i<arryClouds.Count; i++) {
				GameObject objCloud = arryClouds[i] as GameObject;
				if (objCloud != null) {
					spRenderer = objCloud.GetComponent<SpriteRenderer>();
					// Resetting every cloud to opaque first makes the night fade always run from
					// alpha 1 to 0. Weathers other than Sunny and Night leave the clouds opaque
					// with no tween.
					spRenderer.color = new Color(1, 1, 1, 1);
					switch(weather){
					   case "Sunny":
						   TweenColor.Begin(objCloud, dTime, new Color(1, 1, 1, 1));
                        break;
					   case "Night":
						   TweenColor.Begin(objCloud, dTime, new Color(1, 1, 1, 0));
                        break;
					}
				}
			}
		}
		
		// Only Night and Sunny affect the stars. Each Night call adds ten more to the list, and
		// only Sunny removes them.
		switch(weather) {
            case "Night":
                if (arryStars == null) {
                    arryStars = new ArrayList();
                }
                //創建星星
                float iWidth = -325;
                // Builds the upper row of five stars, each in its own horizontal band. For n = 0
                // the x value is Random.Range(-325, -125) / 100, about -3.25 to -1.25. For n = 4
                // it is 1.75 to 3.75. Each band is 200 wide but the bands step by 125, so
                // neighbours overlap. Height runs from 5.00 to 6.29.
                for (int n=0;n<5;n++) {
                    GameObject objStar = UnityEngine.Object.Instantiate(prefabStar) as GameObject;
                    objStar.transform.parent = objSky.transform;
                    objStar.name = "TownStar";
                    arryStars.Add(objStar);

                    int pWidth = (int)iWidth + 125 * n;
                    float px = UnityEngine.Random.Range(pWidth, pWidth + 200) / 100f;
                    float py = UnityEngine.Random.Range(500, 630) / 100f;

                    objStar.transform.localPosition = new Vector3(px, py, 0f);
                }

                //創建星星
                iWidth = -325;
                // Builds the lower row with the same bands, at heights 3.50 to 5.09. Like the
                // upper row, these stars are parented to the sky.
                for (int n = 0; n < 5; n++) {
                    GameObject objStar = UnityEngine.Object.Instantiate(prefabStar) as GameObject;
                    objStar.transform.parent = objSky.transform;
                    objStar.name = "TownStar";
                    arryStars.Add(objStar);

                    int pWidth = (int)iWidth + 125 * n;
                    float px = UnityEngine.Random.Range(pWidth, pWidth + 200) / 100f;
                    float py = UnityEngine.Random.Range(350, 510) / 100f;

                    objStar.transform.localPosition = new Vector3(px, py, 0f);
                }

                break;

            case "Sunny":
                //如果有星星 全部刪除
                if (arryStars != null)
                {
                    for (int n = 0; n < arryStars.Count; n++)
                    {
                        GameObject objStar = arryStars[n] as GameObject;
                        // Each star is destroyed, then the list is dropped so the next Night call
                        // starts a fresh one.
                        UnityEngine.Object.Destroy(objStar);
                    }
                    arryStars.Clear();
                    arryStars = null;
                }
                break;
		}
	}

	/// <summary>
	/// Disappears the cloud.
	/// </summary>
	public void DisappearCloud(GameObject objCloud) {
		// Only removes the cloud from the list, so later ChangeWeather calls stop recoloring it.
		// The GameObject itself is not destroyed here.
		if (arryClouds != null) {
            arryClouds.Remove(objCloud);
		}
	}
}
