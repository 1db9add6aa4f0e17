using UnityEngine;

public class TownStar : MonoBehaviour {

	// Use this for initialization
	void Start () {
        TweenColor tc1 = EnjoyGameObject.GetComponent<TweenColor>(this.gameObject, "TownStarLarge");
        tc1.delay = Random.Range(0, 100)/100f;
        float scale = Random.Range(50, 90)/100f;
        transform.localScale = new Vector3(scale, scale,0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
