/*
 * Fills a bar upward over pressSecond seconds and invokes the callback once that time has passed.
 * OpenGui stores the callback, collapses the bar's clip height to 1 and sets the deadline.
 * FixedUpdate then either grows the clip or fires the callback.
 */
using UnityEngine;
using System;

[AddComponentMenu("Enjoy Cookie/ui/room/Long Press")]
public class LongPress : MonoBehaviour
{
    int pressSecond = 1; //按壓幾秒
    UIPanel Bar = null;
    System.DateTime? endTime = null;
    EnjoyParameters.OnCompleted callback = null;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
    void FixedUpdate()
    {
        if (endTime != null)
        {
            if (endTime <= DateTime.Now)
            {
                // The deadline is cleared before the callback, so the callback fires only once per
                // OpenGui.
                endTime = null;
                if (callback != null)
                {
                    callback();
                }
            }
            else
            {
                float totalMs = pressSecond * 1000;
                // The elapsed fraction is scaled to a 200 pixel height; 500 ms left of 1000 gives
                // (1000 - 500) * 200 / 1000 = 100.
                var st = (totalMs - (float)(endTime.Value - DateTime.Now).TotalMilliseconds) *200/ totalMs;
                Bar.baseClipRegion = new Vector4(0.0f, -50.0f, 100, st);
            }
        }
	}

    public void OpenGui(EnjoyParameters.OnCompleted back)
    {
        this.callback = back;

        Bar = EnjoyGameObject.GetComponent<UIPanel>(this.gameObject, "Bar");
        Bar.baseClipRegion = new Vector4(0.0f, -50.0f, 100, 1);
        endTime = DateTime.Now + new TimeSpan(0, 0, 0, pressSecond);
    }
}
