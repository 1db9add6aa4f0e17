/*
 * Builds and runs a scrolling NGUI screen with a ranking list that has two tabs, a score card with
 * a next-reward preview, and a separate reward page that the card's reward button opens. OpenGui
 * creates the main prefab, registers ad pictures, and hands LoadRankingList to UiLoading;
 * LoadRankingList then lays out the rank page in CompletedMassageRank. Each page stacks its items
 * downward with a running nextPos. topY remembers where rank rows begin, so UpdateRank can rebuild
 * only those rows when the tab changes. pageMode, either "rank" or "reward", decides what
 * CompletedOpenGui wires up and what the close button does. The massage button leads through a
 * ticket or currency payment to GotoTouchMode.
 */
using UnityEngine;
using System;
using System.Collections;

public class UiMassageRank : MonoBehaviour
{
	/// <summary>
	/// Static; OpenGui resets it to null every time the screen opens.
	/// </summary>
	public static string fromWhere2Massage;

	public GameObject prefabMain;
	public GameObject prefabMyScore;
	public GameObject prefabPlayer;
	public GameObject prefabRewardItem;
	public GameObject prefabAd;
	public GameObject prefabNextTime;
	public GameObject prefabPage;

	private GameObject				objMain;
	private UIPanel					RankPanel;
	private UIScrollView			scrollView;

	private GameObject				Contents;
	private UISprite				BtnMassage;
	/// <summary>
	/// When true, CompletedOpenGui shows the touch-score popup once and then clears the flag.
	/// </summary>
	private bool					isShowScore = false;

	/// <summary>
	/// GameObjects now in the scroll list: rank rows on the rank page, reward rows on the reward
	/// page. UpdateRank destroys them before it rebuilds, and the list is passed to
	/// EnjoyScrollViewDetect.
	/// </summary>
	private ArrayList				objArray = null;
	/// <summary>
	/// RankRewardItem components in display order; UpdateStatus indexes into this list.
	/// </summary>
	private ArrayList				arryRewardItems;
	private UITexture				RewardCount;
	private UiTitlePlayerInfo		titleInfo;

	/// <summary>
	/// Set in Awake, so it points to the most recently awakened instance.
	/// </summary>
	public static UiMassageRank		uiMassageRank = null;

	private string					pageMode;
	/// <summary>
	/// True until the first rank layout finishes, and reset by CloseGui; it picks between
	/// UiLoading.Ending and a direct CompletedOpenGui call.
	/// </summary>
	private bool					isFirst;

	private UILabel 				LabelMyScore;
	private UISprite				TopStamp;

	/// <summary>
	/// Index 0 is the total tab and index 1 is the single-run tab; ClickPage depends on this order.
	/// </summary>
	private TagPage[]				arryPage;
	/// <summary>
	/// Y position of the first rank row, worked out in CompletedMassageRank and reused by every
	/// UpdateRank call.
	/// </summary>
	private int						topY;

	void Awake()
	{
		isFirst = true;
		uiMassageRank = this;
	}

	/// <param name="isShowScore">If set to <c>true</c> is show score.</param>
	public void OpenGui(bool isShowScore)
	{
		try
		{
			// Multi-touch stays on only while the page is being built; CompletedOpenGui turns it
			// off again.
			Input.multiTouchEnabled = true;
			fromWhere2Massage = null;
			pageMode = "rank";
			this.isShowScore = isShowScore;

			// Each call adds a fresh copy of the prefab, so any earlier objMain must already be
			// destroyed (ClickClose calls DestroyGui first).
			objMain = NGUITools.AddChild(this.gameObject, prefabMain);
			RankPanel = EnjoyGameObject.GetComponent<UIPanel>(objMain, "pagePanel");

			UITexture	BarTop = EnjoyGameObject.GetComponent<UITexture>(RankPanel.gameObject, "PageTop");
			// Raises the top bar by half the screen height from the panel origin.
			BarTop.transform.localPosition = new Vector3(0f, ScreenScale.screenHeight/2, 0f);
			titleInfo = EnjoyGameObject.GetComponent<UiTitlePlayerInfo>(BarTop.gameObject, "UiTitlePlayerInfo");
			titleInfo.OpenGui("UiMassage");

			scrollView = EnjoyGameObject.GetComponent<UIScrollView>(RankPanel.gameObject, "Scroll View");
			Contents = EnjoyGameObject.getChildGameObject(scrollView.gameObject, "Contents");
			scrollView.ResetPosition();
			// Contents starts one screen height below its rest position; CompletedMassageRank
			// later tweens it to zero so it slides in.
			Contents.transform.localPosition = new Vector3(0f, -ScreenScale.screenHeight, 0f);

			EnjoySubject	Subject = EnjoyGameObject.GetComponent<EnjoySubject>(RankPanel.gameObject, "EnjoySubject");
			Subject.OpenGui(AllTag.RankMassageSubject);

			// When a reward picture is set, registers the picture of that banner and of every
			// banner keyed "UI_MassageReward..." under "AD", adding only those EnjoyAsset does not
			// already hold, before the LoadAssetBundle call below.
			if(BaseMassageReward.picture != null)
			{
				BaseAdBanner adOne;
				adOne = BaseAdBanner.GetAdBanner(BaseMassageReward.picture);
				if(adOne != null)
				{
					EnjoyAsset asset = EnjoyAsset.GetAssetById(adOne.picture, "AD");
					if(asset == null)
					{
						EnjoyAsset.AddAsset(adOne.picture, "AD", true);
					}
				}

				ArrayList	arrayOne;
				arrayOne = BaseAdBanner.GetAdBannerStartWith("UI_MassageReward");
				if(arrayOne != null)
				{
					for(int i=0; i<arrayOne.Count; i++)
					{
						adOne = arrayOne[i] as BaseAdBanner;
						EnjoyAsset asset = EnjoyAsset.GetAssetById(adOne.picture, "AD");
						if(asset == null)
						{
							EnjoyAsset.AddAsset(adOne.picture, "AD", true);
						}
					}
				}
			}
		}
		catch(Exception exp)
		{
			// Errors during setup are logged and swallowed, so loading still goes ahead on the
			// next line.
			Debug.Log(exp);
		}

		UiLoading.loading.LoadAssetBundle(true, LoadRankingList);
	}

	private void LoadRankingList()
	{
		// Rankings are fetched from the server only once; after that the cached lists are reused
		// and the completion handler is called straight away with code 1.
		if(RankMassage.arryRankings == null)
		{
			Save2DB.SaveMassageRank("rank", 0, 0, string.Empty, CompletedMassageRank, null, null);
		}
		else
		{
			CompletedMassageRank(1, "SUCCESS");
		}
	}

	private void CompletedMassageRank(int resultCode, string descript)
	{
		// Only resultCode 1 builds the page; any other code leaves everything as OpenGui left it,
		// and CompletedOpenGui is never reached.
		if(resultCode == 1)
		{
			// 計算appbar後剩下的高度
			float	deltaHeight		= 90;	// title的高度
			// Example: with screenHeight 1136, the visible height below the title bar is 1046.
			float	deltaViewHeight	= ScreenScale.screenHeight - deltaHeight;

			// 設定scrollView的區域 (需減去appbar的高度)
			UIPanel	scrollPanel = scrollView.GetComponent<UIPanel>();
			// Clip area is 640 wide and deltaViewHeight tall, with its centre moved down by half
			// the title height so its top edge sits under the title bar.
			scrollPanel.baseClipRegion = new Vector4(0f, -deltaHeight*0.5f, 640, deltaViewHeight);

			UITexture	Line1;
			Line1 = EnjoyGameObject.GetComponent<UITexture>(Contents, "TextureTop");

			if(Line1 != null)
			{
				// TextureTop is the reward page's description frame (see UpdateAdBanner); the rank
				// page removes it.
				NGUITools.Destroy(Line1.gameObject);
			}

			// With no rewards, the page shows only the next-start label with startTime put in for
			// #time#, and no score card, tabs or rank rows are built.
			if(BaseMassageReward.arryRewards == null || BaseMassageReward.arryRewards.Count == 0)
			{
				GameObject NextTime;
				NextTime = NGUITools.AddChild(Contents, prefabNextTime);
				NextTime.transform.localPosition = new Vector3(0f, -250, 0f);

				UILabel	Info;
				Info = NextTime.GetComponent<UILabel>();

				Info.text = AllTag.RankMassageNextTime.Replace("#time#", BaseMassageReward.startTime.ToString());
			}
			else
			{
				int	nextPos = 0;
				ArrayList	advAry = BaseAdBanner.GetAdBannerStartWith("UI_MassageTop");
				ArrayList	arryItem = new ArrayList();

				// Only the first "UI_MassageTop" banner is shown. nextPos drops by the banner's
				// returned height and then rises by 80, so the score card overlaps the banner's
				// bottom 80 px; a 300-px banner leaves nextPos at -220.
				if(advAry != null && advAry.Count > 0)
				{
					BaseAdBanner	adOne = (BaseAdBanner)advAry[0];

					GameObject itemUI;
					itemUI = NGUITools.AddChild(Contents, prefabAd);
					itemUI.transform.localPosition = new Vector3(0f, nextPos, 0f);
					arryItem.Add(itemUI);

					AdBanner	ad;
					ad = itemUI.GetComponent<AdBanner>();
					int	height = (int)ad.OpenGui(adOne, 640);

					nextPos -= height;
					nextPos += 80;
				}

				// 我的得分
				GameObject MyScore = NGUITools.AddChild(Contents, prefabMyScore);
				MyScore.name = "RankMyScore";
				MyScore.transform.localPosition = new Vector3(10, nextPos, 0f);
				nextPos -= 140;

				LabelMyScore = EnjoyGameObject.GetComponent<UILabel>(MyScore, "LabelMyScore");
				BtnMassage = EnjoyGameObject.GetComponent<UISprite>(MyScore, "BtnMassage");

				UILabel LabelMassage = EnjoyGameObject.GetComponent<UILabel>(BtnMassage.gameObject, "LabelMassage");
				LabelMassage.text = AllTag.MiniGameButtonMassage;

				// The button is shown only when the player has a non-empty storyId; ClickMassage
				// also rejects "StartUp".
				if(Player.myPlayer.storyId != null && Player.myPlayer.storyId.Length > 0)
				{
					BtnMassage.gameObject.SetActive(true);
				}
				else
				{
					BtnMassage.gameObject.SetActive(false);
				}

				UILabel LabelNextReward		= EnjoyGameObject.GetComponent<UILabel>(MyScore, "LabelNextReward");
				BaseMassageReward nextReward	= BaseMassageReward.NextReward();

				UITexture GiftPicture = EnjoyGameObject.GetComponent<UITexture>(MyScore, "GiftPicture");
				RewardCount = EnjoyGameObject.GetComponent<UITexture>(MyScore, "RewardCount");

				UIButton RankNextReward		= EnjoyGameObject.GetComponent<UIButton>(MyScore, "RankNextReward");
				// The true argument makes this a one-shot delegate in NGUI, which is removed after
				// its first call.
				EventDelegate.Add(RankNextReward.onClick, ClickRewardList, true);

				TopStamp = EnjoyGameObject.GetComponent<UISprite>(RankNextReward.gameObject, "TopStamp");

				// Shows the next reward's picture, beat count and "next" stamp when there is one.
				// Otherwise it falls back to the final reward's picture (hidden if there is none),
				// hides the count and uses the "final" stamp.
				if(nextReward != null)
				{
					GiftPicture.mainTexture	= EnjoyAsset.GetDemoPictureById(nextReward.rewardType, nextReward.rewardId);
					LabelNextReward.text		= nextReward.beatCount.ToString();
					TopStamp.spriteName		= "UI_Rank_RewardNext";
				}
				else
				{
					nextReward = BaseMassageReward.FinalReward();
					if(nextReward != null)
					{
						GiftPicture.mainTexture	= EnjoyAsset.GetDemoPictureById(nextReward.rewardType, nextReward.rewardId);
					}
					else
					{
						GiftPicture.gameObject.SetActive(false);
					}
					LabelNextReward.gameObject.SetActive(false);
					TopStamp.spriteName = "UI_Rank_RewardFinal";
				}

				UpdateRewardCount();

				// 加入Page標籤
				arryPage = new TagPage[2];

				// Trace with no banner: card at 0, nextPos -140, tabs at -195, then topY = -305.
				nextPos -= 55;
				GameObject tagPageTotal = NGUITools.AddChild(Contents, prefabPage);
				tagPageTotal.transform.localPosition = new Vector3(-150, nextPos, 0f);

				arryPage[0] = tagPageTotal.GetComponent<TagPage>();
				arryPage[0].OpenGui(AllTag.RankPageTotal);
				arryPage[0].SetSelected(true);

				tagPageTotal.name = "PageTotal";
				UIButton btnPageTotal = arryPage[0].GetComponent<UIButton>();
				// Both tabs share ClickPage, which tells them apart by the GameObject names set
				// here, so renaming them breaks tab switching.
				EventDelegate.Add(btnPageTotal.onClick, ClickPage);

				GameObject tagPageOnce = NGUITools.AddChild(Contents, prefabPage);
				tagPageOnce.transform.localPosition = new Vector3(155, nextPos, 0f);

				arryPage[1] = tagPageOnce.GetComponent<TagPage>();
				arryPage[1].OpenGui(AllTag.RankPageOnce);
				arryPage[1].SetSelected(false);

				tagPageOnce.name = "PageOnce";
				UIButton btnPageOnce = arryPage[1].GetComponent<UIButton>();
				EventDelegate.Add(btnPageOnce.onClick, ClickPage);

				nextPos -= 110;
				topY = nextPos;
				UpdateRank("total");
			}

			// 重新設定SpringPanel
			float	newViewY = (deltaViewHeight - deltaHeight) * 0.5f;
			scrollView.GetComponent<SpringPanel>().target.y = newViewY;
			scrollView.GetComponent<SpringPanel>().enabled = true;

			// 設置漸層效果範圍
			EnjoyScrollViewDetect appbarDetect = objMain.GetComponent<EnjoyScrollViewDetect>();

			// objArray is still null when the no-rewards branch ran, so the fade setup is skipped.
			if(appbarDetect != null && objArray != null)
			{
				// The 135 matches the row spacing in UpdateRank.
				appbarDetect.setView(objArray, scrollView, newViewY, 135);
			}

			TweenPosition tweenPos;
			tweenPos = TweenPosition.Begin(Contents, 0.5f, Vector3.zero);
			tweenPos.method = UITweener.Method.EaseIn;

			// Only the first layout after opening goes through UiLoading.Ending. Later layouts,
			// such as returning from the reward page, call CompletedOpenGui directly.
			if(isFirst)
			{
				isFirst = false;
				UiLoading.Ending(CompletedOpenGui);
			}
			else
			{
				CompletedOpenGui();
			}
		}
	}

	/// <summary>
	/// Mode "once" shows the best score and the single-run list; any other mode shows the total
	/// score and the cumulative list. Rows are placed 135 px apart, starting at topY.
	/// </summary>
	private void UpdateRank(string mode)
	{
		int		nextPos = topY;

		// 刪除原本存在的排名
		if(objArray != null)
		{
			for(int i=0; i<objArray.Count; i++)
			{
				GameObject	objOne = objArray[i] as GameObject;
				NGUITools.Destroy(objOne);
			}

			objArray.Clear();
			// Each call creates a new list, so rows from the previous tab are no longer
			// referenced.
			objArray = null;
		}

		ArrayList	arryRank = null;

		switch(mode)
		{
		case "once":
			LabelMyScore.text = AllTag.RankMassageBestScore + RankMassage.getBestScore();
			arryRank = RankMassage.arryRankingsOnce;
			break;
		default:
			LabelMyScore.text = AllTag.RankMassageMyScore + RankMassage.getMyScore();
			arryRank = RankMassage.arryRankings;
			break;
		}

		objArray = new ArrayList();
		if(arryRank != null)
		{
			// Worked out once per rebuild and passed to every row.
			bool	unlockArt		= (Storage.GetStorageCount("ART", "NewHomeQuest") > 0) ? true : false;

			for(int i=0; i<arryRank.Count; i++)
			{
				RankMassage one = (RankMassage) arryRank[i];
				GameObject	itemUI;
				itemUI = NGUITools.AddChild(Contents, prefabPlayer);
				objArray.Add(itemUI);
				itemUI.transform.localPosition = new Vector3(0f, nextPos, 0f);

				RankMassagePlayer playerUI = itemUI.GetComponent<RankMassagePlayer>();
				// i is the row's zero-based position in the ranking.
				playerUI.OpenGui(i, one, unlockArt);
				nextPos -= 135;
			}
		}

		// Scrolling is turned off when the list ends within the screen. With height 1136 and topY
		// -305, five rows end at -980 (1036 > 980, disabled), while six rows end at -1115
		// (enabled).
		if(ScreenScale.screenHeight-100 > Mathf.Abs(nextPos))
		{
			scrollView.enabled = false;
		}
		else
		{
			scrollView.enabled = true;
		}
	}

	private void CompletedOpenGui()
	{
		Input.ResetInputAxes();
		Input.multiTouchEnabled = false;

		UIButton BtnClose = EnjoyGameObject.GetComponent<UIButton>(objMain, "BtnClose");
		// One-shot delegate; every page rebuild creates a new objMain with its own close button.
		EventDelegate.Add(BtnClose.onClick, ClickClose, true);

		// Only the rank page hides the normal player UI and room objects, wires the massage button
		// and may show the score popup.
		if(pageMode == "rank")
		{
			if(UiPlayerNormal.uiPlayerNormal != null)
				UiPlayerNormal.uiPlayerNormal.gameObject.SetActive(false);

			UiRoom.ActiveRoomObject(false);

			if(BtnMassage != null)
			{
				EventDelegate.Add(BtnMassage.GetComponent<UIButton>().onClick, ClickMassage);
			}

			int	nowBeat = UiTouchLive2d.getTouchScore();
			// Runs only when score display was requested and the stored touch score is
			// non-negative; clearing both flag and score makes the popup appear only once.
			if(isShowScore && nowBeat >= 0)
			{
				isShowScore = false;
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
				// Turns literal backslash-n sequences in the tag text into real newlines.
				String	result = AllTag.TouchResultContent.Replace("\\n", "\n");
				result = result.Replace("#now#", nowBeat.ToString());
				result = result.Replace("#total#", RankMassage.getMyScore().ToString());

				UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.TouchResultSubject, result, "Ui/Icon/UI_Beat", AllTag.ButtonOK, null, null, null, 0f);
				UiTouchLive2d.clearTouchScore();
			}
		}
	}

	private void ClickClose()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1, null, true, 0f);

		switch(pageMode)
		{
		// From the reward page the close button rebuilds the rank page. OpenGui runs the full
		// setup again, but the cached rankings mean no new server fetch.
		case "reward":
			DestroyGui();
			OpenGui(isShowScore);
			if(arryRewardItems != null)
			{
				arryRewardItems.Clear();
				arryRewardItems	= null;
			}
			break;
		default:
			CloseGui();
			break;
		}
	}

	/// <summary>
	/// Undoes what CompletedOpenGui hid, clears the touch score and resets isFirst so the next open
	/// uses the loading ending again.
	/// </summary>
	public void CloseGui()
	{
		isFirst	= true;
		Input.multiTouchEnabled = false;

		if(UiClickParticle.uiClickParticle != null)
		{
			UiClickParticle.uiClickParticle.gameObject.SetActive(true);
		}

		UiRoom.ActiveRoomObject(true);
		UiTouchLive2d.clearTouchScore();
		LAppModel.isTouchMode = false;
		Input.ResetInputAxes();
		UiRoom.fromWhere	= UiRoom.FromWhere.InTheRoom;
		UiRoom.isPauseEventCheck = false;

		if(UiPlayerNormal.uiPlayerNormal != null)
			UiPlayerNormal.uiPlayerNormal.gameObject.SetActive(true);

		if(UiQuickLaunch.uiQuickLaunch != null)
		{
			UiQuickLaunch.uiQuickLaunch.UpdateAlbumNum();
		}

		DestroyGui();
	}

	private void ClickMassage()
	{
		// Owning a ticket lets the player confirm straight away. Otherwise the store item's price
		// is checked against enjoyCoin for "Gem" or gameCoin for "Coin", and a shortfall offers
		// the store instead. Other currency values show nothing.
		if(Player.myPlayer.storyId != null && Player.myPlayer.storyId.Length > 0 && Player.myPlayer.storyId != "StartUp")
		{
			// 當前有持有ITEM P003-6
			int	haveItem	= Storage.GetStorageCount("ART", "MassageTicket");
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
			String	content;

			if(haveItem >= 1)
			{
				content = "MassageTicket_" + AllTag.MassageUseStorage;
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.PopMessageSubject, content, AllTag.ButtonOK, AllTag.ButtonCancel, ConfirmGoMassage, false, false, null);
			}
			else
			{
				BaseStoreItem	item	= BaseStoreItem.getItemByTypeTypeId("ART", "MassageTicket", 1);

				switch(item.currency)
				{
				case "Gem":
					if(Player.myPlayer.enjoyCoin >= item.price)
					{
						content = item.currency+"_"+item.price;
						UiPopMsg.uiPopMsg.popUiMsg(AllTag.PopMessageSubject, content, AllTag.ButtonOK, AllTag.ButtonCancel, ConfirmGoMassage, false, false, null);
					}
					else
					{
						content = AllTag.ItemMsgNoCoinWithDemo.Replace("#name#", AllTag.ParmaterNameGem);
						content = content.Replace("#num#", item.price.ToString());
						UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ItemMsgNoGemSubject, content, "Ui/Icon/UI_Gem", AllTag.ButtonOK, AllTag.ButtonCancel, null, ConfirmGoStore, 0f);
					}
					break;
				case "Coin":
					if(Player.myPlayer.gameCoin >= item.price)
					{
						content = item.currency+"_"+item.price;
						UiPopMsg.uiPopMsg.popUiMsg(AllTag.PopMessageSubject, content, AllTag.ButtonOK, AllTag.ButtonCancel, ConfirmGoMassage, false, false, null);
					}
					else
					{
						content = AllTag.ItemMsgNoCoinWithDemo.Replace("#name#", AllTag.ParmaterNameCoin);
						content = content.Replace("#num#", item.price.ToString());
						UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ItemMsgNoCoinSubject, content, "Ui/Icon/UI_Coin", AllTag.ButtonOK, AllTag.ButtonCancel, null, ConfirmGoStore, 0f);
					}
					break;
				}
			}
		}
		else
		{
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.MassageNoMasterSubject, AllTag.MassageNoMasterContent, AllTag.ButtonOK, null, null, false, false, null);
		}
	}

	// 商店
	void ConfirmGoStore(int sel)
	{
		// 1 is the confirming button; any other value does nothing.
		if(sel == 1)
		{
			// titleInfo.updateInfo is passed as the callback that refreshes the title bar.
			UiStore.uiStore.OpenGui("AddCoin", Player.myPlayer.arryMasters, titleInfo.updateInfo, string.Empty);
		}
	}

	// 親密
	void ConfirmGoMassage(int sel)
	{
		// Reads the ticket count again instead of relying on ClickMassage; a ticket is always used
		// before currency. The local balance is reduced before the server call, and when itemName
		// stays null no case matches.
		if(sel == 1)
		{
			// 當前有持有ITEM P003-6
			int	haveItem = Storage.GetStorageCount("ART", "MassageTicket");
			String	itemName = null;
			int		price = 0;

			if(haveItem >= 1)
			{
				itemName = "MassageTicket";
				price = 1;
			}
			else
			{
				BaseStoreItem	item	= BaseStoreItem.getItemByTypeTypeId("ART", "MassageTicket", 1);

				if(item != null)
				{
					itemName = item.currency;
					price = item.price;
				}
			}

			switch(itemName)
			{
			case "MassageTicket":
				Storage.AddStorage("ART", "MassageTicket", -1);
				Save2DB.TouchMaster(Player.myPlayer.storyId, "ART", itemName, price, GotoTouchMode);
				break;
			case "Gem":
				Player.myPlayer.enjoyCoin -= price;
				Save2DB.TouchMaster(Player.myPlayer.storyId, "數值", itemName, price, GotoTouchMode);
				break;
			case "Coin":
				Player.myPlayer.gameCoin -= price;
				Save2DB.TouchMaster(Player.myPlayer.storyId, "數值", itemName, price, GotoTouchMode);
				break;
			}
		}
	}

	private void GotoTouchMode(int resultCode, string descript)
	{
		if(resultCode == 1)
		{
			// Only a successful server result fades to black and starts touch mode.
			UiLoading.Beginning("black", UiRoom.ReadyTouchMode);
		}
	}

	/// <summary>
	/// Hides the RewardCount badge when SummaryRewardAble returns zero or less; a positive total
	/// leaves it as it is.
	/// </summary>
	public void UpdateRewardCount()
	{
		int totalCount = BaseMassageReward.SummaryRewardAble();

		if(totalCount > 0)
		{
		}
		else
		{
			RewardCount.gameObject.SetActive(false);
		}
	}

	private void ClickRewardList()
	{
		// Setting pageMode first makes CompletedOpenGui skip the rank-only wiring and makes the
		// close button return to the rank page.
		pageMode = "reward";
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);

		ArrayList	advAry = BaseAdBanner.GetAdBannerStartWith("UI_RankMassage_");
		if(advAry != null)
		{
			for(int i=0; i<advAry.Count; i++)
			{
				BaseAdBanner	adOne = (BaseAdBanner)advAry[i];
				EnjoyAsset		asset = EnjoyAsset.GetAssetById(adOne.picture, "AD");
				if(asset == null)
				{
					EnjoyAsset.AddAsset(adOne.picture, "AD", true);
				}
			}
		}

		UITexture	BarTop = EnjoyGameObject.GetComponent<UITexture>(RankPanel.gameObject, "PageTop");
		BarTop.transform.localPosition = new Vector3(0f, ScreenScale.screenHeight/2, 0f);

		EnjoySubject	Subject = EnjoyGameObject.GetComponent<EnjoySubject>(BarTop.gameObject, "EnjoySubject");
		Subject.OpenGui(AllTag.RankMassageSubject);

		// setAdBanner builds the reward page once loading completes.
		UiLoading.loading.LoadAssetBundle(true, setAdBanner);
	}

	private void setAdBanner()
	{
		// Destroys the rank page and creates a fresh prefab for the reward page, so its TextureTop
		// frame is present again.
		DestroyGui();
		objMain = NGUITools.AddChild(this.gameObject, prefabMain);
		RankPanel = EnjoyGameObject.GetComponent<UIPanel>(objMain, "pagePanel");

		UITexture	BarTop = EnjoyGameObject.GetComponent<UITexture>(RankPanel.gameObject, "PageTop");
		BarTop.transform.localPosition = new Vector3(0f, ScreenScale.screenHeight/2, 0f);

		EnjoySubject	Subject = EnjoyGameObject.GetComponent<EnjoySubject>(BarTop.gameObject, "EnjoySubject");
		Subject.OpenGui(AllTag.RankMassageSubject);

		UpdateAdBanner();
	}

	/// <summary>
	/// Stacks every "UI_MassageReward" banner by its returned height, then the TextureTop frame,
	/// then one 170-px row for each reward whose serialNum is 1. Example: two 200-px banners put
	/// the frame at -400 and the first reward row at -570.
	/// </summary>
	private void UpdateAdBanner()
	{
		int	nextPos = 0;

		scrollView = EnjoyGameObject.GetComponent<UIScrollView>(RankPanel.gameObject, "Scroll View");
		Contents = EnjoyGameObject.getChildGameObject(scrollView.gameObject, "Contents");
		ArrayList	advAry = BaseAdBanner.GetAdBannerStartWith("UI_MassageReward");

		if(advAry != null)
		{
			for(int i=0; i<advAry.Count; i++)
			{
				BaseAdBanner	adOne = advAry[i] as BaseAdBanner;

				GameObject itemUI;
				itemUI = NGUITools.AddChild(Contents, prefabAd);
				itemUI.name = "AdBanner";
				itemUI.transform.localPosition = new Vector3(0f, nextPos, 0f);

				AdBanner	ad;
				ad = itemUI.GetComponent<AdBanner>();
				nextPos -= (int)ad.OpenGui(adOne, 640);
			}
		}

		// 描述外框
		UITexture	Line1;
		Line1 = EnjoyGameObject.GetComponent<UITexture>(Contents, "TextureTop");
		Line1.transform.localPosition = new Vector3(0f, nextPos, 0f);

		UILabel	Info;
		Info = EnjoyGameObject.GetComponent<UILabel>(Line1.gameObject, "LabelInfo");
		Info.text = AllTag.MassageRewardSubject;
		nextPos -= 170;

		// 獎勵列表
		if(BaseMassageReward.arryRewards != null)
		{
			objArray = new ArrayList();
			arryRewardItems = new ArrayList();

			int	counter = 0;
			for(int i=0; i<BaseMassageReward.arryRewards.Count; i++)
			{
				BaseMassageReward	reward = BaseMassageReward.arryRewards[i] as BaseMassageReward;
				if(reward.serialNum == 1)
				{
					GameObject itemUI;
					itemUI = NGUITools.AddChild(Contents, prefabRewardItem);
					objArray.Add(itemUI);
					itemUI.transform.localPosition = new Vector3(0f, nextPos, 0f);

					RankRewardItem	item;
					item = itemUI.GetComponent<RankRewardItem>();
					// The second argument is true only for the last entry of the whole reward
					// list, even if that entry is not shown. counter is the row's position among
					// the shown rows.
					item.OpenGui(i, (i == BaseMassageReward.arryRewards.Count-1), reward, counter);
					arryRewardItems.Add(item);

					nextPos -= 170;
					counter++;
				}
			}
		}

		scrollView.ResetPosition();
		Contents.transform.localPosition = new Vector3(0f, -ScreenScale.screenHeight, 0f);

		TweenPosition tweenPos;
		tweenPos = TweenPosition.Begin(Contents, 0.5f, Vector3.zero);
		tweenPos.method = UITweener.Method.EaseIn;
		// On the reward page, CompletedOpenGui runs when the slide-in tween finishes rather than
		// through the isFirst check.
		EventDelegate.Add(tweenPos.onFinished, CompletedOpenGui);

		// 計算appbar後剩下的高度
		float	deltaHeight		= 90;	// title的高度
		float	deltaViewHeight	= ScreenScale.screenHeight - deltaHeight;

		// 設定scrollView的區域 (需減去appbar的高度)
		UIPanel	scrollPanel = scrollView.GetComponent<UIPanel>();
		scrollPanel.baseClipRegion = new Vector4(0f, -deltaHeight*0.5f, 640, deltaViewHeight);

		// 重新設定SpringPanel
		float	newViewY = (deltaViewHeight - deltaHeight) * 0.5f;
		scrollView.GetComponent<SpringPanel>().target.y = newViewY;
		scrollView.GetComponent<SpringPanel>().enabled = true;

		// 設置漸層效果範圍
		EnjoyScrollViewDetect appbarDetect = objMain.GetComponent<EnjoyScrollViewDetect>();
		// The 170 matches the reward row spacing used above.
		appbarDetect.setView(objArray, scrollView, newViewY, 170);
	}

	/// <summary>
	/// Destroying objMain also removes every row created under Contents.
	/// </summary>
	private void DestroyGui()
	{
		if(objMain != null)
		{
			NGUITools.Destroy(objMain);
			objMain = null;
		}
	}

	private void ClickPage()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);

		// UIButton.current is the button whose click is being handled.
		switch(UIButton.current.name)
		{
		case "PageTotal":
			arryPage[0].SetSelected(true);
			arryPage[1].SetSelected(false);
			UpdateRank("total");
			break;
		case "PageOnce":
			arryPage[0].SetSelected(false);
			arryPage[1].SetSelected(true);
			UpdateRank("once");
			break;
		}
	}

	/// <summary>
	/// showSerial is a display position on the reward page. Values out of range, or calls made
	/// before that page is built, are ignored.
	/// </summary>
	public void UpdateStatus(int showSerial)
	{
		if(arryRewardItems != null && showSerial >= 0 && showSerial < arryRewardItems.Count)
		{
			RankRewardItem	item = arryRewardItems[showSerial] as RankRewardItem;
			item.UpdateRewardStatus(false);
		}
	}
}
