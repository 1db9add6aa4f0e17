/*
 * In the Room scene, Start picks one random entry from BaseAIGift.arryGifts and turns this object
 * into it: it plays the entry's sound, shows its picture, scales and places it, and may make it
 * bob or spin. With no entries, or in any other scene, gift stays null and the object destroys
 * itself. The click handler reads gift, so it only works after Start has run. A click rolls a
 * count, shows reward visuals, tallies each item through Save2GiftSummary, saves one RewardObject
 * built from the tallies plus fixed extras, and then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class GiftAppear : MonoBehaviour
{
	private BaseAIGift gift = null;
	/// <summary>
	/// Created on first use by Save2GiftSummary and holds one GiftSummary per distinct type and id
	/// pair; ClickGift turns it into reward items.
	/// </summary>
	private ArrayList arryGiftSummary = null;
	private class GiftSummary{
		public string itemType;
		public string itemId;
		public int total;
	}
	// Use this for initialization
	void Start ()
	{
		switch(Application.loadedLevelName)
		{
			case "Room":
				if(BaseAIGift.arryGifts != null && BaseAIGift.arryGifts.Count > 0){
					// The integer Range leaves out its upper bound, so it gives 0..1002 before the
					// modulo; with 3 gifts, a roll of 1000 gives 1000 % 3 = 1.
					int index = UnityEngine.Random.Range(0, 1003) % BaseAIGift.arryGifts.Count;
			           gift = (BaseAIGift)BaseAIGift.arryGifts[index];
				}
				break;
		}
		
		
		
		if(gift != null){
			
			EnjoySound.AddSound(EnjoySound.SoundType.SoundEnvironment,gift.sound ,1);
			
			BoxCollider coll = GetComponent<BoxCollider>();
			
			UITexture giftTexture = GetComponent<UITexture>();
			// The widget and the BoxCollider both take the texture's pixel size, so the click area
			// matches the picture; the collider is 5 deep. With no picture, the texture is cleared
			// and the collider keeps its size.
			if(gift.pic != null && gift.pic.Length > 0){
			    Texture2D demoImg = Resources.Load("Room/"+gift.pic) as Texture2D;
			    giftTexture.mainTexture = demoImg;
			    giftTexture.width = demoImg.width;
			    giftTexture.height = demoImg.height;
			    coll.size = new Vector3(demoImg.width,demoImg.height,5);
			}else{
				giftTexture.mainTexture = null;
			}
			// scale is stored as a percent: 50 gives 0.5 on x and y, while z stays 1.
			float scaleR = gift.scale / 100f;
			gameObject.transform.localScale = new Vector3(scaleR,scaleR,1f);
			
			// Each Vector4 is an area: x..z bounds the horizontal position and y..w the vertical
			// one, and equal bounds pin that axis. For example (10,20,10,60) gives x = 10 and a
			// random y from 20 to 60.
			if(gift.arryPos != null && gift.arryPos.Length > 0){
				int index = 0;
				if(gift.arryPos.Length >1){
				    index = UnityEngine.Random.Range(0, 1031);
					index %= gift.arryPos.Length;
				}
				Vector4 vPos = gift.arryPos[index];
				float x = vPos.x == vPos.z ? vPos.x:UnityEngine.Random.Range(vPos.x,vPos.z);
				float y = vPos.y == vPos.w ? vPos.y:UnityEngine.Random.Range(vPos.y,vPos.w);
				
				gameObject.transform.localPosition = new Vector3(x,y,0);
			}
			
			// floating 1 ping-pongs 5 units below and above the placed position over 1 second; 2
			// adds a Spin of a quarter turn per second about z; any other value leaves the gift
			// still. This must follow placement because it reads localPosition.
			switch(gift.floating){
				case 1:
					Vector3 pos1 = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y  - 5f,0);
						                       
			        Vector3 pos2 = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y  + 5f,0);
						                       
			        TweenPosition tp = TweenPosition.Begin(gameObject, 1.0f, pos2);
			        tp.from = pos1;
			        tp.style = UITweener.Style.PingPong;
					break;
				case 2:
					Spin sp = gameObject.AddComponent<Spin>();
			        sp.rotationsPerSecond = new Vector3(0, 0, 0.25f);
					break;
					
			}
			
			UIButton btn = GetComponent<UIButton>();
			// true makes the handler one-shot, so one gift can be collected only once.
			EventDelegate.Add(btn.onClick, ClickGift, true);
		}else{
			NGUITools.Destroy(gameObject);
		}
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void ClickGift()
	{
		// giftId may be a comma-separated list; with more than one id, each unit draws its own id
		// at random.
		string[] arry = gift.giftId.Split(new char[]{','});
		// The integer Range leaves out max: min 1, max 4 gives 1, 2 or 3.
		int cnt = UnityEngine.Random.Range(gift.min, gift.max);
		
		if(arry.Length > 1){   ///隨機取要贈贈非一種物品
			// Each unit gets a random offset of -25..24 and a JumpReward delayed 0.3 s * i. Units
			// are tallied one at a time, so repeated ids merge into one total.
			for(int i = 0; i < cnt ; i++){
			    int seed = UnityEngine.Random.Range(0, 2005);
			    seed %= arry.Length;
			    float xPush = UnityEngine.Random.Range(-25, 25);
			    float yPush = UnityEngine.Random.Range(-25, 25);
				switch(Application.loadedLevelName)
				{
					case "Room":
						UiRoom.uiRoom.JumpReward(gameObject.transform.localPosition + new Vector3(xPush,yPush,0),
					                               gift.giftType, arry[seed], 0.3f * i);
						break;
					
				}
				Save2GiftSummary(gift.giftType,arry[seed], 1); 
			}
		}else{   //////贈送一種物品
			// AP, Coin and Gem go to AddPlayerVar in a single call with the whole count; any other
			// id spawns cnt separate JumpReward visuals. Both paths tally cnt once below.
			switch(arry[0]){
				case "AP":
				case "Coin":
				case "Gem":
					switch(Application.loadedLevelName)
					{
						case "Room":
						    UiMainMenu.uiMenu.AddPlayerVar(gameObject.transform.localPosition, gameObject.transform.parent.gameObject, arry[0],cnt, null);
						    break;
					}
					break;
				default:
				    for(int i = 0; i < cnt ; i++){
				        float xPush = UnityEngine.Random.Range(-25, 25);
				        float yPush = UnityEngine.Random.Range(-25, 25);
						switch(Application.loadedLevelName)
						{
							case "Room":
						        UiRoom.uiRoom.JumpReward(gameObject.transform.localPosition + new Vector3(xPush,yPush,0),
					                                   gift.giftType, arry[0], 0.3f * i);
							    break;
							
						}
				    }
					break;
			}
			Save2GiftSummary(gift.giftType,arry[0], cnt); 
		}
		
		
		//==========開始收禮物的請求
		if(arryGiftSummary != null){
			// Tallies become reward items, and the saved object always gets one "Ach1401"
			// achievement item as well.
			RewardObject rewardObject = new RewardObject();
			for(int i = 0 ;i < arryGiftSummary.Count; i++){
				GiftSummary summary = (GiftSummary) arryGiftSummary[i];
				rewardObject.PushRewardItem(summary.itemType, summary.itemId, summary.total, null);
			}
			rewardObject.PushRewardItem("ACHIEVE", "Ach1401", 1, null);
			// Missions returned by the progress rule are added to the same reward, and the UI
			// singletons are refreshed only when they exist.
			ArrayList progUpdates = BaseMission.AddProgressByRule("撿東西",1,null,null);
			if(progUpdates != null && progUpdates.Count > 0){
				for(int i=0 ; i<progUpdates.Count ; i++){
					BaseMission prog = progUpdates[i] as BaseMission;
					rewardObject.PushMissionProgress(prog);
				}

				if(UiMissionIcons.uiMissionIcons != null){
					BaseMission.UpdateStatusProgress(false);
					UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
				}

				if(UiQuickLaunch.uiQuickLaunch != null){
					UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum(true);
				}
				
			}
			    // No callback is given, so the sound and destruction below do not wait for the
			    // save result.
			    Save2DB.SaveRewardObject("ClickGift",false,rewardObject.arryItems, null, false, null);
			
		}
		
		
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Present_achieved" ,1);
		
		NGUITools.Destroy(gameObject);
	}
	
	/// <summary>
	/// Searches the list in order for a matching type and id and adds cnt to that total, or else
	/// appends a new entry. Two calls with ("A","x",1) leave one entry with total 2.
	/// </summary>
	void Save2GiftSummary(string giftType, string giftId, int cnt)
	{
		if(arryGiftSummary == null){
			arryGiftSummary = new ArrayList();
		}
		bool isIn = false;
		for(int i=0 ;i < arryGiftSummary.Count; i++){
			GiftSummary summary = (GiftSummary) arryGiftSummary[i];
			if(summary.itemType == giftType && summary.itemId == giftId){
				summary.total += cnt;
				isIn = true;
				break;
			}
		}
		if(isIn == false){
			GiftSummary summary = new GiftSummary();
			summary.itemType = giftType;
			summary.itemId = giftId;
			summary.total = cnt;
			arryGiftSummary.Add(summary);
		}
	}
}
