/*
 * Runs the leaderboard screen and its reward list, both built from NGUI prefabs under this object.
 * OpenGui builds the page shell and starts an asset-bundle load whose callback, LoadRankingList,
 * either fetches fresh ranks through Save2DB.LoadRank or reuses the cached RankPlayer list; both
 * paths end in CompletedRank, which lays out the page with RefreashRank. Layout is top-down in
 * Contents, with each block placed at topY and topY then lowered by that block's height.
 * ClickRewardList sets pageMode to "reward" and rebuilds the page as a reward list (setAdBanner,
 * then UpdateAdBanner), and ClickClose uses pageMode to either go back to the rank page or close.
 * Claiming a top reward chains ClickRewardTop, Save2DB.SaveRewardObject, CompleteTopReward and
 * ShowTopReward, which shows one popup per queued reward.
 */
using UnityEngine;
using System.Collections;

public class UiRank : MonoBehaviour {

	/// <summary>
	/// Static handle assigned in Awake, so it points at the most recently woken instance.
	/// </summary>
	public static UiRank uiRank;
	public static string fromWhere2Rank;
	public GameObject prefabMain;
	public GameObject prefabMyScore;
	public GameObject prefabPlayer;
	public GameObject prefabRewardItem;
	public GameObject prefabAd;
	public GameObject prefabNextTime;

	private GameObject objMain;
	private UIPanel RankPanel;
	private UIScrollView scrollView;
	private GameObject Contents;
	private UiTitlePlayerInfo titleInfo;
	private UILabel LabelMyScore;
	private UILabel LabelNextTop;
	private UILabel LabelMyTop;
	private UITexture RewardCount;
	private UISprite TopStamp;
	private bool isFirst = false;
	/// <summary>
	/// Row objects handed to EnjoyScrollViewDetect; UpdateRank destroys the old rows before
	/// rebuilding the list.
	/// </summary>
	private ArrayList objArray;
	/// <summary>
	/// RankRewardItem components in display order, so UpdateStatus can index them by showSerial.
	/// </summary>
	private ArrayList arryRewardItems;
	/// <summary>
	/// Vertical layout cursor in Contents space: it starts at 0 in OpenGui and each placed block
	/// subtracts its height, so it only moves downward.
	/// </summary>
	private int topY;
	/// <summary>
	/// Either "rank" or "reward"; ClickClose and CompletedOpenGui branch on it, so it must be set
	/// before the loading callback runs.
	/// </summary>
	private string pageMode;
	/// <summary>
	/// Queue of top rewards that ShowTopReward consumes from the front, one popup at a time.
	/// </summary>
	private ArrayList arryTopReward;
	/// <summary>
	/// Cached gift texture holder; its texture is destroyed before a new one is assigned and in
	/// DestroyGui, which also nulls the reference so the next page looks it up again.
	/// </summary>
	private UITexture GiftPicture;

	void Awake(){
		uiRank = this;
	}

	void Start () {
	
	}
	
	void Update () {
	}

	/// <summary>
	/// Does not destroy an existing objMain, so callers that reopen the page (ClickClose) call
	/// DestroyGui first.
	/// </summary>
	public void OpenGui(){
	
		topY = 0;
		pageMode = "rank";
		objMain = NGUITools.AddChild(gameObject, prefabMain);
		RankPanel = EnjoyGameObject.GetComponent<UIPanel>(objMain,"pagePanel");
		UITexture topP = EnjoyGameObject.GetComponent<UITexture>(RankPanel.gameObject,"PageTop");
		// Pins the title bar to the top edge, half the screen height above the panel centre.
		topP.transform.localPosition = new Vector3(0,ScreenScale.screenHeight/2,0);
		titleInfo = EnjoyGameObject.GetComponent<UiTitlePlayerInfo>(topP.gameObject,"UiTitlePlayerInfo");
		titleInfo.OpenGui("UiRank");
		scrollView = EnjoyGameObject.GetComponent<UIScrollView>(RankPanel.gameObject,"Scroll View");
		Contents = EnjoyGameObject.getChildGameObject(scrollView.gameObject,"Contents");
		scrollView.ResetPosition();		
		// Contents starts one screen below its resting place; RefreashRank later tweens it to zero
		// so the list slides up into view.
		Contents.transform.localPosition = new Vector3(0,-ScreenScale.screenHeight,0);
		EnjoySubject enjoySubject = EnjoyGameObject.GetComponent<EnjoySubject>(RankPanel.gameObject,"EnjoySubject");
		string subject = AllTag.RankMassageSubject.Replace("#BillboardName#",BaseBillboardReward.billboardName);
		enjoySubject.OpenGui(subject);

		// Header placed at the top while loading; RefreashRank later moves this same TextureTop
		// below the score block and changes its text.
		float topH = 0;
		UITexture TextureTop = EnjoyGameObject.GetComponent<UITexture>(Contents,"TextureTop");
		TextureTop.transform.localPosition = new Vector2(0,topH);
		UILabel LabelInfo = EnjoyGameObject.GetComponent<UILabel>(TextureTop.gameObject,"LabelInfo");
		LabelInfo.text = AllTag.RankPageTop;
	
		// Registers the billboard ad picture as an "AD" asset if it is not yet known, before the
		// bundle load below starts.
		if(BaseBillboardReward.picture != null){
			BaseAdBanner adBanner = BaseAdBanner.GetAdBanner(BaseBillboardReward.picture);
			if(adBanner != null){
				EnjoyAsset asset = EnjoyAsset.GetAssetById(adBanner.picture,"AD");					
				if(asset == null){
					EnjoyAsset.AddAsset(adBanner.picture,"AD");
				}
			}
		}		
		UiLoading.loading.LoadAssetBundle(true,LoadRankingList);
	}

	/// <summary>
	/// A refetch is needed when there is no cache, or when the player's rank qualifies for an entry
	/// whose age limit has passed. Entries are checked in order and the first match wins. Example:
	/// entries {rank 10, 60 s} and {rank 100, 300 s}, own rank 50, cache 120 s old: 50 &gt; 10
	/// fails the first and 120 &lt; 300 fails the second, so the cache is kept; at 400 s the second
	/// matches and a reload runs.
	/// </summary>
	private void LoadRankingList(){

		bool needForceReload = false;
		if(RankPlayer.arryRanks == null){
			needForceReload = true;			
		}else{
			if(RankPlayer.timeLastRank != null && BaseBillboardReward.arrayRankUpdateTime != null){
				RankPlayer myRank = RankPlayer.getRankByID(Member.myMember.uid);
				// Players without a score, or with no timestamp or update table, never trigger a
				// timed refetch and reuse the cache.
				if(myRank != null && myRank.score > 0){
					int nowRank = myRank.GetNowTop();
					System.TimeSpan sp = System.DateTime.Now - (System.DateTime)RankPlayer.timeLastRank;
					Debug.Log("sp.TotalSeconds沒有更新了="+sp.TotalSeconds+"秒,自己的排名="+nowRank);
					for(int serial=0; serial < BaseBillboardReward.arrayRankUpdateTime.Count; serial++){
						BaseBillboardReward.RankUpdateTime rankUpdateTime = BaseBillboardReward.arrayRankUpdateTime[serial] as BaseBillboardReward.RankUpdateTime;
						Debug.Log("it.rank="+rankUpdateTime.rank+",it.updateSec="+rankUpdateTime.updateSec);
						if(nowRank <= rankUpdateTime.rank && sp.TotalSeconds >= rankUpdateTime.updateSec){
							needForceReload = true;
							break;
						}
					}
				}
			}
		}
		if(needForceReload){
			Save2DB.LoadRank(CompletedRank);				
		}else{
			// The cached path recomputes serial numbers, then calls the same completion handler
			// with success code 1, so both paths end in the same place.
			RankPlayer.caculateSerialNum();
			CompletedRank(1,"SUCCESS");
		}
	}

	/// <summary>
	/// Only code 1 builds the page; any other code just closes the loading screen over an empty
	/// shell. The new-score popup is shown either way, and showNewScore is zeroed afterwards so it
	/// appears only once.
	/// </summary>
	private void CompletedRank(int resultCode,string descript){

		if(resultCode == 1){
			RefreashRank();			
		}else{
			UiLoading.Ending(CompletedOpenGui);
		}
		if(UiTown.showNewScore > 0){
			string subject = AllTag.RankMassageSubject.Replace("#BillboardName#",BaseBillboardReward.billboardName);
			string content = AllTag.TouchResultContent.Replace("#now#",""+UiTown.showNewScore);
			content = content.Replace("#total#",""+BaseBillboardReward.GetMyScore());
			UiPopMsg.uiPopMsg.popUiMsg(subject,content,AllTag.ButtonOK);
			UiTown.showNewScore = 0;
		}
		Debug.Log("UiTown.showNewScore.2========"+UiTown.showNewScore);
	}

	private void RefreashRank(){
	
		// A 90-unit title bar is excluded from the 640-wide clip area, and the centre is shifted
		// down by half of it. For example, a screen height of 1136 gives scrollH 1046 and a centre
		// of y -45.
		float titleH = 90;
		float scrollH = ScreenScale.screenHeight - titleH;
		UIPanel panelView = scrollView.GetComponent<UIPanel>();
		panelView.baseClipRegion = new Vector4(0,-titleH*0.5f,640,scrollH);
		// With no rewards configured, only a "next time" label at y -250 is shown; there is no ad,
		// score block or row list.
		if(BaseBillboardReward.arryRewards == null || BaseBillboardReward.arryRewards.Count == 0){
			GameObject objNextTime = NGUITools.AddChild(Contents,prefabNextTime);
			objNextTime.transform.localPosition = new Vector3(0,-250,0);
			UILabel LabelNextTime = objNextTime.GetComponent<UILabel>();
			if(LabelNextTime != null){
				if(BaseBillboardReward.playStart != null){
					LabelNextTime.text = AllTag.RankMassageNextTime.Replace("#time#",BaseBillboardReward.playStart.ToString());
				}else{
					LabelNextTime.text = AllTag.RankMassageNextTime;
				}
			}
		}else{
			BaseAdBanner adBanner = BaseAdBanner.GetAdBanner(BaseBillboardReward.picture);
			if(adBanner != null){
				EnjoyAsset asset = EnjoyAsset.GetAssetById(adBanner.picture,"AD");					
				if(asset == null){
					EnjoyAsset.AddAsset(adBanner.picture,"AD");
				}
				GameObject objAdBanner = NGUITools.AddChild(Contents,prefabAd);
				objAdBanner.transform.localPosition = new Vector3(0,topY,0);
				AdBanner banner = objAdBanner.GetComponent<AdBanner>();
				// banner.OpenGui returns the banner's height, which lowers the cursor for the next
				// block.
				topY = topY - (int)banner.OpenGui(adBanner,640);
			}
			
			GameObject objMyScore = NGUITools.AddChild(Contents,prefabMyScore);
			objMyScore.name = "RankMyScore";
			objMyScore.transform.localPosition = new Vector3(10,topY,0);
			topY = topY - 160;
			UISprite RankTarget = EnjoyGameObject.GetComponent<UISprite>(objMyScore,"RankTarget");
			if(BaseBillboardReward.isPlaying){
				UITexture TargetPic = EnjoyGameObject.GetComponent<UITexture>(RankTarget.gameObject,"TargetPic");
				TargetPic.mainTexture = EnjoyAsset.GetTexture2D("Demo",BaseBillboardReward.roleIcon);
				
				UILabel LabelTargetType = EnjoyGameObject.GetComponent<UILabel>(RankTarget.gameObject,"LabelTargetType");
				
				// Only "cookie" and "massage" set this text; any other mode keeps the prefab's
				// text.
				switch(BaseBillboardReward.billboardMode){
				case "cookie":
					LabelTargetType.text = AllTag.RankTargetCookie;							
					break;
				case "massage":			
					LabelTargetType.text = AllTag.RankTargetMassage;
					break;
				}
			}else{
				NGUITools.Destroy(RankTarget.gameObject);
			}
			UIButton BtnRewarTop = EnjoyGameObject.GetComponent<UIButton>(objMyScore,"BtnRewarTop");
			if(BaseBillboardReward.isBlessing){
				UILabel LabelRewardTop = EnjoyGameObject.GetComponent<UILabel>(BtnRewarTop.gameObject,"LabelRewardTop");
				LabelRewardTop.text = AllTag.RankButtonRewardTop;
				EventDelegate.Add(BtnRewarTop.onClick,ClickRewardTop);
			}else{
				NGUITools.Destroy(BtnRewarTop.gameObject);
			}
			LabelMyScore = EnjoyGameObject.GetComponent<UILabel>(objMyScore,"LabelMyScore");
			LabelNextTop = EnjoyGameObject.GetComponent<UILabel>(objMyScore,"LabelNextTop");
			LabelMyTop   = EnjoyGameObject.GetComponent<UILabel>(objMyScore,"LabelMyTop");
			int score = BaseBillboardReward.GetMyScore();
			int rank  = RankPlayer.GetMyTop();
			Debug.Log("我的排名==="+rank);
			Debug.Log("我的成績==="+score);
			LabelMyScore.text = AllTag.RankMassageMyScore+score;
			// With no score, both labels show dashes; with a score, a rank of 10000 or more is
			// also shown as dashes.
			if(score <= 0){
				LabelMyTop.text = AllTag.RankMassageMyTop+"---";
				LabelNextTop.text = "---";
			}else if(score > 0){
				if(rank < 10000){
					LabelMyTop.text = AllTag.RankMassageMyTop+rank;
				}else{
					LabelMyTop.text = "---";
				}
				// Hint about the player one place ahead. Their showNum is used if it is in 1..30,
				// otherwise serialNum. The gap is their score minus ours: 1200 vs 1000 fills
				// "#score#" with 200, while a tie or lower score blanks the label.
				RankPlayer player = RankPlayer.getPreviousByID(Member.myMember.uid);
				if(player != null){
					string nowRange = AllTag.RankNowRange;
					Debug.Log("前一名的名次:showNum="+player.showNum+",serialNum="+player.serialNum);
					if(player.showNum > 0 && player.showNum <= 30){
						nowRange = nowRange.Replace("#serial#",""+player.showNum);
					}else{
						nowRange = nowRange.Replace("#serial#",""+player.serialNum);
					}
					int chgScore = (player.score - score);
					if(chgScore > 0){
						nowRange = nowRange.Replace("#score#",""+chgScore);
					}else{
						nowRange = string.Empty;
					}
					LabelNextTop.text = nowRange;
				}else{
					LabelNextTop.text = "---";
				}
			}
	
			UILabel LabelNextReward = EnjoyGameObject.GetComponent<UILabel>(objMyScore,"LabelNextReward");
			BaseBillboardReward reward = BaseBillboardReward.NextReward();
			
			if(GiftPicture == null){
				GiftPicture   = EnjoyGameObject.GetComponent<UITexture>(objMyScore,"GiftPicture");
			}
			
			if(GiftPicture != null){
				EnjoyAsset.DestroyTexture(GiftPicture.mainTexture);
			}
			
			RewardCount = EnjoyGameObject.GetComponent<UITexture>(objMyScore,"RewardCount");
			
			UIButton NextReward = EnjoyGameObject.GetComponent<UIButton>(objMyScore,"RankNextReward");
			// The true flag makes this an NGUI one-shot listener, removed after its first call;
			// each rebuild of the page adds it again.
			EventDelegate.Add(NextReward.onClick,ClickRewardList,true);
			
			TopStamp = EnjoyGameObject.GetComponent<UISprite>(NextReward.gameObject,"TopStamp");
			// A pending next reward shows its score and the "next" stamp. Otherwise the final
			// reward's picture is shown (or the picture is hidden if there is none), the score
			// label is hidden and the "final" stamp is used.
			if(reward != null){
				GiftPicture.mainTexture = EnjoyAsset.GetDemoPictureById(reward.rewardType,reward.rewardId);
				LabelNextReward.text = ""+reward.score;
				TopStamp.spriteName = "UI_Rank_RewardNext";
			}else{
				reward = BaseBillboardReward.FinalReward();
				if(reward != null){
					GiftPicture.mainTexture = EnjoyAsset.GetDemoPictureById(reward.rewardType,reward.rewardId);
				}else{
					GiftPicture.gameObject.SetActive(false);
				}
				LabelNextReward.gameObject.SetActive(false);
				TopStamp.spriteName = "UI_Rank_RewardFinal";
			}		
			// Needs RewardCount to have been looked up just above.
			UpdateRewardCount();
			
			// Reuses the header from OpenGui, moves it below the score block and retitles it as
			// the overall ranking, then reserves 145 units for it.
			UITexture TextureTop1 = EnjoyGameObject.GetComponent<UITexture>(Contents,"TextureTop");
			if(TextureTop1 != null){
				UILabel LabelInfo1 = EnjoyGameObject.GetComponent<UILabel>(TextureTop1.gameObject,"LabelInfo");
				LabelInfo1.text = AllTag.RankPageTotal;
				TextureTop1.transform.localPosition = new Vector3(0,topY,0);
				topY = topY - 145;
			}
			
			UpdateRank();
		}

		// Spring target is half the visible height minus the title. For example, 1136 gives (1046
		// - 90) * 0.5 = 478.
		float scrollY = (scrollH - titleH)*0.5f;
		scrollView.GetComponent<SpringPanel>().target.y = scrollY;
		scrollView.GetComponent<SpringPanel>().enabled = true;
		EnjoyScrollViewDetect enjoyScrollViewDetect = objMain.GetComponent<EnjoyScrollViewDetect>();
		if(enjoyScrollViewDetect != null){
			// objArray can still be null here when the no-rewards branch ran on a first open.
			if(objArray != null){
				enjoyScrollViewDetect.setView(objArray,scrollView,scrollY,135);
			}
		}
		TweenPosition tp = TweenPosition.Begin(Contents,0.5f,Vector3.zero);
		tp.method = UITweener.Method.EaseIn;
		if(isFirst){
			isFirst = false;
		}
		UiLoading.Ending(CompletedOpenGui);
	}
	/// <summary>
	/// Shows the badge only when at least one reward is claimable; RewardCount must already be set
	/// by RefreashRank.
	/// </summary>
	public void UpdateRewardCount(){
		int total = BaseBillboardReward.SummaryRewardAble();
		Debug.Log("UpdateRewardCount.total==="+total);
		if(total > 0){
			RewardCount.gameObject.SetActive(true);

		}else{
			RewardCount.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// pageMode is switched before the load starts, so CompletedOpenGui later treats this as the
	/// reward page and leaves the room state alone.
	/// </summary>
	private void ClickRewardList(){
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop");	
		if(BaseBillboardReward.rewardPic != null && BaseBillboardReward.rewardPic.Length > 0){
			BaseAdBanner adBanner = BaseAdBanner.GetAdBanner(BaseBillboardReward.rewardPic);
			if(adBanner != null){
				EnjoyAsset asset = EnjoyAsset.GetAssetById(adBanner.picture,"AD");					
				if(asset == null)
					EnjoyAsset.AddAsset(adBanner.picture,"AD");
			}
		}
		UITexture topP = EnjoyGameObject.GetComponent<UITexture>(RankPanel.gameObject,"PageTop");
		topP.transform.localPosition = new Vector3(0,ScreenScale.screenHeight/2,0);
		EnjoySubject enjoySubject = EnjoyGameObject.GetComponent<EnjoySubject>(RankPanel.gameObject,"EnjoySubject");
		string subject = AllTag.RankMassageSubject.Replace("#BillboardName#",BaseBillboardReward.billboardName);
		enjoySubject.OpenGui(subject);
		pageMode = "reward";
		UiLoading.loading.LoadAssetBundle(true,setAdBanner);
	}
	
	/// <summary>
	/// Runs after the bundle load: it frees the rank page and its gift texture, then builds a fresh
	/// shell for the reward list.
	/// </summary>
	private void setAdBanner(){
	
		DestroyGui();
		
		objMain = NGUITools.AddChild(gameObject, prefabMain);
		RankPanel = EnjoyGameObject.GetComponent<UIPanel>(objMain,"pagePanel");
		UITexture topP = EnjoyGameObject.GetComponent<UITexture>(RankPanel.gameObject,"PageTop");
		topP.transform.localPosition = new Vector3(0,ScreenScale.screenHeight/2,0);
		EnjoySubject enjoySubject = EnjoyGameObject.GetComponent<EnjoySubject>(RankPanel.gameObject,"EnjoySubject");
		string subject = AllTag.RankMassageSubject.Replace("#BillboardName#",BaseBillboardReward.billboardName);
		enjoySubject.OpenGui(subject);
		
		UpdateAdBanner();
	}

	/// <summary>
	/// Resets input, turns off multitouch, and wires the close button (one-shot) and the escape
	/// key. Only the rank page hides the player and the room, because the reward page opens from
	/// the rank page, where they are already hidden.
	/// </summary>
	private void CompletedOpenGui(){
		Input.ResetInputAxes();
		Input.multiTouchEnabled = false;

		UIButton BtnClose = EnjoyGameObject.GetComponent<UIButton>(objMain,"BtnClose");
		EventDelegate.Add(BtnClose.onClick,ClickClose,true);
		EnjoyEscape.addEscapeEvent(ClickClose);
		if(pageMode=="rank"){
			if(UiPlayerNormal.uiPlayerNormal != null){
				UiPlayerNormal.uiPlayerNormal.gameObject.SetActive(false);
			}
			UiRoom.ActiveRoomObject(false);
		}
	}

	/// <summary>
	/// Does nothing when no page exists.
	/// </summary>
	private void DestroyGui(){
		if(objMain != null){
			if(GiftPicture != null){
				EnjoyAsset.DestroyTexture(GiftPicture.mainTexture);
			}
			GiftPicture = null;
			NGUITools.Destroy(objMain);
			objMain = null;
		}
	}

	private void UpdateAdBanner(){
		// A local cursor shadows the field, so the reward layout starts from 0 and leaves the rank
		// layout's topY untouched.
		int topY = 0;
		scrollView = EnjoyGameObject.GetComponent<UIScrollView>(RankPanel.gameObject,"Scroll View");
		Contents = EnjoyGameObject.getChildGameObject(scrollView.gameObject,"Contents");
		if(BaseBillboardReward.rewardPic != null && BaseBillboardReward.rewardPic.Length > 0){
			BaseAdBanner adBanner = BaseAdBanner.GetAdBanner(BaseBillboardReward.rewardPic);
			GameObject objAdBanner = NGUITools.AddChild(Contents,prefabAd);
			if(objAdBanner != null && adBanner != null){
				objAdBanner.name = "AdBanner";
				objAdBanner.transform.localPosition = new Vector3(0,topY,0);
				AdBanner banner = objAdBanner.GetComponent<AdBanner>();
				topY = topY - (int)banner.OpenGui(adBanner,640);
			}
		}

		UITexture TextureTop = EnjoyGameObject.GetComponent<UITexture>(Contents,"TextureTop");
		TextureTop.transform.localPosition = new Vector3(0,topY,0);
		UILabel LabelInfo = EnjoyGameObject.GetComponent<UILabel>(TextureTop.gameObject,"LabelInfo");
		LabelInfo.text = AllTag.MassageRewardSubject;
		topY = topY - 170;

		if(BaseBillboardReward.arryRewards != null){
			objArray = new ArrayList();
			arryRewardItems = new ArrayList();
			int showSerial = 0;
			for(int i=0; i<BaseBillboardReward.arryRewards.Count; i++){
				BaseBillboardReward rank = BaseBillboardReward.arryRewards[i] as BaseBillboardReward;
				// Only rewards with serialNum 1 get a row. showSerial counts the rows, while i is
				// the position in arryRewards. For example, serials 1,2,1 show i 0 and 2 as
				// showSerial 0 and 1. The "last" flag is true only for the final arryRewards
				// element.
				if(rank.serialNum == 1){
					GameObject playerItem = NGUITools.AddChild(Contents,prefabRewardItem);
					objArray.Add(playerItem);
					playerItem.transform.localPosition = new Vector3(0,topY,0);
					RankRewardItem scoreItem = playerItem.GetComponent<RankRewardItem>();
					scoreItem.OpenGui(i,(i == BaseBillboardReward.arryRewards.Count-1),rank,showSerial);
					arryRewardItems.Add(scoreItem);
					topY = topY - 170;
					showSerial++;
				}
			}
		}

		scrollView.ResetPosition();	
		Contents.transform.localPosition = new Vector3(0,-ScreenScale.screenHeight,0);
		TweenPosition tp = TweenPosition.Begin(Contents,0.5f,Vector3.zero);
		tp.method = UITweener.Method.EaseIn;
		// Here the close wiring waits for the slide-in tween to finish, rather than for
		// UiLoading.Ending.
		EventDelegate.Add(tp.onFinished,CompletedOpenGui);

		float titleH = 90;
		float scrollH = ScreenScale.screenHeight - titleH;
		UIPanel panelView = scrollView.GetComponent<UIPanel>();
		panelView.baseClipRegion = new Vector4(0,-titleH*0.5f,640,scrollH);

		float scrollY = (scrollH - titleH)*0.5f;
		scrollView.GetComponent<SpringPanel>().target.y = scrollY;
		scrollView.GetComponent<SpringPanel>().enabled = true;

		EnjoyScrollViewDetect enjoyScrollViewDetect = objMain.GetComponent<EnjoyScrollViewDetect>();
		// Reward rows are 170 units tall, compared with 135 for player rows.
		enjoyScrollViewDetect.setView(objArray,scrollView,scrollY,170);
	}

	/// <summary>
	/// From the reward page, the rank page is rebuilt through OpenGui, which runs the load and
	/// refetch check again. Reward items are dropped so UpdateStatus ignores later calls. From any
	/// other mode the screen closes.
	/// </summary>
	private void ClickClose(){
		EnjoyEscape.eventRemove();
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Back_button");
		switch(pageMode){
		case "reward":
			DestroyGui();
			OpenGui();
			if(arryRewardItems != null){
				arryRewardItems.Clear();
				arryRewardItems = null;
			}
			break;
		default:
			CloseGui();
			break;
		}
		if(UiQuickLaunch.uiQuickLaunch != null){
			UiQuickLaunch.uiQuickLaunch.UpdateGiftNum();
		}
	}

	/// <summary>
	/// Restores the room, player and quick-launch counters before destroying the page.
	/// </summary>
	public void CloseGui(){
		isFirst = true;
		UiRoom.ActiveRoomObject(true);
			UiRoom.fromWhere = UiRoom.FromWhere.InTheRoom;
			UiMainRoom.fromWhere = UiRoom.FromWhere.InTheRoom;
		UiRoom.isPauseEventCheck = false;
		if(UiPlayerNormal.uiPlayerNormal != null){
			UiPlayerNormal.uiPlayerNormal.gameObject.SetActive(true);
		}
		if(UiQuickLaunch.uiQuickLaunch != null){
			UiQuickLaunch.uiQuickLaunch.UpdateAlbumNum();
		}
		DestroyGui();
	}

	private void UpdateRank(){
	
		// A local copy, so the field stays at the position where the rows begin.
		int topY = this.topY;
		if(objArray != null){
			for(int i=0; i<objArray.Count; i++){
				GameObject obj = objArray[i] as GameObject;
				NGUITools.Destroy(obj);
			}
			objArray.Clear();
			objArray = null;
		}
		objArray = new ArrayList();
		
		if(RankPlayer.arryRanks != null){
			
			bool isShowFuture = false;
			if(Storage.GetStorageCount("ART","NewHomeQuest") > 0){
				isShowFuture = true;
			}
			// Null or zero-score players are skipped. The first scoring player whose showNum is
			// outside 1..30 ends the list, so at most the shown top places get rows, each 135
			// units tall.
			for(int i=0; i<RankPlayer.arryRanks.Count; i++){
				RankPlayer player = (RankPlayer)RankPlayer.arryRanks[i];
				if(player != null && player.score > 0){
					if(player.showNum <= 0 || player.showNum > 30){
						break;
					}else{
						GameObject playerItem = NGUITools.AddChild(Contents,prefabPlayer);
						objArray.Add(playerItem);
						playerItem.transform.localPosition = new Vector3(0,topY,0);
						RankMassagePlayer scoreItem = playerItem.GetComponent<RankMassagePlayer>();
						scoreItem.OpenGui(i,player,isShowFuture);
						topY = topY - 135;
					}
				}
			}
		}
		if(BaseBillboardReward.billboardUpdateTime != null){
			GameObject objNextTime = NGUITools.AddChild(Contents,prefabNextTime);
			objNextTime.transform.localPosition = new Vector3(0,topY,0);
			
			UILabel LabelNextTime = objNextTime.GetComponent<UILabel>();
			if(LabelNextTime != null){
				LabelNextTime.text = AllTag.RankUpdateTime.Replace("#time#",BaseBillboardReward.billboardUpdateTime);
				// The 25-unit step applies only when the prefab has a UILabel.
				topY = topY - 25;
			}
		}
		
		// Turns off scrolling when the content fits on screen. For example, a screen height of
		// 1136 and content reaching y -800 gives 1036 > 800, so scrolling is disabled.
		if(ScreenScale.screenHeight-100 > Mathf.Abs(topY)){
			scrollView.enabled = false;
		}
	}
	private void ClickRewardTop(){
		// A positive count under this key means the top reward was already taken, so only a notice
		// is shown.
		if(Storage.GetStorageCount("MASSAGE","TOP_"+BaseBillboardReward.billboardId) > 0){
			if(UiPopMsg.uiPopMsg != null){
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.RankRewardTopSubject,AllTag.RankRewardTopContent,AllTag.ButtonOK);		
			}
		}else{
			int rank = RankPlayer.GetMyTop();
			// A null result means the rank earns no top reward.
			arryTopReward = BaseBillboardReward.GetTopRewards(rank);
			
			if(arryTopReward != null){
				
				RewardObject objReward = new RewardObject();
				// The same MASSAGE/TOP_ key that the check above reads is pushed with count 1
				// alongside the rewards.
				objReward.PushRewardItem("MASSAGE","TOP_"+BaseBillboardReward.billboardId,1);
				bool isHaveGift = false;

				for(int i=0; i<arryTopReward.Count; i++){

					BaseBillboardReward.RankTopReward rankTopReward = arryTopReward[i] as BaseBillboardReward.RankTopReward;
					RewardObject.REWARD_SATAUS res = objReward.PushRewardItem(rankTopReward.itemType,rankTopReward.itemId,rankTopReward.itemCount,AllTag.RankTopRewardGift);
					// Becomes true if any pushed item reports Gift status.
					if(res == RewardObject.REWARD_SATAUS.Gift){
						isHaveGift = true;
					}
				}

				Save2DB.SaveRewardObject("TopReward",isHaveGift,objReward.arryItems,CompleteTopReward);
			}else{
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.RankRewardTopSubject,AllTag.RankRewardNotTopContent,AllTag.ButtonOK);
			}
		}
	}
	/// <summary>
	/// Out-of-range or missing items are ignored.
	/// </summary>
	public void UpdateStatus(int showSerial){
		if(arryRewardItems != null && showSerial >= 0 && showSerial < arryRewardItems.Count){
			RankRewardItem scoreItem = arryRewardItems[showSerial] as RankRewardItem; 
			scoreItem.UpdateRewardStatus();
		}
	}
	/// <summary>
	/// Only result 1 starts the popups; other results show nothing.
	/// </summary>
	private void CompleteTopReward(int result,string descript){
		if(result == 1){
			ShowTopReward(1);
		}

	}
	/// <summary>
	/// Pops the first queued reward. A shown reward passes this method as the popup's callback, so
	/// the next reward appears after the player confirms; a hidden reward recurses straight on.
	/// When the queue is empty, it is cleared to null.
	/// </summary>
	private void ShowTopReward(int sel){
		if(arryTopReward != null && arryTopReward.Count > 0){
			BaseBillboardReward.RankTopReward rankTopReward = arryTopReward[0] as BaseBillboardReward.RankTopReward;
			arryTopReward.Remove(rankTopReward);

			if(rankTopReward.isShow){
				BaseParameters.CommonItemData data = BaseParameters.GetCommonItemData(rankTopReward.itemType,rankTopReward.itemId);
				string content = string.Empty;
				// Resource id in the form "type,id" for the popup's picture; the item name falls
				// back to empty when no data is found, and " x N" is added only for counts above
				// 1.
				string ResID = rankTopReward.itemType+","+rankTopReward.itemId;
				if(data != null){
					content = data.name;
				}
				if(rankTopReward.itemCount > 1){
					content = content+" x "+rankTopReward.itemCount;
				}
				UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.RankTopRewardGift,content,ResID,AllTag.ButtonOK,null,null,ShowTopReward);
			}else{
				ShowTopReward(1);
			}
		}else{
			arryTopReward = null;
		}
		
	}
}
