/*
 * Scrolls two side-by-side hall backgrounds to give an endless sideways walk. Start places the two
 * halls one width (10.96) apart. Each TurnDirection call tweens this parent one unit left or
 * right. When the view has moved past a hall, the other hall leapfrogs to the far side and the
 * list is reordered. After a turn, index 0 is the left hall and index 1 the right. ChangeWeather
 * rebuilds both halls with the weather's sprite, and the end of a turn tells UiTown to stop the
 * main character's walk.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 
///    小鎮大廳移動控制
///    2015/12/15
/// 
/// </summary>
public class HallLoop : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance, for access from other scripts.
    /// </summary>
    public static HallLoop hallLoop;

    public GameObject prefabHall;
    //大廳
	private ArrayList arryHalls;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		hallLoop = this;
	}
		
	// Use this for initialization
	void Start () {
        // Two halls: the second sits at x = 10.96, one hall width to the right of the first.
        arryHalls = new ArrayList();
        for (int i = 0; i < 2; i++)
        {
            GameObject objHall = UnityEngine.Object.Instantiate(prefabHall) as GameObject;
            objHall.transform.parent = gameObject.transform;
            objHall.transform.localPosition = new Vector3(10.96f*i, 0, 0);
            arryHalls.Add(objHall);
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Each call moves the parent by one unit over dTurn seconds. Any dir other than the two button
    /// names does nothing and adds no callback.
    /// </summary>
    public void TurnDirection(string dir, float dTurn) {
        TweenPosition tpTrun = null;
        switch (dir)
        {
            case "BtnLeft":
                // BtnLeft slides the halls one unit to the right.
                tpTrun = TweenPosition.Begin(gameObject, dTurn, gameObject.transform.localPosition + new Vector3(1f, 0f, 0f));
                
                //三張平移時候
                GameObject objHall = arryHalls[0] as GameObject;
                // Reads the position at call time, before this tween has moved anything. Once the
                // left hall's world x passes 1, the right hall jumps one width to its left, and
                // the list rotates so the jumped hall becomes index 0. Example: left at 1.5 and
                // right at 12.46 puts the right hall at -9.46.
                if (objHall.transform.position.x > 1f) {
                    GameObject objHall2 = arryHalls[1] as GameObject;
                    objHall2.transform.position = objHall.transform.position + new Vector3(-10.96f, 0f, 0f);
                    arryHalls.Remove(objHall);
                    arryHalls.Add(objHall);
                }
                
                break;
            case "BtnRight":
                tpTrun = TweenPosition.Begin(gameObject, dTurn, gameObject.transform.localPosition - new Vector3(1f, 0f, 0f));

                //三張平移時候
                GameObject objHall2nd = arryHalls[1] as GameObject;
                // Mirror case: once the right hall's world x drops below 0, the left hall jumps
                // one width beyond it and moves to the end of the list. Index 0 is again the left
                // hall.
                if (objHall2nd.transform.position.x < 0f)
                {
                    GameObject objHall3nd = arryHalls[0] as GameObject;
                    objHall3nd.transform.position = objHall2nd.transform.position + new Vector3(10.96f, 0f, 0f);
                    arryHalls.Remove(objHall3nd);
                    arryHalls.Add(objHall3nd);
                }
                
                break;
        }

        if (tpTrun != null) {
            // When the tween finishes, CompletedTurn stops the main character's walk.
            EventDelegate.Add(tpTrun.onFinished, CompletedTurn);
        }
    }

	/// <summary>
	/// 變換天空
	/// </summary>
	public void ChangeWeather(string weather) {
		
		Debug.Log("HallLoop.變換天空..........." + weather);

        //創建大廳換背景
        if (arryHalls != null) {
            // Builds new halls at the old halls' local positions, using the weather's sprite, e.g.
            // "Town/Sunny/Hall". The old halls are not destroyed here; those with a TownSky
            // component get DisappearSky(null).
            ArrayList arryNewHalls = new ArrayList();
            for (int i = 0; i < arryHalls.Count; i++)
            {
                GameObject objHall = arryHalls[i] as GameObject;
                GameObject objNewHall = UnityEngine.Object.Instantiate(prefabHall) as GameObject;
                objNewHall.transform.parent = gameObject.transform;
                objNewHall.transform.localPosition = objHall.transform.localPosition;
                arryNewHalls.Add(objNewHall);

                //改大廳
                SpriteRenderer spRenderer = objNewHall.GetComponent<SpriteRenderer>();
                if (spRenderer != null) {
                    spRenderer.sprite = Resources.Load("Town/" + weather + "/Hall", typeof(Sprite)) as Sprite;
                }

                //換背景天空
                TownSky townSky = objHall.GetComponent<TownSky>();
                if (townSky != null)
                {
                    townSky.DisappearSky(null);
                }
            }

            //全部刪除舊有大廳
            arryHalls.Clear();
            // Replacing the list means later turns reorder only the new halls.
            arryHalls = arryNewHalls;
        }
	}

    //完成平移
    private void CompletedTurn() {
        // Skipped when no UiTown instance exists.
        if (UiTown.uiTown != null) {
            UiTown.uiTown.MainRoleStopWalk();
        }
    }
}
