/*
 * Animates the hunger bar from its value before a gain to its value after, then fades the bar out
 * and deactivates it. OpenGui reads the current hunger, subtracts the gain, and uses the remainder
 * modulo BaseParameters.fullMax as the starting width. It then starts a TweenWidth on
 * ProgressSize. While a tween is stored in tw, Update copies that widget's width into the panel
 * clip region, so the visible fill follows the tween. Gains that cross a full bar chain through
 * CompletedTweenWidth2, which refills the bar fullProgress more times before tweening to the final
 * remainder. CompletedTweenWidth then calls WaitForDestory, whose fade ends in CompletedAlpha
 * clearing the static uiHungry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HungryProgress : MonoBehaviour
{
    public static HungryProgress uiHungry;

    private UITexture ProgressFront;
    private UIPanel PanelProgress;
    private UIWidget ProgressSize;
    private UILabel LabelProgress;
    private UILabel LabelTip;

    private int nowHungry = 0;
    private int fixHungry = 0;
    private TweenWidth tw = null;
    private string roleId = null;
    /// <summary>
    /// Pixel width of one full bar; widths are remainder * totalLeng / fullMax.
    /// </summary>
    private float totalLeng = 278;
    /// <summary>
    /// Number of extra full-bar fills still to play after the current one; counted down in
    /// CompletedTweenWidth2.
    /// </summary>
    private int fullProgress = 0;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update ()
    {
        // tw is null except while a width animation runs, so the clip only tracks ProgressSize
        // during animation. The width is clamped to at least 1.
        if (tw != null)
        {
            if (ProgressSize.width > 0)
            {
                PanelProgress.baseClipRegion = new Vector4(0.0f, 0.0f, ProgressSize.width, 50.0f);
            }
            else
            {
                PanelProgress.baseClipRegion = new Vector4(0.0f, 0.0f, 1.0f, 50.0f);
            }
        }

        // Runs every frame whether or not a tween is active.
        UiMainRoom.uiMainRoom.UpdateHungryBar();
    }

    public void OpenGui(int fixHungry)
    {
        this.fixHungry = fixHungry;

        if (ProgressFront == null)
        {
            ProgressFront = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "ProgressFront");
            PanelProgress = ProgressFront.GetComponent<UIPanel>();
            ProgressSize = EnjoyGameObject.GetComponent<UIWidget>(this.gameObject, "ProgressSize");
            LabelProgress = EnjoyGameObject.GetComponent<UILabel>(this.gameObject, "LabelProgress");
            LabelTip = EnjoyGameObject.GetComponent<UILabel>(this.gameObject, "LabelTip");
        }

        ////設定文字
        nowHungry = Player.myPlayer.UpdateFullActionPoint();

        if (nowHungry >= 0)
        {
            // Integer percentage; for example, with fullMax 60 and hunger 30 this shows "50%".
            LabelProgress.text = (nowHungry * 100 / BaseParameters.fullMax) + "%";
        }
        else
        {
            LabelProgress.text = "0%";
        }

        // Subtracting the gain gives the value the animation starts from. A negative result gives
        // a negative C# remainder, so fixWidth stays 1.
        nowHungry = nowHungry - fixHungry;
        int modFullHungry = nowHungry % BaseParameters.fullMax;
        float fixWidth = 1;
        if (modFullHungry > 0)
        {
            // For example, a remainder of 30 with fullMax 60 gives 30 * 278 / 60 = 139 pixels.
            fixWidth = modFullHungry * totalLeng / BaseParameters.fullMax;
        }

        PanelProgress.baseClipRegion = new Vector4(0.0f, 0.0f, fixWidth, 50.0f);

        if (fixHungry > 0)
        {
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Dating_Level_Meter", 1);
        }

        ////飢餓時間//
        int hungryTime = Player.myPlayer.getHungryTime();
        // The tip is shown only while hunger time is positive, with #time# replaced by the
        // formatted duration.
        if (hungryTime > 0)
        {
            LabelTip.gameObject.SetActive(true);
            string message = EnjoySystemInfo.Second2String(hungryTime, AllTag.MsgHungryHour, AllTag.MsgHungryMinute, AllTag.MsgHungrySecond);
            LabelTip.text = AllTag.MsgHungryTip.Replace("#time#", message);
        }
        else
        {
            LabelTip.gameObject.SetActive(false);
        }

        // With no gain, there is no animation. The bar snaps to its width plus a 10 pixel offset,
        // any running tween is dropped so Update stops syncing, and the fade-out starts.
        if (fixHungry == 0)
        {
            int endWidth = 10 + (int)(modFullHungry * totalLeng / BaseParameters.fullMax);
            ProgressSize.width = endWidth;

            if (tw != null)
            {
                tw.enabled = false;
            }
            tw = null;

            // The check covers a negative remainder, which can push endWidth below zero.
            if (endWidth > 0)
            {
                PanelProgress.baseClipRegion = new Vector4(0.0f, 0.0f, endWidth, 50.0f);
            }
            else
            {
                PanelProgress.baseClipRegion = new Vector4(0.0f, 0.0f, 1.0f, 50.0f);
            }

            WaitForDestory();
        }
        else
        {
            // A sum exactly equal to fullMax takes the else branch and tweens to exactly
            // totalLeng.
            if (fixHungry + modFullHungry > BaseParameters.fullMax)
            {
                // For example, with fullMax 100, a remainder of 30 and a gain of 250, the value is
                // 280 / 100 - 1 = 1. The first tween fills the bar, one more full fill follows,
                // and the last tween goes to 80.
                fullProgress = (fixHungry + modFullHungry) / BaseParameters.fullMax - 1;

                if (tw != null)
                {
                    NGUITools.Destroy(tw);
                }
                tw = TweenWidth.Begin(ProgressSize, 0.5f, (int)totalLeng + 10);
                tw.from = (int)fixWidth;

                EventDelegate.Add(tw.onFinished, CompletedTweenWidth2);
            }
            else
            {
                // For example, with a remainder of 30, a gain of 40 and fullMax 100, the width is
                // (int)(70 * 278 / 100) = 194.
                int endWidth = (int)((fixHungry + modFullHungry) * totalLeng / BaseParameters.fullMax);

                if (tw != null)
                {
                    NGUITools.Destroy(tw);
                }
                tw = TweenWidth.Begin(ProgressSize, 0.8f, endWidth);
                tw.from = (int)fixWidth;

                EventDelegate.Add(tw.onFinished, CompletedTweenWidth);
            }
        }
    }


    private void WaitForDestory()
    {
        // Resetting fixHungry here means a later CompletedTweenWidth2 takes the snap branch
        // instead of animating.
        fixHungry = 0;
        // Fades to transparent over 0.3 seconds after a 1.5 second hold, then calls
        // CompletedAlpha.
        TweenAlpha ta = TweenAlpha.Begin(this.gameObject, 0.3f, 0f);
        ta.from = 1;
        ta.delay = 1.5f;
        EventDelegate.Add(ta.onFinished, CompletedAlpha);
    }

    private void CompletedAlpha()
    {
        this.gameObject.SetActive(false);
        // Clearing the static reference tells other code that no hunger bar is open.
        uiHungry = null;
    }

    private void CompletedLoveTalk()
    {
        
    }

    //停駐
    private void CompletedTweenWidth()
    {
        if (tw != null)
        {
            NGUITools.Destroy(tw);
        }
        tw = null;
        WaitForDestory();
    }

    private void CompletedTweenWidth2()
    {
        // Plays each time a full bar completes, including the first fill started by OpenGui.
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Level_Up", 1);

        if (fullProgress > 0)
        {
            fullProgress--;
            if (tw != null)
            {
                // The handler is removed before re-adding, so each finish triggers it once rather
                // than piling up registrations.
                EventDelegate.Remove(tw.onFinished, CompletedTweenWidth2);
                tw.Reset();
            }
            ProgressSize.width = 1;
            tw = TweenWidth.Begin(ProgressSize, 0.5f, (int)totalLeng + 10);
            tw.from = 1;

            EventDelegate.Add(tw.onFinished, CompletedTweenWidth2);
        }
        else
        {
            // Restores the post-gain value so the final tween targets the true remainder.
            nowHungry = nowHungry + fixHungry;
            int modFullHungry = nowHungry % BaseParameters.fullMax;
            int endWidth = (int)(modFullHungry * totalLeng / BaseParameters.fullMax);

            if (fixHungry != 0)
            {
                // The clip shrinks to 1 before the new tween; Update then grows it with
                // ProgressSize.
                PanelProgress.baseClipRegion = new Vector4(0.0f, 0.0f, 1, 50.0f);

                if (tw != null)
                {
                    EventDelegate.Remove(tw.onFinished, CompletedTweenWidth2);
                    tw.Reset();
                }
                // The last segment runs from width 10 up to the remainder width and ends in
                // CompletedTweenWidth.
                ProgressSize.width = 10;
                tw = TweenWidth.Begin(ProgressSize, 0.5f, endWidth);
                tw.from = 10;

                EventDelegate.Add(tw.onFinished, CompletedTweenWidth);
            }
            else
            {
                if (tw != null)
                {
                    tw.enabled = false;
                    tw = null;
                }
                ProgressSize.width = endWidth;

                if (ProgressSize.width > 0)
                {
                    PanelProgress.baseClipRegion = new Vector4(0.0f, 0.0f, ProgressSize.width, 50.0f);
                }
                else
                {
                    PanelProgress.baseClipRegion = new Vector4(0.0f, 0.0f, 1, 50.0f);
                }
            }
        }
    }
}
