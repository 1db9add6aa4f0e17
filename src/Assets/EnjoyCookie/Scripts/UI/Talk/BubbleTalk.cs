/*
 * Shows a nine-piece speech bubble whose size follows its text, then closes itself. Either OpenGui
 * overload fills placeholders in the talk string, sizes the label, lays the eight frame sprites
 * around it and starts a 0.5-second scale-up. When that finishes, CompletedScale fades the
 * continue arrow, and the end of that fade calls CloseGui, which hides the object and runs the
 * stored callback. The role-based overload also records the speaking object in roleTalk, and
 * Update keeps the bubble above it each frame until CloseGui clears it.
 */
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/talk/Bubble Talk")]
public class BubbleTalk : MonoBehaviour
{
    /// <summary>
    /// Scale tween from the latest OpenGui; its onFinished starts the fade in CompletedScale.
    /// </summary>
    TweenScale tweenScale;
    /// <summary>
    /// Run once by CloseGui after the bubble hides; each OpenGui replaces it, and it may be null.
    /// </summary>
    EnjoyParameters.OnCompleted callback;
    UITexture TextureContinue;
    /// <summary>
    /// Object the bubble follows. It is null when the bubble was opened at fixed coordinates or
    /// after CloseGui, which is what HasBubbleTalk reports.
    /// </summary>
    GameObject roleTalk;

    void Start () {
    
    }

    /// <summary>
    /// The role's local position is scaled by 100 into bubble coordinates. For example, a role at
    /// (1.2, -3) gives (120, 280) in Town, from (-3 + 5) * 100 + 80, and (120, -250) elsewhere,
    /// from -300 + 50.
    /// </summary>
    void Update() {
        if (roleTalk != null)
        {
            switch (Application.loadedLevelName)
            {
                case "Town":
                    transform.localPosition = new Vector3(roleTalk.transform.localPosition.x * 100, (roleTalk.transform.localPosition.y + 5) * 100 + 80, 0);
                    break;
                default:
                    transform.localPosition = new Vector3(roleTalk.transform.localPosition.x * 100, roleTalk.transform.localPosition.y * 100 + 50, 0);
                    break;
            }

        }
    }

    /// <summary>
    /// Opens at the given frame position without following any role. townHello and normalHello fill
    /// #WordToMaster# and #Hello#, falling back to BaseTalk texts when they are null or empty.
    /// </summary>
    public void OpenGui(
        float frameX
        , float frameY
        , string talk
        , string townHello
        , string normalHello
        , EnjoyParameters.OnCompleted back)
    {
        // Cleared so Update does not move the bubble away from frameX, frameY.
        roleTalk = null;
        gameObject.SetActive(true);
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = 14;
        }
        callback = back;
        UISprite SpriteLeftUp = EnjoyGameObject.GetComponent<UISprite>(gameObject, "LeftUp");
        UISprite SpriteRightUp = EnjoyGameObject.GetComponent<UISprite>(gameObject, "RightUp");
        UISprite SpriteMiddleUp = EnjoyGameObject.GetComponent<UISprite>(gameObject, "MiddleUp");
        UISprite SpriteLeftDown = EnjoyGameObject.GetComponent<UISprite>(gameObject, "LeftDown");
        UISprite SpriteRightDown = EnjoyGameObject.GetComponent<UISprite>(gameObject, "RightDown");
        UISprite SpriteMiddleDown = EnjoyGameObject.GetComponent<UISprite>(gameObject, "MiddleDown");
        UISprite SpriteMiddleLeft = EnjoyGameObject.GetComponent<UISprite>(gameObject, "MiddleLeft");
        UISprite SpriteMiddleRight = EnjoyGameObject.GetComponent<UISprite>(gameObject, "MiddleRight");
        UISprite SpriteMiddle = EnjoyGameObject.GetComponent<UISprite>(gameObject, "Middle");

        UILabel LabelTalk = EnjoyGameObject.GetComponent<UILabel>(SpriteMiddle.gameObject, "LabelTalk");
        LabelTalk.isIgnoreSpace = true;
        TextureContinue = EnjoyGameObject.GetComponent<UITexture>(gameObject, "TextureContinue");
        // Starting with free resizing lets localSize report the text's natural single-line width
        // before the 250 cap below is checked.
        LabelTalk.overflowMethod = UILabel.Overflow.ResizeFreely;
        // Without a member, the name tokens get fixed fallback strings instead of being left in
        // the text.
        if (Member.myMember != null)
        {
            talk = talk.Replace("#name#", Member.myMember.firstname);
            talk = talk.Replace("#family#", Member.myMember.lastname);
        }
        else
        {
            talk = talk.Replace("#name#", "名");
            talk = talk.Replace("#family#", "姓");
        }
        // #playername# is only replaced when the top-3 UI exists and GetNowTop returns an entry;
        // otherwise the token stays in the text.
        if (talk.IndexOf("#playername#") >= 0 && UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy != null)
        {
            TownTop3 top3 = UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy.GetNowTop();
            if (top3 != null)
            {
                talk = talk.Replace("#playername#", top3.firstname);
            }
        }
        if (talk.IndexOf("#WordToMaster#") >= 0)
        {
            if (townHello != null && townHello.Length > 0)
            {
                talk = talk.Replace("#WordToMaster#", townHello);
            }
            else
            {
                string talkContent = BaseTalk.TalkContentById("TownPlayerTalk");
                talk = talk.Replace("#WordToMaster#", talkContent);
            }
        }
        if (talk.IndexOf("#Hello#") >= 0)
        {
            if (normalHello != null && normalHello.Length > 0)
            {
                talk = talk.Replace("#Hello#", normalHello);
            }
            else
            {
                string talkContent = BaseTalk.TalkContentById("HelloPlayer_01");
                talk = talk.Replace("#Hello#", talkContent);
            }
        }
        // Two specific code points act as open and close markers and become NGUI color markup, so
        // the enclosed words render in ED6C70 inside the gray 777777 body set next.
        talk = talk.Replace(char.ConvertFromUtf32(12302), "[ED6C70]");
        talk = talk.Replace(char.ConvertFromUtf32(12303), "[-]");
        LabelTalk.text = "[777777]" + talk + "[-]";
        // Text wider than 250 switches to wrapping: for example, a 400-pixel line becomes width
        // 250, and the height grows instead.
        if (LabelTalk.localSize.x > 250)
        {
            LabelTalk.overflowMethod = UILabel.Overflow.ResizeHeight;
            LabelTalk.width = 250;
        }
        // The middle sprite takes the label's final size, and every other piece is positioned from
        // it and from MiddleDown's existing y.
        SpriteMiddle.width = (int)LabelTalk.localSize.x;
        SpriteMiddle.height = (int)LabelTalk.localSize.y;
        LabelTalk.transform.localPosition = new Vector3(-LabelTalk.width / 2, 0, 0);
        SpriteMiddleDown.width = SpriteMiddle.width;

        // Worked example for a 200 x 40 label: downXMove = 200 / 2 + 3 = 103, so the bottom
        // corners sit at x = -103 and x = 103.
        float downXMove = SpriteMiddleDown.width / 2 + 3;

        SpriteLeftDown.transform.localPosition = new Vector3(-downXMove, SpriteLeftDown.transform.localPosition.y, 0);
        SpriteRightDown.transform.localPosition = new Vector3(downXMove, SpriteRightDown.transform.localPosition.y, 0);

        // Continuing the example, the middle centre goes 40 / 2 + 3 = 23 above MiddleDown, and the
        // side edges get width 40, matching the middle's height.
        float middleHeight = SpriteMiddleDown.transform.localPosition.y + SpriteMiddle.height / 2 + 3;
        SpriteMiddle.transform.localPosition = new Vector3(0, middleHeight, 0);

        SpriteMiddleLeft.width = SpriteMiddle.height;
        SpriteMiddleRight.width = SpriteMiddle.height;

        SpriteMiddleLeft.transform.localPosition = new Vector3(SpriteLeftDown.transform.localPosition.x + 1, SpriteMiddle.transform.localPosition.y, 0);
        SpriteMiddleRight.transform.localPosition = new Vector3(SpriteRightDown.transform.localPosition.x - 1, SpriteMiddle.transform.localPosition.y, 0);

        // Another 23 in the example puts the top edge 46 above MiddleDown; the top corners take
        // its y and the bottom corners' x.
        middleHeight += SpriteMiddle.height / 2 + 3;
        SpriteMiddleUp.transform.localPosition = new Vector3(0, middleHeight, 0);
        SpriteMiddleUp.width = SpriteMiddle.width;

        SpriteLeftUp.transform.localPosition = new Vector3(SpriteLeftDown.transform.localPosition.x, SpriteMiddleUp.transform.localPosition.y, 0);
        SpriteRightUp.transform.localPosition = new Vector3(SpriteRightDown.transform.localPosition.x, SpriteMiddleUp.transform.localPosition.y, 0);

        // The continue arrow sits 10 left of and 10 below the bottom-right corner. Its bob tween,
        // if present, is re-based here so it moves from that point up 10.
        TextureContinue.transform.localPosition = new Vector3(SpriteRightDown.transform.localPosition.x - 10, SpriteRightDown.transform.localPosition.y - 10, 0);
        TweenPosition tween = TextureContinue.GetComponent<TweenPosition>();
        if (tween != null)
        {
            tween.from = TextureContinue.transform.localPosition;
            tween.to = TextureContinue.transform.localPosition + new Vector3(0, 10, 0);
        }
        // Restores full opacity after the previous CompletedScale fade left it at 0.
        TextureContinue.alpha = 1.0f;

        transform.localPosition = new Vector3(frameX, frameY, 0);

        // Starting from 0.01 scale makes the bubble grow in; the finish callback chains into
        // CompletedScale.
        gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        tweenScale = TweenScale.Begin(gameObject, 0.5f, new Vector3(1, 1, 1));
        tweenScale.from = new Vector3(0.01f, 0.01f, 1);
        tweenScale.method = UITweener.Method.EaseOut;
        EventDelegate.Add(tweenScale.onFinished, CompletedScale);

        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_GongTaiShi_Chat", 1, null, true, 0);
    }

    /// <summary>
    /// Opens above the object named roleName and keeps following it. Placeholder values come from
    /// UiTown, and each placeholder is left untouched when UiTown.uiTown is null.
    /// </summary>
    public void OpenGui(string roleName, string talk, EnjoyParameters.OnCompleted back)
    {
        gameObject.SetActive(true);
        // Depth is only raised to 15 in the Town scene; elsewhere the panel keeps its current
        // depth.
        switch (Application.loadedLevelName)
        {
            case "Town":
                {
                    UIPanel panel = GetComponent<UIPanel>();
                    if (panel != null)
                    {
                        panel.depth = 15;
                    }
                }
                break;
        }

        callback = back;
        UISprite SpriteLeftUp = EnjoyGameObject.GetComponent<UISprite>(gameObject, "LeftUp");
        UISprite SpriteRightUp = EnjoyGameObject.GetComponent<UISprite>(gameObject, "RightUp");
        UISprite SpriteMiddleUp = EnjoyGameObject.GetComponent<UISprite>(gameObject, "MiddleUp");
        UISprite SpriteLeftDown = EnjoyGameObject.GetComponent<UISprite>(gameObject, "LeftDown");
        UISprite SpriteRightDown = EnjoyGameObject.GetComponent<UISprite>(gameObject, "RightDown");
        UISprite SpriteMiddleDown = EnjoyGameObject.GetComponent<UISprite>(gameObject, "MiddleDown");
        UISprite SpriteMiddleLeft = EnjoyGameObject.GetComponent<UISprite>(gameObject, "MiddleLeft");
        UISprite SpriteMiddleRight = EnjoyGameObject.GetComponent<UISprite>(gameObject, "MiddleRight");
        UISprite SpriteMiddle = EnjoyGameObject.GetComponent<UISprite>(gameObject, "Middle");

        UILabel LabelTalk = EnjoyGameObject.GetComponent<UILabel>(SpriteMiddle.gameObject, "LabelTalk");
        LabelTalk.isIgnoreSpace = true;
        TextureContinue = EnjoyGameObject.GetComponent<UITexture>(gameObject, "TextureContinue");
        LabelTalk.overflowMethod = UILabel.Overflow.ResizeFreely;
        if (Member.myMember != null)
        {
            talk = talk.Replace("#name#", Member.myMember.firstname);
            talk = talk.Replace("#family#", Member.myMember.lastname);
        }
        else
        {
            talk = talk.Replace("#name#", "名");
            talk = talk.Replace("#family#", "姓");
        }
        if (talk.IndexOf("#playername#") >= 0 && UiTown.uiTown != null)
        {
            talk = talk.Replace("#playername#", UiTown.uiTown.GetPlayerName());
        }
        if (talk.IndexOf("#WordToMaster#") >= 0 && UiTown.uiTown != null)
        {
            // An empty or missing town hello falls back to the BaseTalk entry, as in the other
            // overload.
            string new_hello = UiTown.uiTown.GetPlayerTownHello();
            if (new_hello == null || new_hello.Length <= 0)
            {
                new_hello = BaseTalk.TalkContentById("TownPlayerTalk");
            }
            talk = talk.Replace("#WordToMaster#", new_hello);
        }
        if (talk.IndexOf("#Hello#") >= 0 && UiTown.uiTown != null)
        {
            string new_hello = UiTown.uiTown.GetPlayerHello();
            if (new_hello == null || new_hello.Length <= 0)
            {
                new_hello = BaseTalk.TalkContentById("HelloPlayer_01");
            }
            talk = talk.Replace("#Hello#", new_hello);
        }
        talk = talk.Replace(char.ConvertFromUtf32(12302), "[ED6C70]");
        talk = talk.Replace(char.ConvertFromUtf32(12303), "[-]");
        LabelTalk.text = "[777777]" + talk + "[-]";
        if (LabelTalk.localSize.x > 250)
        {
            LabelTalk.overflowMethod = UILabel.Overflow.ResizeHeight;
            LabelTalk.width = 250;
        }
        SpriteMiddle.width = (int)LabelTalk.localSize.x;
        SpriteMiddle.height = (int)LabelTalk.localSize.y;
        LabelTalk.transform.localPosition = new Vector3(-LabelTalk.width / 2, 0, 0);
        SpriteMiddleDown.width = SpriteMiddle.width;

        float downXMove = SpriteMiddleDown.width / 2 + 3;

        SpriteLeftDown.transform.localPosition = new Vector3(-downXMove, SpriteLeftDown.transform.localPosition.y, 0);
        SpriteRightDown.transform.localPosition = new Vector3(downXMove, SpriteRightDown.transform.localPosition.y, 0);

        float middleHeight = SpriteMiddleDown.transform.localPosition.y + SpriteMiddle.height / 2 + 3;
        SpriteMiddle.transform.localPosition = new Vector3(0, middleHeight, 0);

        SpriteMiddleLeft.width = SpriteMiddle.height;
        SpriteMiddleRight.width = SpriteMiddle.height;

        SpriteMiddleLeft.transform.localPosition = new Vector3(SpriteLeftDown.transform.localPosition.x + 1, SpriteMiddle.transform.localPosition.y, 0);
        SpriteMiddleRight.transform.localPosition = new Vector3(SpriteRightDown.transform.localPosition.x - 1, SpriteMiddle.transform.localPosition.y, 0);

        middleHeight += SpriteMiddle.height / 2 + 3;
        SpriteMiddleUp.transform.localPosition = new Vector3(0, middleHeight, 0);
        SpriteMiddleUp.width = SpriteMiddle.width;

        SpriteLeftUp.transform.localPosition = new Vector3(SpriteLeftDown.transform.localPosition.x, SpriteMiddleUp.transform.localPosition.y, 0);
        SpriteRightUp.transform.localPosition = new Vector3(SpriteRightDown.transform.localPosition.x, SpriteMiddleUp.transform.localPosition.y, 0);

        TextureContinue.transform.localPosition = new Vector3(SpriteRightDown.transform.localPosition.x - 10, SpriteRightDown.transform.localPosition.y - 10, 0);
        TweenPosition tween = TextureContinue.GetComponent<TweenPosition>();
        if (tween != null)
        {
            tween.from = TextureContinue.transform.localPosition;
            tween.to = TextureContinue.transform.localPosition + new Vector3(0, 10, 0);
        }
        TextureContinue.alpha = 1.0f;

        // The name Player is looked up through UiTown's friend player first; if that yields
        // nothing, the search below uses the lowercase name player.
        if (roleName == "Player")
        {
            roleTalk = null;
            roleName = "player";
            if (UiTown.uiTown != null)
            {
                roleTalk = UiTown.uiTown.GetFriendPlayer();
            }
        }

        // GameObject.Find only returns active objects. A miss leaves roleTalk null, logs a warning
        // and leaves the bubble at its previous position.
        if (roleTalk == null)
        {
            roleTalk = GameObject.Find(roleName);
        }
        // Sets the position immediately so the first frame matches the role, before Update takes
        // over.
        if (roleTalk != null)
        {
            switch (Application.loadedLevelName)
            {
                case "Town":
                    transform.localPosition = new Vector3(roleTalk.transform.localPosition.x * 100, (roleTalk.transform.localPosition.y + 5) * 100 + 80, 0);
                    break;
                default:
                    transform.localPosition = new Vector3(roleTalk.transform.localPosition.x * 100, roleTalk.transform.localPosition.y * 100 + 80, 0);
                    break;
            }
        }
        else
        {
            Debug.LogWarning("角色沒有SD:" + roleName);
        }

        gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        tweenScale = TweenScale.Begin(gameObject, 0.5f, new Vector3(1, 1, 1));
        tweenScale.from = new Vector3(0.01f, 0.01f, 1);
        tweenScale.method = UITweener.Method.EaseOut;
        EventDelegate.Add(tweenScale.onFinished, CompletedScale);

        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_GongTaiShi_Chat", 1, null, true, 0);
    }

    /// <summary>
    /// Clearing roleTalk first stops the following in Update and makes HasBubbleTalk return false
    /// by the time the callback runs.
    /// </summary>
    public void CloseGui()
    {
        roleTalk = null;
        gameObject.SetActive(false);
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    /// <summary>
    /// Waits 1.5 seconds after the scale-up, fades the continue arrow from 1 to 0 over 0.3 seconds,
    /// then closes, so a bubble stays about 2.3 seconds in all.
    /// </summary>
    void CompletedScale()
    {
        TweenAlpha tween = TweenAlpha.Begin(TextureContinue.gameObject, 0.3f, 0);
        tween.from = 1.0f;
        tween.delay = 1.5f;
        EventDelegate.Add(tween.onFinished, CloseGui);
    }

    /// <summary>
    /// True only while a role-following bubble is open; bubbles opened at fixed coordinates report
    /// false.
    /// </summary>
    public bool HasBubbleTalk()
    {
        if (roleTalk != null)
        {
            return true;
        }
        return false;
    }

}
