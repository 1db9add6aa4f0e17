/*
 * Plays a sound when created, then waits for the TweenScale already on this object to finish.
 * After that, it fades the ActionPoint child to transparent over 0.3 seconds following a 0.5
 * second delay. When the fade finishes, it destroys the whole object. The object must carry a
 * TweenScale and an ActionPoint texture child.
 */
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/room/Master Wake Up")]
public class MasterWakeUp : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Present_achieved", 1);

        ////說明文字動畫
        TweenScale ts = this.GetComponent<TweenScale>();
        EventDelegate.Add(ts.onFinished, CompletedScale);
    }
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    private void CompletedScale()
    {
        UITexture ActionPoint = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "ActionPoint");
        TweenAlpha ta = TweenAlpha.Begin(ActionPoint.gameObject, 0.3f, 0f);
        ta.delay = 0.5f;
        EventDelegate.Add(ta.onFinished, CompletedAlpha);
    }

    private void CompletedAlpha()
    {
        NGUITools.Destroy(this.gameObject);
    }
}
