/*
 * Floats a reward icon up from its spawn point and then destroys it. The item path is OpenGui; the
 * cookie path is OpenGuiCookie. Both set the texture and push the delay into the tweens already on
 * the prefab. They time a sound to that delay, then call the optional callback and destroy the
 * object in CompletedShow. OpenGui ends on the position tween and OpenGuiCookie on the color
 * tween.
 */
using UnityEngine;
using System;

[AddComponentMenu("Enjoy Cookie/ui/room/Reward Jump")]
public class RewardJump : MonoBehaviour
{
    EnjoyParameters.OnCompleted callback = null;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    public void OpenGui(string itemType, string itemId, float delay, int fixY = 100, EnjoyParameters.OnCompleted back = null, int cnt = 1)
    {
        // Item rewards show no stars, so the star child is removed.
        MissionStar ms = EnjoyGameObject.GetComponent<MissionStar>(this.gameObject, "MissionStar");
        if (ms != null)
        {
            NGUITools.Destroy(ms.gameObject);
        }

        callback = back;
        UITexture Picture = this.gameObject.GetComponent<UITexture>();
        UILabel LabelCnt = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelCnt");
        // A count label appears only for two or more; otherwise it is destroyed.
        if (cnt > 1)
        {
            LabelCnt.text = "x" + cnt.ToString();
        }
        else
        {
            NGUITools.Destroy(LabelCnt.gameObject);
        }

        switch (itemType)
        {
            case "MOOD":
                Picture.mainTexture = Resources.Load("Ui/Town/UI_Mood") as Texture2D;
                break;
            // Both type names share the value-icon lookup. An unlisted itemId leaves the prefab
            // texture unchanged.
            case "數值":
            case "VAR":
                switch (itemId)
                {
                    case "AP":
                        Picture.mainTexture = Resources.Load("Ui/Icon/UI_AP") as Texture2D;
                        break;
                    case "Coin":
                        Picture.mainTexture = Resources.Load("Ui/Icon/UI_Coin") as Texture2D;
                        break;
                    case "Gem":
                        Picture.mainTexture = Resources.Load("Ui/Icon/UI_Gem") as Texture2D;
                        break;
                }
                break;
            case "MAT":
                Picture.mainTexture = EnjoyAsset.GetTexture("Material", itemId);
                break;
            case "MASTERGIFT":
                BaseGiftItem giftItem = BaseGiftItem.getInfoById(itemId);
                if (giftItem != null)
                {
                    Picture.mainTexture = EnjoyAsset.GetDemoPictureByPath(giftItem.picture);
                }
                else
                {
                    Picture.mainTexture = null;
                    Debug.LogWarning("RewardJump.OpenGui.師傅的禮物." + itemType + itemId);
                }
                break;
            case "ART":
                BaseArticle artItem = BaseArticle.GetBaseArticleById(itemId);
                if (artItem != null)
                {
                    Picture.mainTexture = EnjoyAsset.GetDemoPictureByPath(artItem.picture);
                }
                else
                {
                    Picture.mainTexture = null;
                    Debug.LogWarning("RewardJump.OpenGui.缺乏物品資料." + itemType + itemId);
                }
                break;
            // An unknown type shows no texture and only logs a warning; the animation still runs.
            default:
                Picture.mainTexture = null;
                Debug.LogWarning("RewardJump.OpenGui.缺乏物品資料." + itemType + itemId);
                break;
        }
        TweenPosition tp = this.gameObject.GetComponent<TweenPosition>();
        tp.from = this.transform.localPosition;
        // Random.Range(-15, 15) gives an integer x drift of -15 to 14, plus a rise of fixY.
        tp.to = this.transform.localPosition + new Vector3(UnityEngine.Random.Range(-15, 15), (float)fixY, 0);
        // Here the delay replaces the prefab value, whereas OpenGuiCookie adds to it.
        tp.delay = delay;

        TweenColor tc = this.gameObject.GetComponent<TweenColor>();
        tc.delay = delay;

        // Invoke uses the same delay, so the sound starts with the movement.
        Invoke("playItemSound", delay);
        EventDelegate.Add(tp.onFinished, CompletedShow);
    }

    private void playItemSound()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Collect_Cake_button", 1);
    }

    public void OpenGuiCookie(string cookieId, int starNum, float delay, EnjoyParameters.OnCompleted back)
    {
        callback = back;

        UITexture Picture = this.gameObject.GetComponent<UITexture>();
        Picture.mainTexture = EnjoyAsset.GetTexture("Cookie", cookieId);
        // Setting a component's name renames its GameObject. playCookieSound later checks this
        // name for a hyphen.
        Picture.name = "jumpObj" + cookieId;
        Picture.width = 65;
        Picture.height = 65;

        MissionStar ms = EnjoyGameObject.GetComponent<MissionStar>(this.gameObject, "MissionStar");
        if (ms != null)
        {
            // Subspecies cookies hide the star row instead of showing starNum stars.
            if (BaseRecipe.isSubspecies(cookieId))
            {
                ms.gameObject.SetActive(false);
            }
            else
            {
                ms.OpenGui(starNum);
            }
        }

        TweenPosition tp = this.gameObject.GetComponent<TweenPosition>();
        tp.from = this.transform.localPosition;
        // Cookies rise a fixed 120 pixels with no horizontal drift.
        tp.to = this.transform.localPosition + new Vector3(0f, 120, 0);
        tp.delay += delay;

        TweenColor tc = this.gameObject.GetComponent<TweenColor>();
        tc.delay += delay;

        TweenScale ts = this.gameObject.GetComponent<TweenScale>();
        ts.delay += delay;

        // A positive delay uses a one-shot TweenPosition on the DelayControl child as a timer for
        // the sound. Otherwise the sound plays at once.
        if (delay > 0)
        {            
            UITexture DelayControl = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "DelayControl");
            TweenPosition tsEvent = TweenPosition.Begin(DelayControl.gameObject, delay, new Vector3(0f, 100, 0));
            EventDelegate.Add(tsEvent.onFinished, playCookieSound, true);
        }
        else
        {
            playCookieSound();
        }

        EventDelegate.Add(tc.onFinished, CompletedShow);
    }

    private void playCookieSound()
    {
        UITexture Picture = this.gameObject.GetComponent<UITexture>();
        // Forced to white when the sound fires, overriding the color tween at that moment.
        Picture.color = Color.white;
        StartParticleStars();

        // The "jumpObj" prefix makes any hyphen fall past index 0, so every cookie id containing a
        // hyphen gets the star sound.
        if (Picture.name.IndexOf("-") > 0)
        {
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Upgraded_star_06", 1);
        }
        else
        {
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Collect_Cake_button", 1);
        }   
    }

    private void StartParticleStars()
    {
        ParticleSystem FX_Particle_RecipeUp = EnjoyGameObject.GetComponent<ParticleSystem>(this.gameObject, "FX_Particle_RecipeUp");
        FX_Particle_RecipeUp.Play();
    }

    private void CompletedShow()
    {
        if (callback != null)
        {
            callback();
        }
        NGUITools.Destroy(this.gameObject);
    }
}
