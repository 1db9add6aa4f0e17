/*
 * Makes an eye texture blink: it shows, hides and shows again in 100 ms steps, then hides and
 * waits a random pause. Start hides it and schedules the first blink 5 to 14 seconds out.
 * Random.Range with ints excludes the maximum.
 */
using UnityEngine;
using System;

public class PlayerInfoEyes : MonoBehaviour
{
    private int eyeIndex;
    private DateTime nextUpdateTime;
    private UITexture textureEye;

    void Start()
    {
        eyeIndex = 0;
        int rndTime = UnityEngine.Random.Range(5, 15);
        nextUpdateTime = DateTime.Now + new TimeSpan(0, 0, rndTime);
        textureEye = this.GetComponent<UITexture>();
        textureEye.alpha = 0.0f;
    }

    void Update()
    {

    }

    void FixedUpdate()
    {
        // Timing uses the wall clock, so blinks follow real time rather than game time.
        if (textureEye != null && DateTime.Now >= nextUpdateTime)
        {
            switch (eyeIndex)
            {
                case 0:
                    ++eyeIndex;
                    nextUpdateTime = DateTime.Now + new TimeSpan(0, 0, 0, 0, 100);
                    textureEye.alpha = 1.0f;
                    break;
                case 1:
                    ++eyeIndex;
                    nextUpdateTime = DateTime.Now + new TimeSpan(0, 0, 0, 0, 100);
                    textureEye.alpha = 0.0f;
                    break;
                case 2:
                    ++eyeIndex;
                    nextUpdateTime = DateTime.Now + new TimeSpan(0, 0, 0, 0, 100);
                    textureEye.alpha = 1.0f;
                    break;
                // Index 3 ends the blink, resets the cycle and waits 8 to 15 whole seconds.
                default:
                    eyeIndex = 0;
                    int rndTime = UnityEngine.Random.Range(8, 16);
                    nextUpdateTime = DateTime.Now + new TimeSpan(0, 0, rndTime);
                    textureEye.alpha = 0.0f;
                    break;
            }
        }
    }
}
