/*
 * Places the background texture at half the screen height minus 55, then fades it in from
 * transparent over 0.2 s after a 0.2 s delay.
 */
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/Ui Background")]
public class UiBackground : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        transform.localPosition = new Vector3(0,ScreenScale.screenHeight/2-55,0);
        UITexture myTexture = GetComponent<UITexture>();
        myTexture.alpha = 0;
        TweenAlpha.Begin(gameObject, 0.2f, 1).delay=0.2f;
    }
}
