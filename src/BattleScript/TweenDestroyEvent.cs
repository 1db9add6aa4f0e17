/*
 * Animates a spawned clone according to its object name and destroys it when the tween ends.
 * BattleBgIcon clones start at a random point across the screen width and upper area, then fall to
 * y -800 over 2.5 seconds. BattleGrade clones move to (120, 150) in 0.6 seconds. Clones with any
 * other name are not moved or destroyed here.
 */
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/battle/TweenDestroyEvent")]
public class TweenDestroyEvent : MonoBehaviour {

    // Use this for initialization
    void Start () {
        string Source = this.gameObject.name;
        switch (Source)
        {
            case "BattleBgIcon(Clone)":
                float x = Random.Range(-ScreenScale.screenWidth * 0.5f, ScreenScale.screenWidth * 0.5f);
                float y = Random.Range(300f, ScreenScale.currentHeight * 0.5f);
                this.gameObject.transform.localPosition = new Vector2(x, y);

                TweenPosition tw = TweenPosition.Begin(this.gameObject, 2.5f, new Vector2(x, -800f));
                EventDelegate.Add(tw.onFinished, removeObj);
                break;
            case "BattleGrade(Clone)":
                TweenPosition tw2 = TweenPosition.Begin(this.gameObject, 0.6f, new Vector2(120f, 150f));
                EventDelegate.Add(tw2.onFinished, removeObj);
                break;
        }
        
    }

    private void removeObj()
    {
        NGUITools.Destroy(this.gameObject);
    }
}
