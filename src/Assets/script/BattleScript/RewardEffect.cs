/*
 * Plays the reveal of a reward. openGui adds the effect prefab as a child and, half a second
 * later, shows the info label and destroys the mask. It then fades the effect out; when the fade
 * finishes, the effect is destroyed and the demo texture is shown with its scale tween played
 * forward.
 */
using UnityEngine;
using System.Collections;

public class RewardEffect : MonoBehaviour {

    public GameObject preRewardEffect;
    private GameObject objEffect;
    private GameObject objDemo;
    private GameObject objLabel;
	// Use this for initialization
	void Start () {
        
	}
	
    public void openGui(){
        objDemo = EnjoyGameObject.getChildGameObject(this.gameObject, "TextureDemo");
        objEffect = NGUITools.AddChild(this.gameObject, preRewardEffect);
        StartCoroutine(WaitAndUpdateInfo(0.5f));
    }

    IEnumerator WaitAndUpdateInfo(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        EnjoyGameObject.getChildGameObject(this.gameObject, "LabelInfo").SetActive(true);
        Destroy(this.transform.Find("TextureMask").gameObject);
        TweenAlpha twAlp = TweenAlpha.Begin(objEffect, 0.1f, 0f);
        EventDelegate.Add(twAlp.onFinished, removeEffect);
    }

    private void removeEffect()
    {
        if (objEffect != null)
        {
            Destroy(objEffect);
        }

        EnjoyGameObject.getChildGameObject(this.gameObject, "TextureDemo").SetActive(true);
        // objDemo is cached by openGui, so removeEffect only works after openGui has run.
        TweenScale tweenScale = objDemo.GetComponent<TweenScale>();
        tweenScale.PlayForward();
    }
    
}
