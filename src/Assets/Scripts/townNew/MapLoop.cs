/*
 * Shows the town as a wheel of road segments under the scene object "02_House", each segment
 * carrying a house sprite. OpenGui sets the starting house index and an empty road list.
 * ChangeWeather, which does nothing before OpenGui, builds three roads for the houses at
 * mapIndex-1, mapIndex and mapIndex+1. TurnDirection adds a fourth road two slots out, rotates the
 * wheel by turnAngle and steps mapIndex with wrap-around. CompletedTurn then resets the rotation,
 * shifts each road's content back one slot and deletes the spare road. turnDir, mapIndex and
 * nowWeather carry state between these calls.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 
///    小鎮地圖迴圈腳本 20151021
///    2015/12/15
/// 
/// </summary>
public class MapLoop : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance, for access from other scripts.
	/// </summary>
	public static MapLoop mapLoop;

	public GameObject prefabRoad;
    public GameObject prefabHouse00_Windmill; //風車
    public GameObject prefabLandLeft_Balloon; //熱氣球
    public GameObject prefabButterfly; //蝴蝶
    public GameObject prefabTop3Player;

	//道路現在陣列
	public ArrayList arryRoadLoop;
	//天氣
	private string nowWeather;
    //現在第幾個
    public int mapIndex;
	//旋轉角度
	private float turnAngle = 40f;
    /// <summary>
    /// Remembered by TurnDirection so that CompletedTurn knows which end of arryRoadLoop to trim.
    /// </summary>
    private string turnDir;

    /// <summary>
    /// Holds only the most recently created top player sprite, because each house with a TownTop3
    /// overwrites it. RemoveSubObject destroys that one.
    /// </summary>
    private SpriteRenderer spTop3Player;

    //臨時的道路
    private GameObject objRoadTemp;

    /// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		mapLoop = this;
	}
		
	// Use this for initialization
	void Start () {
	}
	
	public void OpenGui(string weather) {
        // Starts the wheel on the house the player came from.
        mapIndex = BaseTownHouse.GetHouseIndex(UiTown.fromWhere);
        arryRoadLoop = new ArrayList();
		nowWeather = weather;
	}

	/// <summary>
	/// Slot i runs from -2 to 2. Slot 0 sits straight above at (0, 13.34). Each slot away from it
	/// is rotated a further 40 degrees: -1 and 1 are rotated ±40 at (±8.57, 10.22), and -2 and 2
	/// are rotated ±80 at (±13.14, 2.32). Any other i falls back to the slot 0 position without the
	/// sorting bump.
	/// </summary>
	private GameObject CreateRoad(int i){
		GameObject objHostHouse = GameObject.Find("02_House");
		GameObject objRoad = UnityEngine.Object.Instantiate(prefabRoad) as GameObject;
        objRoad.transform.parent = objHostHouse.transform;
		float dx = 0;
        float dy = 13.34f + 0f;
        objRoad.name = "Road" + nowWeather;
		SpriteRenderer spChildRoad = EnjoyGameObject.GetComponent<SpriteRenderer>(objRoad, "Road");
        switch(i)
		{
			case -2:dx = 13.13734f; dy = 2.316466f; objRoad.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -turnAngle*2)); break;
			// Slots -1, 0 and 1 raise the child "Road" renderer's sortingOrder by one, so the two
			// outer slots draw beneath them.
			case -1:dx = 8.574786f; dy = 10.21903f; objRoad.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -turnAngle)); spChildRoad.sortingOrder = spChildRoad.sortingOrder+1; break;
			case 0:spChildRoad.sortingOrder = spChildRoad.sortingOrder+1; break;
			case 1:dx = -8.574786f; dy = 10.21903f; objRoad.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, turnAngle)); spChildRoad.sortingOrder = spChildRoad.sortingOrder+1; break;
			case 2:dx =  -13.13734f; dy = 2.316466f; objRoad.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, turnAngle*2)); break;
		}
        objRoad.transform.localPosition = new Vector3(dx, dy, 0);
        
		return objRoad;
	}

	private void CreateRoadHouse(GameObject objNew, string weather, BaseTownHouse houseData){
		SpriteRenderer spRenderer = EnjoyGameObject.GetComponent<SpriteRenderer>(objNew, "Road");
		// The road sprite is swapped only when its renderer is enabled. A disabled road keeps its
		// current sprite.
		if (spRenderer != null && spRenderer.enabled == true) {
            spRenderer.sprite = Resources.Load("Town/" + weather + "/Road", typeof(Sprite)) as Sprite;
		}
		// The house child is scaled by 1.41. Offsets for the house's children are divided by this
		// value so they land at the intended distance after scaling, e.g. 1.75 / 1.41 ≈ 1.24 local
		// becomes 1.75.
		float scale = 1.41f;
		SpriteRenderer spChildHouse = EnjoyGameObject.GetComponent<SpriteRenderer>(objNew, "House");
		if (spChildHouse != null) {
            spChildHouse.sprite = Resources.Load("Town/" + weather + "/" + houseData.housePath, typeof(Sprite)) as Sprite;
            spChildHouse.transform.localScale = new Vector3(scale, scale, 1f);
            GameObject objAdd = null;
            switch (houseData.housePath)
            {
                case "House00":
                    //風車
                    GameObject objFind = GameObject.Find("House00_Windmill");
                    if (objFind != null)
                    {
                        objAdd = objFind;
                        objAdd.transform.parent = spChildHouse.transform;
                    }
                    else
                    {
                        objAdd = UnityEngine.Object.Instantiate(prefabHouse00_Windmill) as GameObject;
                        objAdd.transform.parent = spChildHouse.transform;
                        objAdd.transform.localPosition = new Vector3(1.75f / scale, 5.43f / scale, 0f);
                        objAdd.name = "House00_Windmill";
                    }

                    SpriteRenderer spAdd = objAdd.GetComponent<SpriteRenderer>();
                    if (spAdd != null)
                    {
                        spAdd.sprite = Resources.Load("Town/" + weather + "/House00_Windmill", typeof(Sprite)) as Sprite;
                    }

                    break;
                case "LandLeft":
                    //熱氣球
                    objFind = GameObject.Find("LandLeft_Balloon");
                    if (objFind != null)
                    {
                        objAdd = objFind;
                        objAdd.transform.parent = spChildHouse.transform;
                    }
                    else {
                        objAdd = UnityEngine.Object.Instantiate(prefabLandLeft_Balloon) as GameObject;
                        objAdd.transform.parent = spChildHouse.transform;
                        objAdd.transform.localPosition = new Vector3(1.83f / scale, 5.95f / scale, 0f);
                        objAdd.name = "LandLeft_Balloon";
                    }

                    spAdd = objAdd.GetComponent<SpriteRenderer>();
                    if (spAdd != null)
                    {
                        spAdd.sprite = Resources.Load("Town/" + weather + "/LandLeft_Balloon", typeof(Sprite)) as Sprite;
                    }

                    break;
            }


            #region 城市

            //資料
            TownTop3 top3 = houseData.nowTop3;

            //創造江湖第一人
            if (top3 != null)
            {
                //創造
                GameObject objTop3 = UnityEngine.Object.Instantiate(prefabTop3Player) as GameObject;
                objTop3.transform.parent = spChildHouse.transform;
                spTop3Player = objTop3.GetComponent<SpriteRenderer>();
                // Identity rotation, and a scale divided by the house scale, keep the portrait
                // upright and at prefab size even though it hangs from a rotated, enlarged house.
                objTop3.transform.localRotation = new Quaternion();
                objTop3.transform.localPosition = new Vector3(top3.picX / scale, top3.picY / scale, 0f);
                objTop3.transform.localScale = objTop3.transform.localScale / scale;
                // The name carries the player's uid, so each portrait object is distinguishable in
                // the hierarchy.
                objTop3.name = "Top3Player_" + top3.uid;

                //圖片
                Sprite pic = EnjoyAsset.GetSprite("Town", top3.picture);
                if (spTop3Player != null)
                {
                    spTop3Player.sprite = pic;
                }
            }
            #endregion
		}
	}

    /// <summary>
    /// 移除子物件
    /// </summary>
    private void RemoveSubObject(GameObject objHouse, string subName){
        // Finds every descendant at any depth. All except the house itself and any child named
        // subName are destroyed, including children nested inside the kept one.
        Transform[] trsChilds = objHouse.GetComponentsInChildren<Transform>();
        if (trsChilds != null && trsChilds.Length > 0) {
            for (int i = 0; i < trsChilds.Length; i++) {
                if (trsChilds[i].name == objHouse.name) continue;
                if (trsChilds[i].name != subName) {
                    GameObject.Destroy(trsChilds[i].gameObject);
                }
            }
        }

        //移除江湖第一人的影響
        if (spTop3Player != null) {
            GameObject.Destroy(spTop3Player.gameObject);
            spTop3Player = null;
        }
    }
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Returns the houseId now in the centre, or null when "Role00SD" or its RoleSD component is
	/// missing; in that case nothing moves.
	/// </summary>
	public string TurnDirection(string dir, float dTurn) {
		GameObject objHostHouse = GameObject.Find("02_House");
		TweenRotation trTrun = null;

        GameObject objCharacter = GameObject.Find("Role00SD");
        if (objCharacter != null) {
            RoleSD roleSD = objCharacter.GetComponent<RoleSD>();
            if (roleSD != null) { 
                turnDir = dir;
                switch (dir)
                {
                    case "BtnLeft":
                        //地圖
                        //新地圖加載
                        GameObject objNew = CreateRoad(2);
                        // Builds the road two slots to the right (slot 2) for house mapIndex + 2.
                        // Rotating the wheel by -40 then brings slot 1 to the centre, so after the
                        // turn the centre shows mapIndex + 1.
                        BaseTownHouse houseData = BaseTownHouse.GetTownHouseByIndex(mapIndex + 2);
                        houseData.nowTop3 = TownTop3.GetTop3ByHouse(houseData.houseId);
                        CreateRoadHouse(objNew, nowWeather, houseData);
                        arryRoadLoop.Add(objNew);
                        //換下個地圖
                        mapIndex++;
                        // Wraps around: with 5 houses, index 4 becomes 5 and then 0.
                        if (mapIndex >= BaseTownHouse.arryHouses.Count)
                        {
                            mapIndex = 0;
                        }
                        trTrun = TweenRotation.Begin(objHostHouse, dTurn, Quaternion.Euler(new Vector3(0f, 0f, -turnAngle)));

                        roleSD.SetRoleDir(false);

                        break;
                    case "BtnRight":
                        //地圖
                        //新地圖加載
                        objNew = CreateRoad(-2);
                        BaseTownHouse houseData2 = BaseTownHouse.GetTownHouseByIndex(mapIndex - 2);
                        houseData2.nowTop3 = TownTop3.GetTop3ByHouse(houseData2.houseId);
                        CreateRoadHouse(objNew, nowWeather, houseData2);
                        // Inserted at the front so the list stays ordered from slot -2 to slot 1.
                        // The wheel turns +40, and mapIndex 0 wraps to Count - 1.
                        arryRoadLoop.Insert(0, objNew);
                        //換下個地圖
                        mapIndex--;
                        if (mapIndex < 0)
                        {
                            mapIndex = BaseTownHouse.arryHouses.Count - 1;
                        }
                        trTrun = TweenRotation.Begin(objHostHouse, dTurn, Quaternion.Euler(new Vector3(0, 0, turnAngle)));

                        roleSD.SetRoleDir(true);
                        break;
                }

                //開始鏡頭轉換和角色動畫
                if (trTrun != null) {
                     // Walking plays until the rotation tween ends, when CompletedTurn switches to
                     // idle.
                     roleSD.ChangeMotion("walk", true, null, true);

                     EventDelegate.Add(trTrun.onFinished, CompletedTurn);
                }

                // mapIndex has already been stepped here, so this reports the house arriving in
                // the centre.
                BaseTownHouse houseDataShow = BaseTownHouse.arryHouses[mapIndex] as BaseTownHouse;
                if (houseDataShow != null) {
                    return houseDataShow.houseId;
                }
            }
        }
        return null;
	}

    //完成旋轉
    private void CompletedTurn() {
        GameObject objCharacter = GameObject.Find("Role00SD");
        RoleSD roleSD = objCharacter.GetComponent<RoleSD>();
        roleSD.ChangeMotion("idle01", false, null, true);

        //停止時給資訊
        UiTown.uiTown.ComplededBye();

        GameObject objHostHouse = GameObject.Find("02_House");
        // Snaps the wheel back to zero rotation. The shifts below rehang each road's content on
        // the neighbouring road object, so what is on screen stays in place.
        objHostHouse.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        //刪除舊的地圖
        GameObject objDelete = null;
        switch (turnDir) {
            case "BtnLeft":
                // The house and road of slot -1 have rotated off screen, so they are destroyed
                // first.
                GameObject obj0 = arryRoadLoop[0] as GameObject;
                SpriteRenderer sp0 = EnjoyGameObject.GetComponent<SpriteRenderer>(obj0, "House");
                UnityEngine.Object.Destroy(sp0.gameObject);
                SpriteRenderer sp00 = EnjoyGameObject.GetComponent<SpriteRenderer>(obj0, "Road");
                UnityEngine.Object.Destroy(sp00.gameObject);

                // Moves only direct SpriteRenderer children of road i+1 onto road i, preserving
                // their local pose. Example: with list slots [-1, 0, 1, 2], the content of slot 0
                // moves to slot -1 and the content of slot 2 moves to slot 1. The emptied slot-2
                // object is then removed.
                for (int i = 0; i < arryRoadLoop.Count - 1; i++)
                {
                    GameObject obj1 = arryRoadLoop[i] as GameObject;
                    GameObject obj2 = arryRoadLoop[i + 1] as GameObject;
                    SpriteRenderer[] sps1 = obj2.GetComponentsInChildren<SpriteRenderer>();
                    for (int j = 0; j < sps1.Length; j++) {
                        if (sps1[j].transform.parent == obj2.transform) {
                            Vector3 pos11 = sps1[j].transform.localPosition;
                            Quaternion rol11 = sps1[j].transform.localRotation;
                            sps1[j].transform.parent = obj1.transform;
                            sps1[j].transform.localRotation = rol11;
                            sps1[j].transform.localPosition = pos11;
                        }
                    }
                }

                //取得刪除的對象
                objDelete = arryRoadLoop[arryRoadLoop.Count - 1] as GameObject;
                break;
            case "BtnRight":
                // Mirror of BtnLeft: the content of slot 1 is destroyed, content shifts up one
                // slot, and the emptied front object is removed.
                GameObject objz0 = arryRoadLoop[arryRoadLoop.Count - 1] as GameObject;
                SpriteRenderer saz0 = EnjoyGameObject.GetComponent<SpriteRenderer>(objz0, "House");
                UnityEngine.Object.Destroy(saz0.gameObject);
                SpriteRenderer saz00 = EnjoyGameObject.GetComponent<SpriteRenderer>(objz0, "Road");
                UnityEngine.Object.Destroy(saz00.gameObject);

                for (int i = arryRoadLoop.Count - 1; i > 0; i--)
                {
                    GameObject objz1 = arryRoadLoop[i] as GameObject;
                    GameObject objz2 = arryRoadLoop[i - 1] as GameObject;
                    SpriteRenderer[] saz1 = objz2.GetComponentsInChildren<SpriteRenderer>();
                    for (int j = 0; j < saz1.Length; j++) {
                        if (saz1[j].transform.parent == objz2.transform) {
                            Vector3 pos11 = saz1[j].transform.localPosition;
                            Quaternion rol11 = saz1[j].transform.localRotation;
                            saz1[j].transform.parent = objz1.transform;
                            saz1[j].transform.localRotation = rol11;
                            saz1[j].transform.localPosition = pos11;
                        }
                    }
                }

                //取得刪除的對象
                objDelete = arryRoadLoop[0] as GameObject;
                break;
	}
        Debug.Log("移除沒用的道路............" + objDelete);
        if (objDelete != null) {
            // The spare road's children, the object itself and its list entry are all removed,
            // leaving three roads.
            EnjoyGameObject.DestroyChildren(false, objDelete);
            arryRoadLoop.Remove(objDelete);
            UnityEngine.Object.Destroy(objDelete);
        }

    }

	/// <summary>
	/// 變換天空
	/// </summary>
	public void ChangeWeather(string weather) {
		
		Debug.Log("MapLoop.變換天空..........." + weather);
		
		// Stored so that roads created in later turns use this weather's sprites.
		nowWeather = weather;
		
		//創建地圖
        if (arryRoadLoop != null)
        {
            ArrayList arryNewTown = new ArrayList();

            // Builds three fresh roads for slots -1, 0 and 1, each with the house at mapIndex + i
            // and that house's current top player.
            for (int i = -1; i <= 1; i++)
            {
                GameObject objNew = CreateRoad(i);
                BaseTownHouse houseData = BaseTownHouse.GetTownHouseByIndex(mapIndex + i);
                houseData.nowTop3 = TownTop3.GetTop3ByHouse(houseData.houseId);
                CreateRoadHouse(objNew, nowWeather, houseData);
                arryNewTown.Add(objNew);
            }

            for (int i = 0; i < arryRoadLoop.Count; i++)
            {
                GameObject objRoad = arryRoadLoop[i] as GameObject;

                // The old roads are not destroyed here. Those with a TownSky component get
                // DisappearSky("House"), and the list then holds only the new roads.
                TownSky townSky = objRoad.GetComponent<TownSky>();
                if (townSky != null)
                {
                    townSky.DisappearSky("House");
                }
            }

            arryRoadLoop.Clear();
            arryRoadLoop = arryNewTown;
        }
	}

    //天氣是否正在轉換中
    public bool IsChangingWeather() {
        // Returns true when six or more TownSky components are active below this object. That
        // count is reached while old and new sets of three overlap after ChangeWeather.
        TownSky[] skys = GetComponentsInChildren<TownSky>();
        if (skys != null && skys.Length >= 6)
        {
            return true;
        }
        return false;
    }

    //目前的故事id
    public BaseTownHouse GetStoryIdByHouse() {
        // Returns the BaseTownHouse entry for the centre house, not an id.
        BaseTownHouse houseData = BaseTownHouse.arryHouses[mapIndex] as BaseTownHouse;
        if (houseData != null) {
            return houseData;
        }
        return null;
    }

	//隨機出現蝴蝶
	private void RandomButterfly(GameObject objRoad){
        // Creates two butterflies under the road, one with isUp set and one without.
        int total = 1;
        for (int i=0; i<total; i++) {
            GameObject objButterfly = UnityEngine.Object.Instantiate(prefabButterfly) as GameObject;
            objButterfly.transform.parent = objRoad.transform;
            objButterfly.name = "TownButterfly";
            TownButterfly tb = objButterfly.GetComponent<TownButterfly>();
            tb.isUp = true;
		}
       for (int i = 0; i < 1; i++)
       {
           GameObject objButterfly = UnityEngine.Object.Instantiate(prefabButterfly) as GameObject;
           objButterfly.transform.parent = objRoad.transform;
           objButterfly.name = "TownButterfly";
           TownButterfly tb = objButterfly.GetComponent<TownButterfly>();
           tb.isUp = false;
       }
	}

	//移除蝴蝶
	private void RemoveButterflys(GameObject objRoad){
		// Destroys every descendant named "TownButterfly" that has a SpriteRenderer, at any depth
		// under the road.
		SpriteRenderer[] spChilds = objRoad.GetComponentsInChildren<SpriteRenderer>();
		if (spChilds != null) {
			for (int i=0; i<spChilds.Length; i++) {
				GameObject objChild = spChilds[i].gameObject;
				if (objChild.name == "TownButterfly") {
					UnityEngine.Object.Destroy(objChild);
				}
			}
		}
	}

    public TownTop3 GetNowTop3() {
        BaseTownHouse houseData = BaseTownHouse.arryHouses[mapIndex] as BaseTownHouse;
        if (houseData != null) {
            // Returns the TownTop3 stored on the centre house the last time its road was built.
            return houseData.nowTop3;
        }
        return null;
    }
}
