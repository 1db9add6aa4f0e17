/*
 * Shows one score milestone in a reward list and handles claiming it. OpenGui binds a
 * BaseBillboardReward, picks a background, swaps in its preview picture, caches child widgets and
 * lets UpdateRewardStatus choose between claimed (stamp), claimable (button) and not ready.
 * Milestones are claimed in list order. A claim runs ClickReward, then the confirm popup,
 * ConfirmReward building and saving a RewardObject, CompletedReward stamping and telling UiRank
 * about the next row, and CompletedStamp possibly playing a story that ends in
 * CompletedReadMassageStory reloading the scene.
 */
using UnityEngine;
using System;

public class RankRewardItem : MonoBehaviour
{
	private BaseBillboardReward rewardData = null;
	
	private UITexture Stamp = null;
	private UITexture BtnReward = null;
	private UITexture NoReward = null;
	private UILabel LabelReward = null;
	/// <summary>
	/// Static, so it is shared by every row: while any claim is in progress, no row accepts
	/// another. Any row's OpenGui resets it.
	/// </summary>
	private static bool isStamping = false;
	
	/// <summary>
	/// serial indexes BaseBillboardReward.arryRewards to find the previous milestone; showSerial is
	/// the display position, used for background parity and for UiRank.
	/// </summary>
	private int serial = 0;
	private int showSerial = 0;
	private Texture2D demoImg = null;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void OpenGui(int serial, bool isEnd,BaseBillboardReward reward, int showSerial)
	{
		this.serial = serial;
		this.showSerial = showSerial;
		isStamping = false;
		rewardData = reward;
		
		//=====判斷背景的顯示
		UITexture bg = GetComponent<UITexture>();
		// Odd showSerial uses Frame02 and even uses Frame01; isEnd picks the _End variant of
		// either.
		if(showSerial % 2 == 1){
			if(isEnd){
				bg.mainTexture = Resources.Load<Texture2D>("Ui/Common/UI_Base_Frame02_End");
			}else{
				bg.mainTexture = Resources.Load<Texture2D>("Ui/Common/UI_Base_Frame02");
			}
		}else{
			if(isEnd){
				bg.mainTexture = Resources.Load<Texture2D>("Ui/Common/UI_Base_Frame01_End");
			}else{
				bg.mainTexture = Resources.Load<Texture2D>("Ui/Common/UI_Base_Frame01");
			}
		}
		
		UILabel labelName = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelName");
		UILabel labelBeat = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelBeat");
		
		UITexture picture = EnjoyGameObject.GetComponent<UITexture>(gameObject,"Picture");
		
		// The previous preview is freed before loading a new one, so reopening a row does not keep
		// the old texture; OnDestroy frees the last one.
		EnjoyAsset.DestroyTexture(demoImg);
		demoImg = EnjoyAsset.GetDemoPictureById(reward.rewardType, reward.rewardId);
		picture.mainTexture = demoImg;
		Stamp = EnjoyGameObject.GetComponent<UITexture>(picture.gameObject, "Stamp");
		
		BtnReward = EnjoyGameObject.GetComponent<UITexture>(gameObject, "BtnReward");
		NoReward = EnjoyGameObject.GetComponent<UITexture>(BtnReward.gameObject,"NoReward");
		LabelReward = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelReward");
		
		labelBeat.text = rewardData.score.ToString();
		
		UIButton btn = GetComponent<UIButton>();
		EventDelegate.Add(btn.onClick, ClickReward);
		
		BaseParameters.CommonItemData commonData = BaseParameters.GetCommonItemData(rewardData.rewardType, rewardData.rewardId);
		if(commonData != null){
			labelName.text = commonData.name; 
		}else{
			Debug.LogWarning("RankRewardItem.找不到物品資料..........."+rewardData.rewardType+","+rewardData.rewardId);
			labelName.text = string.Empty;
		}
		// A count above 1 is appended to the name, e.g. " x3".
		if(rewardData.rewardCount > 1){
			labelName.text = labelName.text + " x"+rewardData.rewardCount;
		}
		UpdateRewardStatus(false);
		
		
	}
	
	
	public void UpdateRewardStatus(bool isNewReward = false)
	{
		// A milestone counts as claimed when storage holds a "MASSAGE" item keyed by its score
		// string, the same key ConfirmReward pushes.
		if(Storage.GetStorageCount("MASSAGE", rewardData.score.ToString()) > 0){  /////This reward has been free.
			Stamp.enabled = true;
			BtnReward.enabled = false;
			NoReward.enabled = false;
			LabelReward.gameObject.SetActive(false);
			
			if(isNewReward){
				Stamp.transform.localScale = new Vector3(3.0f,3.0f,1);
				TweenScale ts = TweenScale.Begin(Stamp.gameObject, 0.5f,new Vector3(1.0f,1.0f,1));
				EventDelegate.Add(ts.onFinished,CompletedStamp);
			}
			
		}else{
			
			//=======判斷前一個是不是已經顯示“領取”這個按鈕
			bool isThisReward = false;
			// The first entry has no predecessor; for serial 2, entry 1's score key must already
			// be claimed.
			if(serial == 0){   /////////It's first.
				isThisReward = true;
			}else{
				BaseBillboardReward preReward =  BaseBillboardReward.arryRewards[serial-1] as BaseBillboardReward;
				isThisReward = Storage.GetStorageCount("MASSAGE", preReward.score.ToString()) > 0;
			}
			// Claimable needs both the predecessor claimed and the player's score at or above this
			// milestone's score.
			if(isThisReward == true && BaseBillboardReward.GetMyScore() >= rewardData.score){   ///////It's ready for reward.
				Stamp.enabled = false;
				BtnReward.enabled = true;
				NoReward.enabled = false;
				LabelReward.text = AllTag.ButtonReward;
				
			}else{   /////It's no ready for reward.
				Stamp.enabled = false;
				BtnReward.enabled = false;
				NoReward.enabled = true;
				LabelReward.text = AllTag.ButtonNotFinished;
			}
			
		}
	}
	
	void ClickReward()
	{
		// A click proceeds only when no claim is in progress, this milestone is unclaimed and its
		// button is showing; the score is then checked again.
		if(isStamping == false && Storage.GetStorageCount("MASSAGE", rewardData.score.ToString()) <= 0 && BtnReward.enabled){
			
			if(BaseBillboardReward.GetMyScore() >= rewardData.score){
			
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button" ,1);
				
				string rewardName = string.Empty;
				BaseParameters.CommonItemData commonData = BaseParameters.GetCommonItemData(rewardData.rewardType, rewardData.rewardId);
				if(commonData != null){
					rewardName = AllTag.MassageRewardConfirmContent.Replace("#item#", commonData.name); 
				}else{
					rewardName = AllTag.MassageRewardConfirmContent.Replace("#item#", string.Empty);
					Debug.LogWarning("UpdateRewardStatus.找不到物品資料...."+rewardData.rewardType+","+rewardData.rewardId);
				}
				
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.MassageRewardConfirmSubject,
								rewardName,
								AllTag.ButtonOK, AllTag.ButtonCancel,ConfirmReward);
			}
			
		}
	}
	
	void ConfirmReward(int sel)
	{
		if(sel == 1){
			// Set before the save so further clicks on any row are blocked until the stamp or
			// story finishes.
			isStamping = true;
			
		    //=======開始做領取物品的請求
		    RewardObject rewardObject = new RewardObject();
		    rewardObject.PushRewardItem("MASSAGE", rewardData.score.ToString(), 1, null);
			
		    //=====開始拉出所有物品來新增
		    RewardObject.REWARD_SATAUS gfitStatus = RewardObject.REWARD_SATAUS.Normal; 
			// Every entry with the same score is granted together, so one milestone can hold
			// several items. Once a push returns Gift, later results are not kept, and the save
			// receives that status as a flag.
			if(BaseBillboardReward.arryRewards != null){
				for(int i = 0 ; i < BaseBillboardReward.arryRewards.Count ; i++){
					BaseBillboardReward tmp = BaseBillboardReward.arryRewards[i] as BaseBillboardReward;
					if(tmp.score == rewardData.score){
						if(gfitStatus == RewardObject.REWARD_SATAUS.Gift){
							rewardObject.PushRewardItem(tmp.rewardType, tmp.rewardId, tmp.rewardCount, null);
						}else{
						    gfitStatus = rewardObject.PushRewardItem(tmp.rewardType, tmp.rewardId, tmp.rewardCount, null);
						}
						
						// For story rewards, a missing album is created with status 10 if the
						// event is known, and an existing album with status 0 or less is raised to
						// 10; either change goes into the reward.
						if(tmp.rewardType == "EVENT" || tmp.rewardType == "EPISODE"){
							Album album = Album.GetAlbumByEventId(tmp.rewardId);
							if(album == null){
								BaseEvent ev = BaseEvent.GetEventById(tmp.rewardId, BaseGacha.arryEvents);
								if(ev != null){
									album = new Album();
									album.storyId = ev.storyId;
									album.eventId = tmp.rewardId;
									album.selections = 0;
									album.status = 10;
									Album.arryAlbums.Add(album);
									rewardObject.PushRewardAlbum(album);
								}
							}else if(album.status <= 0){
								album.status = 10;
								rewardObject.PushRewardAlbum(album);
							}
						}
					}
				}
			}
			
			Save2DB.SaveRewardObject("MassageRank", gfitStatus == RewardObject.REWARD_SATAUS.Gift,rewardObject.arryItems, CompletedReward, true, null);
		}
	}
	
	void CompletedReward(int resultCode, string descript)
	{
		// Only resultCode 1 redraws the row with the stamp animation; other codes leave it
		// unchanged.
		if(resultCode == 1){
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Cake_appear" ,1);
			
			UpdateRewardStatus(true);
			if(UiRank.uiRank != null){
				// Passes the next display position so the following row can be refreshed.
				UiRank.uiRank.UpdateStatus(showSerial + 1);
			}
			
			
		}
	}
	
	
	void CompletedStamp()
	{
		// For story rewards, the current scene is recorded so it can be reloaded after the story,
		// with eventVer defaulting to 1 when the event is not found. Other rewards just release
		// the claim lock.
		if(rewardData.rewardType == "EVENT" || rewardData.rewardType == "EPISODE"){
			UiRank.fromWhere2Rank = Application.loadedLevelName;
			int eventVer = 1;
			BaseEvent ev = BaseEvent.GetEventById(rewardData.rewardId, BaseGacha.arryEvents);
			if(ev != null){
				eventVer = ev.eventVer;
			}
	        UiTalk.CallStory(true, "Gacha/Story/"+ rewardData.rewardId,CompletedReadMassageStory,null,rewardData.rewardId,eventVer);
		}else{
		    isStamping = false;
		}
		
	}
	
	/// <summary>
	/// Static, and called when the story ends. It releases the lock and, when a scene was recorded,
	/// resets the touch score, sets the room entry source, sets Town's Billboard flags if needed
	/// and reloads that scene.
	/// </summary>
	static void CompletedReadMassageStory()
	{
		isStamping = false;
		if(UiRank.fromWhere2Rank != null){
			UiTouchLive2d.clearTouchScore();
			UiRoom.fromWhere = UiRoom.FromWhere.FromGameTouch;
			UiMainRoom.fromWhere = UiRoom.FromWhere.FromGameTouch;
			switch(UiRank.fromWhere2Rank)
			{
				case "Town":
					UiTown.willOpenUi = "Billboard";
					UiTown.showNewScore = 0;
				    Debug.Log("UiTown.showNewScore.1========"+UiTown.showNewScore);
					break;
			}
		    Global.EnjoyLoadLevel(UiRank.fromWhere2Rank);
		}
	}
	
	void OnDestroy()
	{
		EnjoyAsset.DestroyTexture(demoImg);
	}
}
