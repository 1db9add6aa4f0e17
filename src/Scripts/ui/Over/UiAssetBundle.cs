/*
 * Drives a download progress bar made of a clipped UIPanel whose visible width follows a separate
 * UIWidget's width, plus a percent label. OpenGui must run first because it finds the panel and
 * the label. UpdateSize records how many bundles are expected, and each LoadBundle call tweens the
 * widget across that bundle's share of the bar. FixedUpdate copies the widget width into the panel
 * clip and the label on every physics step, and SetFullProgress jumps straight to the end. Every
 * public method logs and swallows its own exceptions.
 */
using UnityEngine;

public class UiAssetBundle : MonoBehaviour
{
    private UIPanel BarProgress = null;
    private UILabel LabelFileNum;
    private int totalNum;
    private UIWidget BarSize=null;
    private TweenWidth tweenSize;
    /// <summary>
    /// Full bar width, in the same units as the widget width and the clip region; all progress math
    /// divides by it.
    /// </summary>
    private float maxLength = 644;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        UpdateProgress();
    }

    public void OpenGui()
    {
        try
        {
            // The lookups happen only once; later calls just reset the label and shrink the clip
            // to a 1-wide sliver.
            if (BarProgress == null)
            {
                BarProgress = EnjoyGameObject.GetComponent<UIPanel>(gameObject, "BarProgress");
                LabelFileNum = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelFileNum");
            }
            LabelFileNum.text = "0%";
            BarProgress.baseClipRegion = new Vector4(0, 0, 1,60);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// 更新進度條之大小 依load file數而訂
    /// </summary>
    /// <param name="totalNum"></param>
    public void UpdateSize(int totalNum)
    {
        try
        {
            if (LabelFileNum != null)
            {
                // With no known count the bar is shown full, and the stored totalNum keeps its
                // earlier value.
                if (totalNum <= 0)
                {
                    BarProgress.baseClipRegion = new Vector4(0, 0, maxLength, 90);
                }
                else
                {
                    this.totalNum = totalNum;
                    BarProgress.baseClipRegion = new Vector4(0, 0, 1, 90);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// 載入每個bundle完成 增長進度條
    /// </summary>
    /// <param name="num"></param>
    public void LoadBundle(int num)
    {
        try
        {

            // BarSize is found lazily here, so UpdateProgress does nothing until the first
            // LoadBundle call.
            if (BarSize == null)
            {
                BarSize = EnjoyGameObject.GetComponent<UIWidget>(gameObject, "BarSize");
                BarSize.width = 1;
            }
            // 在進度條範圍內
            if (totalNum > 0)
            {
                // Resetting the previous tween keeps two tweens from fighting over the width.
                if (tweenSize != null)
                {
                    tweenSize.Reset();
                }
                // Bundle num covers the slice from num/totalNum to (num+1)/totalNum of maxLength,
                // offset by the 1-unit minimum. For example, totalNum 4 and num 1 give from = 1 +
                // 161 = 162 and to = 1 + 322 = 323; the last bundle's 645 is clamped to 644.
                float fromValue = 1 + num * maxLength / totalNum;
                float toValue = 1 + (num + 1) * maxLength / totalNum;
                if (fromValue > maxLength)
                {
                    fromValue = maxLength;
                }
                if (toValue > maxLength)
                {
                    toValue = maxLength;
                }
                tweenSize = TweenWidth.Begin(BarSize, 0.5f, (int)Mathf.Ceil(toValue));
                tweenSize.from = (int)Mathf.Ceil(fromValue);
            }
            else
            {
                //在未取得檔案數量前 loading 很拖
                tweenSize = TweenWidth.Begin(BarSize, 0.5f, (int)Mathf.Ceil(maxLength));
                // Without a count, a single 0.5 s tween sweeps the whole bar.
                tweenSize.from = 1;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// 更新進度條之百分比文字
    /// </summary>
    void UpdateProgress()
    {
        try
        {
            if (BarSize != null)
            {
                // Mirrors the tweened widget width into the visible clip, so the tween only needs
                // to animate the widget.
                BarProgress.baseClipRegion = new Vector4(0, 0, BarSize.width, 90);
                if (BarSize.width >= maxLength)
                {
                    LabelFileNum.text = 100 + "%";
                }
                else
                {
                    // Rounds up, so any partial progress shows at least 1%. A width of 162 gives
                    // 16200 / 644 ≈ 25.2, shown as 26%.
                    float per = BarSize.width * 100 / maxLength;
                    LabelFileNum.text = ((int)Mathf.Ceil(per)) + "%";
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// 強制跳到100% 但是會有預計找不到uiCamera 問題
    /// </summary>
    public void SetFullProgress()
    {
        try
        {
            if (tweenSize != null)
            {
                // The tween is destroyed first so it cannot keep writing a smaller width after the
                // bar is set full.
                NGUITools.Destroy(tweenSize);
                tweenSize = null;
            }
            if (BarSize != null)
            {
                BarSize.width = (int)maxLength;
                UpdateProgress();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }
}
