/*
 * Animates the love bar from its value before a gain to its value after, using
 * BaseParameters.LovesExchangeMassageTicket as one full bar. It spawns prefabUpEffect each time a
 * bar completes. Room event checks stay paused while it runs. Tween completions chain through
 * CompletedTweenWidth2 and CompletedTweenWidth to WaitForDestory, whose fade ends in
 * CompletedAlpha. When opened with isCheck, CompletedAlpha may pick a random event keyed by
 * roleId, grant it, and start its story through OnCompletedEventReward. IsWaitingEvent reports
 * whether the open bar will do this.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoveProgress : MonoBehaviour
{
    public static LoveProgress uiLove;

    public GameObject prefabUpEffect;

    private UIWidget ProgressSize;

    private int nowLove = 0;
    private int fixLove = 0;
    private TweenWidth tw = null;
    private string roleId = null;
    private float totalLeng = 288;
    private int fullProgress = 0;
    /// <summary>
    /// True when the fade-out should look for a follow-up event; IsWaitingEvent exposes this flag.
    /// </summary>
    private bool isCheckTalk = false;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void OpenGui(string roleId, int fixLove, bool isCheck)
    {
        isCheckTalk = isCheck;

        this.roleId = roleId;
        this.fixLove = fixLove;

        if (ProgressSize == null)
        {
            ProgressSize = EnjoyGameObject.GetComponent<UIWidget>(this.gameObject, "ProgressSize");
        }

        ////設定文字
        if (Player.myPlayer != null && Player.myPlayer.isStoryMaster(roleId) == true)
        {
            nowLove = Storage.GetStorageCount("ITEM", "Love");
        }
        
        if (isCheckTalk == true)
        {
            UiRoom.isPauseEventCheck = true;
        }

        nowLove = nowLove - fixLove;
        int modFullLove = nowLove % BaseParameters.LovesExchangeMassageTicket;
        float fixWidth = 1.0f;

        if (modFullLove > 0)
        {
            fixWidth = modFullLove * totalLeng / BaseParameters.LovesExchangeMassageTicket;
        }

        // With no gain, the bar is faded out without setting any width.
        if (fixLove == 0)
        {

            WaitForDestory();
        }
        else
        {
            // Unpaused again only in CompletedAlpha.
            UiRoom.isPauseEventCheck = true;

            if (fixLove + modFullLove > BaseParameters.LovesExchangeMassageTicket)
            {
                // For example, with a ticket size of 100, a remainder of 30 and a gain of 250,
                // this gives 1 extra full fill after the first.
                fullProgress = (fixLove + modFullLove) / BaseParameters.LovesExchangeMassageTicket - 1;

                if (tw != null)
                {
                    NGUITools.Destroy(tw);
                }
                tw = TweenWidth.Begin(ProgressSize, 0.5f, (int)totalLeng);
                tw.from = (int)fixWidth;

                EventDelegate.Add(tw.onFinished, CompletedTweenWidth2);
            }
            else
            {
                // For example, with a remainder of 20, a gain of 30 and a ticket size of 100, the
                // width is (int)(50 * 288 / 100) = 144.
                int endWidth = (int)((fixLove + modFullLove) * totalLeng / BaseParameters.LovesExchangeMassageTicket);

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
        fixLove = 0;
        TweenAlpha ta = TweenAlpha.Begin(this.gameObject, 0.3f, 0f);
        ta.from = 1;
        ta.delay = 1.5f;
        EventDelegate.Add(ta.onFinished, CompletedAlpha);
    }

    private void CompletedAlpha()
    {
        this.gameObject.SetActive(false);
        UiRoom.isPauseEventCheck = false;

        if (isCheckTalk == true)
        {
            string typeName = "肚子餓完成_" + roleId;
            // A negative priority means no event of this type applies now, so nothing is
            // triggered.
            int priority = BaseEvent.GetPriorityByTime(typeName);
            if (priority >= 0)
            {
                BaseEvent evt = BaseEvent.RandomEventByPriority(priority, typeName);
                if (evt != null)
                {
                    // Stored statically because OnCompletedEventReward is static and reads the
                    // event from here.
                    UiRoomRoleEvent.roleEvent = evt;
                    Storage.AddStorage(evt.type, evt.id, 1);

                    // The story starts only after the reward exchange calls OnCompletedEventReward
                    // back.
                    BaseParameters.ExchangeReward("EVENT", 0, 0, "TastEnd", evt.id, evt.arryReward, null, OnCompletedEventReward);
                }
            }
            isCheckTalk = false;
        }

        // Clearing the static makes IsWaitingEvent return false from now on.
        uiLove = null;
    }

    /// <summary>
    /// Ignores the result code. It marks the room as returning from a talk, records the event as
    /// started, and opens its story at storyId/StoryPath/eventId. It relies on
    /// UiRoomRoleEvent.roleEvent having been set in CompletedAlpha.
    /// </summary>
    public static void OnCompletedEventReward(int resultCode, string resultScript)
    {
        UiRoom.isPauseEventCheck = true;
        UiRoom.fromWhere = UiRoom.FromWhere.FromTalk;
        UiRoom.SaveMainRolePos(false);
        BaseEvent.PlayingEventId = UiRoomRoleEvent.roleEvent.id;
        BaseEvent.PlayingEventSelection = -1;
        UiTalk.AffetrTalkLove = 0;
        Save2DB.PlayEvent(BaseEvent.PlayingEventId, BaseEvent.PlayingEventSelection, "start");

        UiTalk.CallStory(true, Player.myPlayer.storyId + "/" + Global.StoryPath + "/" + UiRoomRoleEvent.roleEvent.id,
            null, Player.myPlayer.storyId, UiRoomRoleEvent.roleEvent.id, UiRoomRoleEvent.roleEvent.eventVer);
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
        // Spawned once per completed bar, before deciding whether more fills remain.
        NGUITools.AddChild(this.gameObject, prefabUpEffect);
        if (fullProgress > 0)
        {
            fullProgress--;
            if (tw != null)
            {
                EventDelegate.Remove(tw.onFinished, CompletedTweenWidth2);
                tw.Reset();
            }
            ProgressSize.width = 1;
            tw = TweenWidth.Begin(ProgressSize, 0.5f, (int)totalLeng);
            tw.from = 1;

            EventDelegate.Add(tw.onFinished, CompletedTweenWidth2);
        }
        else
        {
            nowLove = nowLove + fixLove;
            int modFullLove = nowLove % BaseParameters.LovesExchangeMassageTicket;
            int endWidth = (int)(modFullLove * totalLeng / BaseParameters.LovesExchangeMassageTicket);

            if (tw != null)
            {
                EventDelegate.Remove(tw.onFinished, CompletedTweenWidth2);
                tw.Reset();
            }
            // Unlike the hunger bar, the final segment always animates from width 1, with no snap
            // branch.
            ProgressSize.width = 1;
            tw = TweenWidth.Begin(ProgressSize, 0.5f, endWidth);
            tw.from = 1;

            EventDelegate.Add(tw.onFinished, CompletedTweenWidth);
        }
    }

    public static bool IsWaitingEvent()
    {
        if (uiLove != null)
        {
            return uiLove.isCheckTalk;
        }
        else
        {
            return false;
        }
    }
}
