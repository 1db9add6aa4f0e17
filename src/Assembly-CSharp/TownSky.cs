/*
 * Fades a sky sprite to transparent and destroys it when the fade ends, raising its sorting order
 * by one. When a child name is given, every sprite under it also gets a higher order and a shorter
 * fade. The name's value is only tested against null.
 */
using UnityEngine;

public class TownSky : MonoBehaviour {
    float dTime = 2f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void DisappearSky(string childName = null)
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.sortingOrder++;
        }
        if (childName != null)
        {
            // The returned array includes this object's own SpriteRenderer, so with a child name
            // its order rises by two in total.
            SpriteRenderer[] laysr = gameObject.GetComponentsInChildren<SpriteRenderer>();
            if (laysr != null && laysr.Length > 0)
            {
                for (int i = 0; i < laysr.Length; i++)
                {
                    SpriteRenderer laysg = laysr[i];
                    laysg.sortingOrder = laysg.sortingOrder + 1;
                    // Children fade in 80% of the main time, so they are clear before the object
                    // is destroyed.
                    TweenColor.Begin(laysr[i].gameObject, dTime * 0.8f, new Color(1f, 1f, 1f, 0f));
                }
            }
        }
        TweenColor tc = TweenColor.Begin(gameObject,dTime,new Color(1f,1f,1f,0f));
        EventDelegate.Add(tc.onFinished,CompletedAlpha);
    }
    void CompletedAlpha()
    {
        Destroy(gameObject);
    }
}
