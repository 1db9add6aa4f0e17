/*
 * Runs talk-script background commands on two alternating full-screen sprite layers, each with one
 * child overlay sprite. Inital finds and hides the four renderers and must run before any command.
 * SatrFadeBackground cross-fades between the two layers and records the current one in nowIndex;
 * ChangeSize and AddSubBackground then act on that layer. Each command reads string values from
 * its Hashtable and invokes the stored callback once. It does so at once, or from CompletedFade or
 * CompletedScale when the command asks to wait for its tween.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Enjoy Cookie/ui/talk/Talk Background")]
public class TalkBackground : MonoBehaviour {
    /// <summary>
    /// Command-finished notification, set through SetCallback before commands run.
    /// </summary>
    EnjoyParameters.OnCompleted callback;
    /// <summary>
    /// 0 means no main layer is showing, 1 means background1 is current and 2 means background2 is
    /// current; only SatrFadeBackground changes it.
    /// </summary>
    int nowIndex;
    SpriteRenderer background1;
    SpriteRenderer background2;
    /// <summary>
    /// Overlays are looked up under the main layers' objects, so as children they follow their
    /// parent's scale and position.
    /// </summary>
    SpriteRenderer backgroundAdd1;
    SpriteRenderer backgroundAdd2;
    /// <summary>
    /// Shared by SatrFadeBackground and AddSubBackground so CompletedFade can unhook and destroy
    /// the tween that finished.
    /// </summary>
    TweenColor tweenColor;
    TweenScale tweenScale;

    void Awake() {
        nowIndex = 0;
    }

    public void SetCallback(EnjoyParameters.OnCompleted back) {
        callback = back;
    }

    public void Inital() {
        background1 = EnjoyGameObject.GetComponent<SpriteRenderer>(gameObject, "Background1");
        background2 = EnjoyGameObject.GetComponent<SpriteRenderer>(gameObject, "Background2");
        backgroundAdd1 = EnjoyGameObject.GetComponent<SpriteRenderer>(background1.gameObject, "BackgroundAdd1");
        backgroundAdd2 = EnjoyGameObject.GetComponent<SpriteRenderer>(background2.gameObject, "BackgroundAdd2");

        backgroundAdd1.gameObject.SetActive(false);
        backgroundAdd2.gameObject.SetActive(false);
        background1.gameObject.SetActive(false);
        background2.gameObject.SetActive(false);
    }

    public void ChangeSize(Hashtable commandTable) {
        bool isWait = false;
        // Only a wait value of exactly 1 waits here; the other commands accept any value of 1 or
        // more.
        if (commandTable["wait"] != null && int.Parse(commandTable["wait"] as string) == 1)
        {
            isWait = true;
        }

        float time = 0;
        if (commandTable["time"] != null)
        {
            // Time is given in milliseconds: "500" gives 0.5 seconds, or 0.25 in turbo mode.
            time = int.Parse(commandTable["time"] as string) / 1000.0f;
            if (Global.isTalkTurbo)
            {
                time = time / 2;
            }
        }

        tweenScale = null;
        // 9999 marks an axis that the command did not give.
        float moveX = 9999;
        float moveY = 9999;
        if (commandTable["x"] != null)
        {
            // Offsets are hundredths of a unit added to the current position, so "150" moves the
            // layer 1.5 units right.
            moveX = float.Parse(commandTable["x"] as string) / 100;
        }
        if (commandTable["y"] != null)
        {
            moveY = float.Parse(commandTable["y"] as string) / 100; ;
        }
        // Without "size" no tween starts, any x or y is ignored, and the callback fires at once.
        if (commandTable["size"] != null)
        {
            float sizeV = int.Parse(commandTable["size"] as string) / 100.0f;
            SpriteRenderer sprite = null;
            switch (nowIndex)
            {
                case 0:
                    // With no background showing there is nothing to tween, so waiting is dropped
                    // and the callback fires immediately.
                    isWait = false;
                    sprite = null;
                    break;
                case 1:
                    sprite = background1;
                    tweenScale = TweenScale.Begin(background1.gameObject, time, new Vector3(sizeV, sizeV, 1));
                    break;
                case 2:
                    sprite = background2;
                    break;
            }
            if (sprite != null)
            {
                tweenScale = TweenScale.Begin(sprite.gameObject, time, new Vector3(sizeV, sizeV, 1));
                if (moveX != 9999 || moveY != 9999)
                {
                    if (moveX != 9999 && moveY != 9999)
                    {
                        // Target is relative: at x 2.0 with moveX 1.5 the layer moves to 3.5 over
                        // the same duration as the scale.
                        float moveToX = sprite.transform.localPosition.x + moveX;
                        float moveToY = sprite.transform.localPosition.y + moveY;
                        TweenPosition.Begin(sprite.gameObject, time, new Vector3(moveToX, moveToY, 0));
                    }
                    else if (moveX != 9999)
                    {
                        float moveToX = sprite.transform.localPosition.x + moveX;
                        float moveToY = sprite.transform.localPosition.y;
                        TweenPosition.Begin(sprite.gameObject, time, new Vector3(moveToX, moveToY, 0));
                    }
                    else if (moveY != 9999)
                    {
                        float moveToX = sprite.transform.localPosition.x;
                        float moveToY = sprite.transform.localPosition.y + moveY;
                        TweenPosition.Begin(sprite.gameObject, time, new Vector3(moveToX, moveToY, 0));
                    }
                }
            }
        }
        if (isWait)
        {
            // The scale tween is what the wait follows; any position tween is not tracked.
            if (tweenScale != null)
            {
                EventDelegate.Add(tweenScale.onFinished, CompletedScale);
            }
            else if (callback != null)
            {
                callback.Invoke();
            }
        }
        else
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        }


    }

    /// <summary>
    /// A non-empty "bg" fades a new image into the idle layer while the current layer fades to
    /// transparent. An empty "bg" only fades the current layer out and resets nowIndex to 0.
    /// </summary>
    public void SatrFadeBackground(Hashtable commandTable) {
        // Any overlay from the previous background is hidden before the switch.
        backgroundAdd1.gameObject.SetActive(false);
        backgroundAdd2.gameObject.SetActive(false);
        SpriteRenderer sprite = null;
        SpriteRenderer nextSprite = null;
        Sprite nextPhoto = null;

        bool isWait = false;
        // "bg" must be present; an empty string means clear the background, and "BGMap" is
        // replaced by the name UiTown returns.
        string backgroundName = commandTable["bg"] as string;
        if (backgroundName == "BGMap")
        {
             backgroundName = UiTown.GetMapBg();
        }

        if (backgroundName.Length > 0)
        {
            EnjoyAsset.AddAsset(backgroundName, "BG", true, 1);
        }

        float time = 0;
        if (commandTable["time"] != null)
        {
            time = int.Parse(commandTable["time"] as string) / 1000.0f;
            if (Global.isTalkTurbo) {
                time = time / 2;
            }
        }
        if (commandTable["wait"] != null && int.Parse(commandTable["wait"] as string) >= 1) {
            isWait = true;
        }


        float sizeV = 1;
        if (commandTable["size"] != null)
        {
            sizeV = int.Parse(commandTable["size"] as string) / 100.0f;
        }

        float moveX = 0;
        float moveY = 0;
        if (commandTable["x"] != null)
        {
            // Unlike ChangeSize, x and y here set an absolute local position, and "size" defaults
            // to a scale of 1.
            moveX = int.Parse(commandTable["x"] as string) / 100.0f;
        }
        if (commandTable["y"] != null)
        {
            moveY = int.Parse(commandTable["y"] as string) / 100.0f;
        }

        if (backgroundName.Length == 0)
        {
            switch (nowIndex)
            {
                case 0:
                    nowIndex = 0;
                    sprite = null;
                    nextSprite = null;
                    break;
                case 1:
                    nowIndex = 0;
                    sprite = background1;
                    break;
                case 2:
                    nowIndex = 0;
                    sprite = background2;
                    break;
            }
        }
        else
        {
            nextPhoto =  EnjoyAsset.GetSprite("BG", backgroundName, UIWidget.Pivot.Center, null);
            if (nextPhoto == null)
            {
                nextPhoto = Resources.Load<Sprite>("BG/BG0001");
            }
            // Layers alternate: from 0 the new image goes to background1 with nothing to fade out;
            // from 1 it goes to background2 and background1 fades out; from 2 the reverse.
            switch (nowIndex)
            {
                case 0:
                    nowIndex = 1;
                    sprite = null;
                    nextSprite = background1;
                    break;
                case 1:
                    nowIndex = 2;
                    sprite = background1;
                    nextSprite = background2;
                    break;
                case 2:
                    nowIndex = 1;
                    sprite = background2;
                    nextSprite = background1;
                    break;
            }
        }

        tweenColor = null;
        if (nextSprite != null) {
            nextSprite.gameObject.SetActive(true);
            // The Sprite previously shown on the reused layer is destroyed before the new one is
            // assigned.
            if (nextSprite.sprite!=null)
            {
                GameObject.Destroy(nextSprite.sprite);
            }
            nextSprite.sprite = nextPhoto;
            nextSprite.transform.localScale = new Vector3(sizeV, sizeV, 1);
            nextSprite.transform.localPosition = new Vector3(moveX, moveY, 0);
            if (time > 0)
            {
                Debug.Log("淡出...." + time);
                // The tween runs from fully transparent white to opaque white.
                tweenColor = TweenColor.Begin(nextSprite.gameObject, time, Color.white);
                tweenColor.from = new Color(1, 1, 1, 0);
            }
            else
            {
                nextSprite.color = Color.white;
            }
        }
        if (sprite != null)
        {
            sprite.gameObject.SetActive(true);
            if (time > 0) {
                Debug.Log("淡入...." + time);
                // This overwrites tweenColor when both layers change, so a wait completes on the
                // fade-out. That tween has the same duration as the fade-in.
                tweenColor = TweenColor.Begin(sprite.gameObject, time, new Color(1, 1, 1, 0));
            }
            else
            {
                // Without a duration the old layer turns transparent at once but stays active.
                sprite.color = new Color(1, 1, 1, 0);
            }
        }

        // Waiting only applies when a fade is actually running; otherwise the callback fires now.
        if (tweenColor != null) {
            if (isWait) {
                EventDelegate.Add(tweenColor.onFinished, CompletedFade);
            }
            else {
                if (callback != null) {
                    callback.Invoke();
                }
            }
        }
        else
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        }
    }

    /// <summary>
    /// Called by the fade tween's onFinished. It unhooks itself and destroys the tween component so
    /// a later fade starts fresh, then reports completion.
    /// </summary>
    void CompletedFade()
    {
        if (tweenColor != null)
        {
            EventDelegate.Remove(tweenColor.onFinished, CompletedFade);
            Destroy(tweenColor);
        }
        tweenColor = null;
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    /// <summary>
    /// Called by the scale tween's onFinished; it unhooks itself and reports completion, leaving
    /// the tween component in place.
    /// </summary>
    void CompletedScale()
    {
        if (tweenScale != null)
        {
            EventDelegate.Remove(tweenScale.onFinished, CompletedScale);
        }
        tweenScale = null;

        if (callback != null)
        {
            callback.Invoke();
        }
    }

    /// <summary>
    /// Shows, replaces or removes the overlay on the current main layer. It requires a background
    /// to be showing, and otherwise only logs and calls back.
    /// </summary>
    public void AddSubBackground(Hashtable commandTable) {
        SpriteRenderer sprite = null;
        SpriteRenderer nextSprite = null;

        switch (nowIndex) {
            case 0:
                sprite = null;
                break;
            case 1:
                sprite = background1;
                nextSprite = backgroundAdd1;
                break;
            case 2:
                sprite = background2;
                nextSprite = backgroundAdd2;
                break;
        }

        float time = 0;
        if (commandTable["time"] != null) {
            time = int.Parse(commandTable["time"] as string) / 1000.0f;
            if (Global.isTalkTurbo) {
                time = time / 2;
            }
        }

        bool isWait = false;
        if (commandTable["wait"] != null && int.Parse(commandTable["wait"] as string) >= 1) {
            isWait = true;
        }
        if (sprite != null) {
            string backgroundName = commandTable["bg"] as string;
            // A non-empty name places and fades in a new overlay image; an empty name removes the
            // current overlay by fading it out or hiding it.
            if (backgroundName.Length > 0) {
                Sprite nextPhoto = EnjoyAsset.GetSprite("BG", backgroundName, UIWidget.Pivot.Center, null);
                if (nextPhoto == null) {
                    nextPhoto = Resources.Load<Sprite>("BG/BG0001");
                }
                nextSprite.gameObject.SetActive(true);
                nextSprite.sprite = nextPhoto;
                float moveX = 0;
                float moveY = 0;
                if (nextPhoto != null) {
                    if (commandTable["x"] != null) {
                        // x counts hundredths of a unit from the main image's left edge to the
                        // overlay's left edge. With a main width of 10, overlay width 2 and x
                        // "100", moveX is -5 + 1 + 1 = -3.
                        moveX = -sprite.sprite.bounds.size.x / 2 + float.Parse(commandTable["x"] as string) / 100.0f + nextPhoto.bounds.size.x / 2;
                    }
                    if (commandTable["y"] != null) {
                        // y counts downward from the main image's top edge to the overlay's top
                        // edge. With a main height of 6, overlay height 2 and y "100", moveY is 3
                        // - 1 - 1 = 1.
                        moveY = sprite.sprite.bounds.size.y / 2 - float.Parse(commandTable["y"] as string) / 100.0f - nextPhoto.bounds.size.y / 2;
                    }
                    nextSprite.transform.localPosition = new Vector3(moveX, moveY, 0);
                }
                else {
                    Debug.LogWarning("缺圖..." + commandTable["bg"]);
                }
                if (time > 0) {
                    // The overlay fades in from transparent, and the wait choice works as in
                    // SatrFadeBackground.
                    tweenColor = TweenColor.Begin(nextSprite.gameObject, time, Color.white);
                    tweenColor.from = new Color(1, 1, 1, 0);
                    if (isWait) {
                        EventDelegate.Add(tweenColor.onFinished, CompletedFade);
                    }
                    else {
                        if (callback != null) {
                            callback.Invoke();
                        }
                    }
                }
                else {
                    nextSprite.color = Color.white;
                    if (callback != null) {
                        callback.Invoke();
                    }
                }
            }
            else if (time > 0) {
                // A timed removal leaves the overlay active at zero alpha rather than deactivating
                // it.
                tweenColor = TweenColor.Begin(nextSprite.gameObject, time, new Color(1, 1, 1, 0));
                if (isWait) {
                    EventDelegate.Add(tweenColor.onFinished, CompletedFade);
                }
                else {
                    if (callback != null) {
                        callback.Invoke();
                    }
                }
            }
            else {
                // An untimed removal simply deactivates the overlay.
                nextSprite.gameObject.SetActive(false);
                if (callback != null) {
                    callback.Invoke();
                }
            }
        }
        else {
            // No main background is showing, so the overlay command is skipped but the script
            // still continues.
            Debug.LogWarning("AddBackground原本不存在背景");
            if (callback != null)
            {
                callback.Invoke();
            }

        }
    }
	
}
