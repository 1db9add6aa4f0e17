/*
 * Shows a board for one of the town's top three players, with a rank image, a name and bless and
 * jealousy counts, and fades it in and then out. Awake publishes the instance in a static field.
 * Start finds the child widgets, shrinks the board on short screens and hides it through CloseGui.
 * OpenGui stores a TownTop3 entry, places the board at its boardX/boardY and calls
 * ShowBlessAndJealousy. CallTop3Talk hides the board and runs a story event, which calls
 * ShowBlessAndJealousy when it returns.
 */
using UnityEngine;

public class UiTop3BlessAndJealousy : MonoBehaviour {
    public static UiTop3BlessAndJealousy uiUiTop3BlessAndJealousy;

    public GameObject prefabName;


    UITexture Top3BlessAndJealousyBg;
    UILabel LabelBlessedNum;
    UILabel LabelJealousNum;
    UILabel LabelPlayerName;
    TownTop3 top3;
    UITexture TopNum;
    /// <summary>
    /// Last alpha tween begun on the board; ShowBlessAndJealousy and CompletedShow reset it before
    /// starting a new one.
    /// </summary>
    TweenAlpha ta;
    void Awake()
    {
        uiUiTop3BlessAndJealousy = this;
    }
    // Use this for initialization
    void Start()
    {

        if (Top3BlessAndJealousyBg == null)
        {
            Top3BlessAndJealousyBg = EnjoyGameObject.GetComponent<UITexture>(gameObject, "Top3BlessAndJealousyBg");
            UILabel LabelBlessedSubject = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelBlessedSubject");
            UILabel LabelJealousSubject = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelJealousSubject");
            if (LabelBlessedSubject != null)
            {
                LabelBlessedSubject.text = AllTag.TownTop3BlessedSubject;
            }
            if (LabelJealousSubject != null)
            {
                LabelJealousSubject.text = AllTag.TownTop3JealousSubject;
            }
            LabelBlessedNum = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelBlessedNum");
            LabelJealousNum = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelJealousNum");
            LabelPlayerName = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelPlayerName");
            TopNum = EnjoyGameObject.GetComponent<UITexture>(gameObject, "TopNum");
        }
        // Screens under 1000 units tall get the board at 90% size.
        if (ScreenScale.screenHeight < 1000)
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 1f);

        }
        // Start ends hidden; CloseGui also clears the stored entry and closes any open top-three
        // talk.
        CloseGui();
    }


    void Update()
    {
    }
    public void OpenGui(TownTop3 top3)
    {
        Debug.Log("uiUiTop3BlessAndJealousy.top3==="+top3);
        this.top3 = top3;
        if (top3 != null)
        {
            Top3BlessAndJealousyBg.gameObject.SetActive(true);
        }
        // Runs even with a null entry, in which case RefreashBlessAndJealousy leaves the labels as
        // they were.
        RefreashBlessAndJealousy();
        if (top3 != null)
        {
            if (Top3BlessAndJealousyBg != null)
            {
                Top3BlessAndJealousyBg.alpha = 0f;
                Debug.Log("top3.boardX="+top3.boardX+", top3.boardY="+top3.boardY);
                Top3BlessAndJealousyBg.transform.localPosition = new Vector3(top3.boardX, top3.boardY, 0f);
            }
            if (TopNum != null)
            {
                // The rank image is loaded from Resources by serial number, e.g. a serialNum of 2
                // loads Ui/Rank/UI_no2.
                TopNum.mainTexture = Resources.Load<Texture>("Ui/Rank/UI_no" + top3.serialNum);
            }
            if (LabelPlayerName != null)
            {
                LabelPlayerName.text = top3.lastname + top3.firstname;
            }
            ShowBlessAndJealousy();
        }
    }
   public void CloseGui(){
        this.top3 = null;
       if (TownTop3Talk.top3Talk != null)
       {
           TownTop3Talk.top3Talk.DestoryTalk();
       }
       Top3BlessAndJealousyBg.gameObject.SetActive(false);
    }

   public void RefreashBlessAndJealousy()
   {
       if (top3 != null)
       {
           LabelBlessedNum.text = top3.blessing.ToString();
           LabelJealousNum.text = top3.jealousness.ToString();
       }
   }
    public void ShowBlessAndJealousy()
    {
        if (ta != null)
        {
            ta.Reset();
        }

        RefreashBlessAndJealousy();
        Top3BlessAndJealousyBg.alpha = 0;
        // Fades from 0 to 1 over 0.5 s after a 0.3 s delay; the one-shot callback then starts the
        // fade-out.
        ta = TweenAlpha.Begin(Top3BlessAndJealousyBg.gameObject, 0.5f, 1f);

        ta.from = 0f;
        ta.delay = 0.3f;
        EventDelegate.Add(ta.onFinished, CompletedShow, true);
               
    }
    void CompletedShow()
    {
        if (ta != null)
        {
            ta.Reset();
        }

        Top3BlessAndJealousyBg.alpha = 1f;
        // Holds full alpha for 2 s, then fades to 0 over 0.2 s; the board stays active and only
        // turns transparent.
        ta = TweenAlpha.Begin(Top3BlessAndJealousyBg.gameObject, 0.2f, 0f);

        ta.from = 1f;
        ta.delay = 2f;
    }
    public TownTop3 GetNowTop()
    {
        return top3;
    }

    public void CallTop3Talk()
    {
        // Hides the board by alpha before the story event, whose callback shows it again with
        // fresh counts.
        if(Top3BlessAndJealousyBg != null){
            Top3BlessAndJealousyBg.alpha = 0f;
        }
        if (TownTop3Talk.top3Talk != null && top3 != null)
        {
            TownTop3Talk.top3Talk.CallStoryEvent(top3, this.gameObject, ShowBlessAndJealousy);
        }

    }
}
