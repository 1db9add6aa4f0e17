/*
 * Builds the gacha screen's NGUI sub-panels from prefabs: a notice that slides down from above the
 * screen, holds, slides back and destroys itself, a puzzle grid of pieces not yet owned with a
 * full-set reward button, a grid of replacement items, a reward tree of up to three layers, and a
 * rate-info popup. The panel classes lay out child instances and return a computed height.
 * Ownership is read from Storage counts keyed by a type and an id built from the gacha id. Claims
 * are packed into a RewardObject and saved through Save2DB, whose callback refreshes the views.
 * Several classes publish the live instance in a public static field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using FlurryPlugin;

/// <summary>
/// Transient notice: one of the OpenGui methods positions it above the screen and chains two slide
/// tweens, and the second tween's end destroys the object.
/// </summary>
public class GachaNotify : MonoBehaviour
{
	/// <summary>
	/// Set by each OpenGui call; posFrom is both the hidden start and the point the notice slides
	/// back to.
	/// </summary>
	private Vector3 posFrom;
	private Vector3 posTo;
	/// <summary>
	/// Kept so CompletedShow1 can detach its handler from the same tween component.
	/// </summary>
	private TweenPosition tp;

	/// <summary>
	/// Owned by this component: released before each reload and again in OnDestroy.
	/// </summary>
	private Texture2D demoImg;

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Shows an ART item's picture at 80% size with the owned count, e.g. a 200x150 image is drawn
	/// at 160x120.
	/// </summary>
	public void OpenGuiDoubleItem(string itemId)
	{
		UILabel labelProgress = EnjoyGameObject.GetComponent<UILabel>(gameObject,"LabelProgress");
		UITexture imgPicture = EnjoyGameObject.GetComponent<UITexture>(gameObject,"Picture");
		
		// Releases the texture from a previous call so repeated calls do not keep older textures
		// alive.
		EnjoyAsset.DestroyTexture(demoImg);
		demoImg = EnjoyAsset.GetDemoPictureById("ART",itemId);
		if(demoImg != null)
		{
			imgPicture.mainTexture = demoImg;
			
			imgPicture.width = (int)(demoImg.width * 0.8f);
			imgPicture.height = (int)(demoImg.height * 0.8f);
		}

		// The #num# placeholder becomes the current ART storage count for this item.
		labelProgress.text = AllTag.GachaOwnNotify.Replace("#num#",Storage.GetStorageCount("ART",itemId).ToString());
		
		// Starts 60 units above half the screen height and stops 50 below it, e.g. with
		// screenHeight 1136 it moves from y 628 to y 518.
		posFrom = new Vector3(0f,(float)(ScreenScale.screenHeight/2+60),0f);
		posTo = new Vector3(0f,(float)(ScreenScale.screenHeight/2-50),0f);
		
		transform.localPosition = posFrom;

		// Slides in over 0.3 s after a 1.5 s wait, then CompletedShow1 starts the return.
		tp = TweenPosition.Begin(gameObject,0.3f,posTo);
		tp.delay = 1.5f;
		EventDelegate.Add(tp.onFinished,new EventDelegate.Callback(CompletedShow1));
	}
	
	/// <summary>
	/// replaceMode 0 shows the gacha's puzzle progress text with no picture; mode 2 shows the
	/// picture and progress of the tree that holds this piece. Other modes, or a piece with no
	/// tree, destroy the notice at once.
	/// </summary>
	public void OpenGui(BaseGacha gachaData,BaseGachaItem gachaItem)
	{
		bool isShow = false;
		
		UILabel labelProgress = EnjoyGameObject.GetComponent<UILabel>(gameObject,"LabelProgress");
		UISprite slGachaTreeCell = EnjoyGameObject.GetComponent<UISprite>(gameObject,"GachaTreeCell");
		UITexture imgPicture = EnjoyGameObject.GetComponent<UITexture>(gameObject,"Picture");
		
		switch(gachaData.replaceMode)
		{
		case 0:
			isShow = true;
			slGachaTreeCell.spriteName = "UI_Gacha_puzzlePCS";
			imgPicture.gameObject.SetActive(false);
			labelProgress.text = gachaData.GetProgressNotify();
			break;
		case 2:
			BaseGachaTree treeData = BaseGachaTree.GetGachaTreeByPuzzle(gachaData.gachaId,gachaItem.itemId);
			if(treeData != null)
			{
				isShow = true;
				
				// This texture is not stored in demoImg, so OnDestroy does not release it.
				Texture2D img = EnjoyAsset.GetTexture2D("AD",treeData.picture,null);
				if(img != null)
				{
					imgPicture.mainTexture = img;
					
					imgPicture.width = (int)(img.width * 0.8f);
					imgPicture.height = (int)(img.height * 0.8f);
				}
				
				labelProgress.text = treeData.GetProgressNotify();
			}
			break;
		}
		
		if(isShow)
		{
			posFrom = new Vector3(0f,(float)(ScreenScale.screenHeight/2+60),0f);
			posTo = new Vector3(0f,(float)(ScreenScale.screenHeight/2-50),0f);
			
			transform.localPosition = posFrom;

			tp = TweenPosition.Begin(gameObject,0.3f,posTo);
			tp.delay = 1.5f;
			EventDelegate.Add(tp.onFinished,new EventDelegate.Callback(CompletedShow1));
		}
		else
		{
			// Moved off the top first, then destroyed without any tween.
			transform.localPosition = new Vector3(0f,(float)(ScreenScale.screenHeight/2+100),0f);
			NGUITools.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Runs when the slide-in ends: plays the appear sound, then reverses to posFrom after another
	/// 1.5 s hold and hands off to CompletedShow.
	/// </summary>
	private void CompletedShow1()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_GongTaiShi_Appear",1,null,true,0f);

		if(tp != null)
		{
			// NGUI's TweenPosition.Begin reuses the tween already on the object, so without this
			// removal the return slide's end would call CompletedShow1 again and start another
			// cycle.
			EventDelegate.Remove(tp.onFinished,new EventDelegate.Callback(CompletedShow1));
		}

		tp = TweenPosition.Begin(gameObject,0.3f,posFrom);
		tp.delay = 1.5f;
		EventDelegate.Add(tp.onFinished,new EventDelegate.Callback(CompletedShow));
	}
	
	private void CompletedShow()
	{
		NGUITools.Destroy(gameObject);
	}

	void OnDestroy()
	{
		EnjoyAsset.DestroyTexture(demoImg);
	}
}
/// <summary>
/// Puzzle panel for one gacha: a 4-column grid with a cell per piece not yet owned, plus an
/// optional full-set reward button that unlocks once every piece is owned.
/// </summary>
public class GachaPuzzle : MonoBehaviour
{
	public static GachaPuzzle uiGachapuzzle;
	public GameObject prefabCell;

	/// <summary>
	/// Cells still unowned; each is named with its item id, and RefrashGui removes entries once
	/// owned.
	/// </summary>
	private ArrayList arryPuzzleCells = null;
	
	/// <summary>
	/// Counts every piece of this gacha, owned or not, so slots and numbers follow the piece order
	/// and owned pieces leave gaps.
	/// </summary>
	private int totalPuzzle;
	
	private UITexture TexFullReward;
	private UIButton BtnFullReward;
	private UILabel LabelFullReward;
	private BaseGacha gachaData;
	/// <summary>
	/// Result of pushing the full reward; it sets the gift flag when saving.
	/// </summary>
	private RewardObject.REWARD_SATAUS fullRewardStatus;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Returns the panel height the caller uses for layout, or 0 when no gacha items are loaded.
	/// </summary>
	public int OpenGui(BaseGacha gachaData)
	{
		uiGachapuzzle = this;
		this.gachaData = gachaData;

		UILabel labelPuzzleSubject = EnjoyGameObject.GetComponent<UILabel>(gameObject,"LabelPuzzleSubject");
		labelPuzzleSubject.text = AllTag.GachaPuzzleSubject;

		TexFullReward = EnjoyGameObject.GetComponent<UITexture>(gameObject,"BtnFullReward");
		LabelFullReward = EnjoyGameObject.GetComponent<UILabel>(TexFullReward.gameObject,"LabelFullReward");

		// The reward button is kept only when the gacha defines a full reward type; otherwise it
		// is destroyed and TexFullReward is nulled, which RefrashGui checks before touching the
		// button.
		if(gachaData.fullItemType != null && gachaData.fullItemType.Length > 0)
		{
			BtnFullReward = TexFullReward.GetComponent<UIButton>();
			EventDelegate.Add(BtnFullReward.onClick,new EventDelegate.Callback(ClickFullReward));
		}
		else
		{
			NGUITools.Destroy(TexFullReward.gameObject);
			TexFullReward = null;
		}
		
		if(BaseGachaItem.arryGachaItems != null)
		{
			totalPuzzle = 0;
			arryPuzzleCells = new ArrayList();

			//刷入背景圖
			UITexture TexPuzzleBg = EnjoyGameObject.GetComponent<UITexture>(gameObject,"PuzzleContent");
			
			for(int i=0;i<BaseGachaItem.arryGachaItems.Count;i++)
			{
				BaseGachaItem gachaItem = BaseGachaItem.arryGachaItems[i] as BaseGachaItem;
				
				if(gachaItem.gachaId == gachaData.gachaId)
				{
					// Piece id is gachaId plus serial number, e.g. gacha "G1" serial 3 gives
					// "G1_3"; this is also the cell name RefrashGui reads back.
					string itemId = gachaData.gachaId + "_" + gachaItem.serialNum;

					// Owned pieces get no cell, but totalPuzzle still advances below, so their
					// slot stays empty.
					if(Storage.GetStorageCount("PUZZLE",itemId) >=1  || Storage.GetStorageCount("ART",itemId) >= 1)
					{

					}
					else
					{
						GameObject item = NGUITools.AddChild(TexPuzzleBg.gameObject,prefabCell);
						arryPuzzleCells.Add(item);
						item.name = itemId;
						
						// 4 columns 149 apart starting at x -223, rows 149 apart going down; slot
						// 5 is column 1, row 1, at (-74, -149).
						int posX = -223 + (totalPuzzle%4)*149;
						int posY = -149*(totalPuzzle/4);

						item.name = itemId;
						item.transform.localPosition = new Vector3(posX,posY,0);

						UILabel labelCellNum = EnjoyGameObject.GetComponent<UILabel>(item,"LabelCellNum");
						labelCellNum.text = (totalPuzzle+1).ToString();
					}

					totalPuzzle += 1;
				}
			}
			
			UIPanel panelPucContent = TexPuzzleBg.GetComponent<UIPanel>();
			// Rows use integer division plus 180, e.g. 10 pieces give 2*149+180 = 478, so the
			// button sits at y -508.
			int puzzleHeight = 149*(totalPuzzle/4) + 180;

			if(TexFullReward != null)
			{
				BtnFullReward.transform.localPosition = new Vector3(0f,-puzzleHeight - 30,0f);
			}

			// Adds 100 for the button area, e.g. 478 becomes 578, and the clip region is centred
			// at -289 so it spans from 0 down to -578.
			puzzleHeight += 100;

			panelPucContent.baseClipRegion = new Vector4(4,-puzzleHeight/2,595,puzzleHeight);

			UISprite slMask = GetComponent<UISprite>();
			slMask.height = puzzleHeight;

			// Sets the reward button state right after layout.
			RefrashGui();
			return puzzleHeight;
		}
		
		return 0;

	}

	/// <summary>
	/// Scales the background image to cover the grid; it reads totalPuzzle, so it is meant to run
	/// after OpenGui.
	/// </summary>
	public void UpdatePuzzleBG(BaseGacha gachaData)
	{
		this.gachaData = gachaData;
		UITexture TexPuzzleBg = EnjoyGameObject.GetComponent<UITexture>(gameObject,"PuzzleContent");
		
		if(gachaData != null )
		{
			BaseAdBanner ad = BaseAdBanner.GetAdBanner(gachaData.puzzleBG);
			Texture texPuzzleBg = null;
			Debug.Log("gachaData.puzzleBG=" + gachaData.puzzleBG);
			
			if(ad != null)
			{
				Debug.Log("ad.picture=" + ad.picture);
				texPuzzleBg = EnjoyAsset.GetTexture2D("AD",ad.picture,null);
			}
			
			// A missing banner clears the background texture.
			TexPuzzleBg.mainTexture = texPuzzleBg;
			
			if(texPuzzleBg != null)
			{
				int cellSize = 595;
				int maxHeight = 149*(totalPuzzle/4);
				
				// Takes the larger ratio so both the 595 width and the rows' height are covered,
				// e.g. an 800x600 image with 12 pieces (height 447) gives rates 0.744 and 0.745
				// and ends at 596x447.
				float rateW = (float)cellSize/(float)texPuzzleBg.width;
				float rateH = (float)maxHeight/(float)texPuzzleBg.height;
				float rate = Mathf.Max(rateW,rateH);
				
				TexPuzzleBg.width = (int)(rate * texPuzzleBg.width);
				TexPuzzleBg.height = (int)(rate * texPuzzleBg.height);
			}
		}
	}

	/// <summary>
	/// Collapses cells for pieces now owned and sets the full-reward button to claimable, claimed
	/// or locked.
	/// </summary>
	public void RefrashGui()
	{
		if(arryPuzzleCells != null)
		{
			// Stays true only when every remaining cell counts as owned, including when no cells
			// remain.
			bool showFullReward = true;

			// Walks backward so RemoveAt does not shift entries not yet visited.
			for(int i = arryPuzzleCells.Count - 1 ; i >= 0 ; i--)
			{
				try
				{
					GameObject cell = arryPuzzleCells[i] as GameObject;
					string itemId = cell.name;
					
					BaseGachaItem puzzle = BaseGachaItem.GetGachaItemByPuzzle(gachaData.gachaId,itemId);
					
					// A piece counts as owned through PUZZLE or ART storage, or when it maps to a
					// DRESS or DECORATION item that is in storage.
					if(Storage.GetStorageCount("PUZZLE",itemId) >=1  || Storage.GetStorageCount("ART",itemId) >= 1 || 
					   (puzzle != null && (puzzle.itemType == "DRESS" || puzzle.itemType == "DECORATION") && Storage.GetStorageCount(puzzle.itemType,puzzle.itemId)>=1 ))
					{
						// Scaling x to 0 hides the cell without destroying it; it leaves the list
						// so later refreshes skip it.
						TweenScale.Begin(cell,0.5f,new Vector3(0,1,1));
						arryPuzzleCells.RemoveAt(i);
					}
					else
					{
						showFullReward = false;
					}
				}
				catch(Exception ex)
				{
					Debug.Log("拼圖更新發生錯誤..."+ex);
				}
			}


			if(TexFullReward != null)
			{
				if(showFullReward)
				{
					// The "_Full" entries written by ClickFullReward mark the full reward as
					// claimed.
					if(Storage.GetStorageCount("PUZZLE",gachaData.gachaId + "_Full") > 0 || Storage.GetStorageCount("ART",gachaData.gachaId + "_Full") > 0)
					{
						TexFullReward.mainTexture = (Texture)Resources.Load("Ui/UiBtn/UI_Mission_btn_disable",typeof(Texture2D));
						BtnFullReward.enabled = false;
						LabelFullReward.text = AllTag.GachaFullRewarded;
					}
					else
					{
						TexFullReward.mainTexture = (Texture)Resources.Load("Ui/UiBtn/UI_Mission_btn1",typeof(Texture2D));
						BtnFullReward.enabled = true;
						LabelFullReward.text = AllTag.GachaFullToReward;
					}
				}
				else
				{
					TexFullReward.mainTexture = (Texture)Resources.Load("Ui/UiBtn/UI_Mission_btn_disable",typeof(Texture2D));
					BtnFullReward.enabled = false;
					LabelFullReward.text = "集滿拼圖 兌換獎勵";
				}
			}
		}
	}

	/// <summary>
	/// Besides the real reward, pushes PUZZLE and ART "_Full" markers that RefrashGui reads to show
	/// the reward as claimed.
	/// </summary>
	private void ClickFullReward()
	{
		if(gachaData != null && gachaData.fullItemType != null && gachaData.fullItemType.Length > 0)
		{
			RewardObject rewardObject = new RewardObject();
			rewardObject.PushRewardItem("PUZZLE",gachaData.gachaId + "_Full",1,null,"add",false);
			rewardObject.PushRewardItem("ART",gachaData.gachaId + "_Full",1,null,"add",false);
			fullRewardStatus = rewardObject.PushRewardItem(gachaData.fullItemType,gachaData.fullItemId,gachaData.fullItemCount,AllTag.GachaMsgGot,"add",false);

			// The gift flag comes only from the status of the real reward's push.
			Save2DB.SaveRewardObject("GachaFull",(fullRewardStatus == RewardObject.REWARD_SATAUS.Gift),rewardObject.arryItems,CompleteFullReward,true,null);
		}
	}
	
	/// <summary>
	/// Only result code 1 counts as success; story rewards offer to read now, other types show a
	/// message with the item name and count.
	/// </summary>
	private void CompleteFullReward(int resuleCode,string descript)
	{
		if(resuleCode == 1)
		{
			switch(gachaData.fullItemType)
			{
			case "EPISODE":
			case "EVENT":

				if(UiPopMsg.uiPopMsg != null)
				{
					UiPopMsg.uiPopMsg.popUiMsg(AllTag.GachaMsgGot,
					                           AllTag.GachaMsgGotStory,
					                           AllTag.GachaMsgReadStory,
					                           AllTag.GachaMsgReadLater,ConfirmFullRewardStory);
				}

				break;
			default:
				if(UiPopMsg.uiPopMsg != null)
				{
					string msg = AllTag.GiftMsgContent;
					BaseParameters.CommonItemData itemData = BaseParameters.GetCommonItemData(gachaData.fullItemType,gachaData.fullItemId);
					msg = msg.Replace("#name#",itemData.name);
					msg = msg.Replace("#num#",gachaData.fullItemCount.ToString());
					
					UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.SerialNumSuccessSubject,msg,gachaData.fullItemType + "," + gachaData.fullItemId,AllTag.ButtonOK,null,null,ConfirmFullReward);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Closing the gift message refreshes the panel so the button shows as claimed.
	/// </summary>
	private void ConfirmFullReward(int sel)
	{
		RefrashGui();
	}

	/// <summary>
	/// Choice 1 plays the reward story, with event version 1 when the event is not found; any other
	/// choice refreshes the panel.
	/// </summary>
	private void ConfirmFullRewardStory(int sel)
	{
		if(sel == 1)
		{
			UiGacha.isFromGacha = true;
			string storyFile = "Gacha/Story/" + gachaData.fullItemId;
			int eventVer = 1;
			BaseEvent eventData = BaseEvent.GetEventById(gachaData.fullItemId,BaseGacha.arryEvents);
			if(eventData != null)
				eventVer = eventData.eventVer;
			
			UiTalk.CallStory(true,storyFile,UiGacha.CompletedReadGachaStory,null,gachaData.fullItemId,eventVer);
		}
		else
		{
			RefrashGui();
		}
	}
}
/// <summary>
/// Grid of this gacha's items flagged isShow, five per row, each driven by a GachaItem component.
/// </summary>
public class GachaReplacement : MonoBehaviour
{
	public static GachaReplacement uiGachaReplacement;
	public GameObject prefabItem;

	private ArrayList arryItems = null;

	// Use this for initialization
	void Start ()
	{

	}
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Returns the layout height; mask, bottom piece and collider are sized from it.
	/// </summary>
	public int OpenGui(BaseGacha gachaData)
	{
		uiGachaReplacement = this;
		int height = 0;

		if(BaseGachaItem.arryGachaItems != null)
		{
			arryItems = new ArrayList();
			int totalItem = 0;

			for(int i = 0 ; i < BaseGachaItem.arryGachaItems.Count ; i++)
			{
				BaseGachaItem gachaItem = BaseGachaItem.arryGachaItems[i] as BaseGachaItem;

				if(gachaItem.gachaId == gachaData.gachaId && gachaItem.isShow == true)
				{
					GameObject item = NGUITools.AddChild(gameObject,prefabItem);

					// 5 columns 120 apart from x -240, rows 120 apart from y -170; item 6 lands at
					// (-120, -290).
					int posX = -240+120*(totalItem%5);
					int posY = -170-120*(totalItem/5);

					item.name = "RewardItem_" + totalItem;
					item.transform.localPosition = new Vector3(posX,posY,0);

					GachaItem gachaItemCell = item.GetComponent<GachaItem>();
					gachaItemCell.OpenGui(gachaItem);
					arryItems.Add(gachaItemCell);

					totalItem += 1;
				}
			}

			// A full last row would otherwise add an empty row: 10 items become 9, so 9/5+1 gives
			// 2 rows and height 410, the same as 7 items.
			if(totalItem > 0 && totalItem%5 == 0)
				totalItem -= 1;

			height = (totalItem/5+1)*120+170;
		}

		UISprite slMask = GetComponent<UISprite>();
		// The mask is 80 shorter than the height and the bottom piece sits 50 above the height
		// mark.
		slMask.height = height - 80;

		UISprite BgBottom = EnjoyGameObject.GetComponent<UISprite>(gameObject,"BgBottom");
		BgBottom.transform.localPosition = new Vector3(0f,(float)(-height + 50),0f);

		BoxCollider boxCollider = GetComponent<BoxCollider>();
		boxCollider.size = new Vector3(640,slMask.height+BgBottom.height,0);
		// Centres the collider half its height below the origin so it extends downward over the
		// panel.
		boxCollider.center = new Vector3(0,-boxCollider.size.y/2,0);

		return height;
	}

	/// <summary>
	/// Redraws only cells from the last OpenGui; before that it does nothing.
	/// </summary>
	public void RefrashGui()
	{
		if(arryItems != null)
		{
			for(int i=0;i<arryItems.Count;i++)
			{
				GachaItem item = arryItems[i] as GachaItem;
				item.OpenGui(null);
			}
		}

	}
}
/// <summary>
/// Reward tree of up to three layers; each layer's cells are centred in a row, with cells below the
/// first layer getting two connector lines.
/// </summary>
public class GachaTree : MonoBehaviour
{
	public static GachaTree uiGachaTree;
	public GameObject prefabCell;
	public GameObject prefabLine;

	private ArrayList arryTreeCell = null;

	void Awake()
	{
		uiGachaTree = this;
	}
	// Use this for initialization
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}
	
	/// <summary>
	/// Stops at the first empty layer. Returns the mask height minus 220, e.g. 3 layers end top at
	/// -760, mask 760, result 540; an empty first layer returns 0.
	/// </summary>
	public int OpenGui(string gachaId)
	{
		UILabel labelTreeSubject = EnjoyGameObject.GetComponent<UILabel>(gameObject,"LabelTreeSubject");
		labelTreeSubject.text = AllTag.GachaPuzzleSubject;

		int height = 140;
		int top = -220;
		int layer = 1;
		
		arryTreeCell = new ArrayList();

		for(;layer <= 3;layer++)
		{
			ArrayList arryTree = BaseGachaTree.GetGachaTreeById(gachaId,layer);
			
			// Two cells are spaced 280 apart, any other count 140, so 3 cells sit at -140, 0, 140
			// and 2 cells at -140 and 140.
			if(arryTree.Count == 2)
			{
				height = 280;
			}
			else
			{
				height = 140;
			}

			if(arryTree.Count > 0)
			{
				int posX = -(arryTree.Count - 1)*height/2;

				for(int i = 0 ; i < arryTree.Count ; i++)
				{
					BaseGachaTree tree = arryTree[i] as BaseGachaTree;
					
					GameObject newItem = NGUITools.AddChild(gameObject,prefabCell);
					newItem.transform.localPosition = new Vector3(posX + height*i,top,0);
					newItem.name = "GachaTree_" + tree.layer;
					GachaTreeCell gachaTreeCell = newItem.GetComponent<GachaTreeCell>();
					gachaTreeCell.OpenGui(tree);
					arryTreeCell.Add(gachaTreeCell);

					// The two lines sit 80 above the cell at x -50 and +50; the second is mirrored
					// by its -1 x scale.
					if(layer != 1)
					{
						GameObject newLine = NGUITools.AddChild(gameObject,prefabLine);
						newLine.transform.localPosition = newItem.transform.localPosition + new Vector3(-50,80,0);

						newLine = NGUITools.AddChild(gameObject,prefabLine);
						newLine.transform.localPosition = newItem.transform.localPosition + new Vector3(50,80,0);
						newLine.transform.localScale = new Vector3(-1,1,1);
					}
				}

				top -= 180;
			}
			else
				break;
		}

		UISprite slMask = GetComponent<UISprite>();
		slMask.height = Mathf.Abs(top);

		return slMask.height - 220;
	}

	/// <summary>
	/// Re-reads reward state for every cell built by the last OpenGui.
	/// </summary>
	public void UpdatTreeProgress()
	{
		if(arryTreeCell != null)
		{
			for(int i=0;i<arryTreeCell.Count;i++)
			{
				GachaTreeCell cell = arryTreeCell[i] as GachaTreeCell;
				cell.UpdateProgress();
			}
		}
	}
	
}
/// <summary>
/// One tree node: picture plus a reward button that is claimable, locked with progress text, or
/// replaced by a claimed stamp.
/// </summary>
public class GachaTreeCell : MonoBehaviour
{
	private UIButton	BtnReward;
	private UITexture	Rewarded;
	private BoxCollider	BoxReward;
	private BaseGachaTree treeData;
	private UILabel		LabelReward;


	// Use this for initialization
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	/// <summary>
	/// Must run before UpdateProgress, which uses the fields set here; each call adds another click
	/// handler to the button.
	/// </summary>
	public void OpenGui(BaseGachaTree tree)
	{
		treeData = tree;
		
		UITexture TexPicture = EnjoyGameObject.GetComponent<UITexture>(gameObject,"Picture");
		
		BtnReward = EnjoyGameObject.GetComponent<UIButton>(gameObject,"BtnReward");
		BoxReward = BtnReward.GetComponent<BoxCollider>();
		LabelReward = EnjoyGameObject.GetComponent<UILabel>(BtnReward.gameObject,"LabelReward");
		Rewarded = EnjoyGameObject.GetComponent<UITexture>(gameObject,"Rewarded");
		
		Texture2D picture = EnjoyAsset.GetTexture2D("AD",tree.picture,null);
		
		EventDelegate.Add(BtnReward.onClick,new EventDelegate.Callback(ClickReward));
		
		if(picture != null)
		{
			TexPicture.mainTexture = picture;
			TexPicture.width = picture.width;
			TexPicture.height = picture.height;
		}

		UpdateProgress();
	}

	public void UpdateProgress()
	{
		if (treeData.IsRewarded())
		{
			BtnReward.gameObject.SetActive(false);
			
			// The pop from 3x to 1x plays only when the stamp turns on, not on later refreshes.
			if(!Rewarded.gameObject.activeSelf)
			{
				Rewarded.gameObject.SetActive(true);
				Rewarded.transform.localScale = new Vector3(3,3,1f);
				TweenScale ts = TweenScale.Begin(Rewarded.gameObject,0.5f,new Vector3(1,1,1f));
				ts.from = new Vector3(3,3,1f);
			}
		}
		else
		{
			BtnReward.gameObject.SetActive(true);
			Rewarded.gameObject.SetActive(false);
			UITexture tex = BtnReward.GetComponent<UITexture>();
			
			if(treeData.IsRewardAble())
			{
				tex.mainTexture = (Texture)Resources.Load("Ui/UiBtn/Button_Brown_s",typeof(Texture2D));
				BoxReward.enabled = true;
				LabelReward.text = AllTag.ButtonReward;
			}
			else
			{
				tex.mainTexture = (Texture)Resources.Load("Ui/UiBtn/Button_Disable_s",typeof(Texture2D));
				// Disabling the collider blocks clicks while the texture shows the disabled look.
				BoxReward.enabled = false;
				LabelReward.text = treeData.GetPregress();
			}
		}
	}
	
	/// <summary>
	/// Claims the node's reward; nothing happens when no UiPopMsg is available.
	/// </summary>
	private void ClickReward()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button",1,null,true,0f);

		if(UiPopMsg.uiPopMsg != null)
		{
			RewardObject rewardObject = new RewardObject();
			RewardObject.REWARD_SATAUS status = rewardObject.PushRewardItem(treeData.rewardType,treeData.rewardId,1,AllTag.GachaMsgGot,"add",false);

			switch(treeData.rewardType)
			{
			case "EPISODE":
			case "EVENT":
				
				// Story rewards also get an album entry: created as OWNED when missing and the
				// event is known, or raised to OWNED when its status is 0 or less.
				Album albumData = Album.GetAlbumByEventId(treeData.rewardId);
				if(albumData == null)
				{
					BaseEvent eventData = BaseEvent.GetEventById(treeData.rewardId,BaseGacha.arryEvents);
					if(eventData != null)
					{
						albumData = new Album();
						albumData.storyId = eventData.storyId;
						albumData.eventId = treeData.rewardId;
						albumData.selections = 0;
						albumData.status = (int)Album.TYPE.OWNED;
						
						Album.arryAlbums.Add(albumData);
						rewardObject.PushRewardAlbum(albumData);
					}
				}
				else if(albumData.status <= 0)
				{
					albumData.status = (int)Album.TYPE.OWNED;
					rewardObject.PushRewardAlbum(albumData);
				}
				
				// A story reward on this gacha's layer-0 entry is granted too, and its album entry
				// is set to READ.
				BaseGachaTree item = BaseGachaTree.GetGachaTreeByLayerId(treeData.gachaId,0);
				if(item != null)
				{
					switch(item.rewardType)
					{
					case "EPISODE":
					case "EVENT":
						
						rewardObject.PushRewardItem(item.rewardType,item.rewardId,1,null,"add",false);
						
						albumData = Album.GetAlbumByEventId(item.rewardId);
						if(albumData == null)
						{
							BaseEvent eventData = BaseEvent.GetEventById(item.rewardId,BaseGacha.arryEvents);
							if(eventData != null)
							{
								albumData = new Album();
								albumData.storyId = eventData.storyId;
								albumData.eventId = item.rewardId;
								albumData.selections = 0;
								albumData.status = (int)Album.TYPE.READ;
								Album.arryAlbums.Add(albumData);
								rewardObject.PushRewardAlbum(albumData);
							}
						}
						else if(albumData.status <= 0)
						{
							albumData.status = (int)Album.TYPE.READ;
							rewardObject.PushRewardAlbum(albumData);
						}
						break;
					}
				}
				break;
			}

			// When the suit value needs updating it is saved too, and the player's action point
			// cap is recomputed.
			if(BaseParameters.isUpdateSuitValue())
			{
				rewardObject.PushRewardItem("ART","SuitableValue",BaseDecorationItem.getSuitValueCnt(true),null,"update",false);
				Player.myPlayer.actionPointMax = Player.myPlayer.GetActionPointMax();
			}
			
			Save2DB.SaveRewardObject("GachaTree",(status == RewardObject.REWARD_SATAUS.Gift),rewardObject.arryItems,CompletedRewrd,false,null);
		}
	}

	/// <summary>
	/// On success (code 1) story rewards ask whether to read now, and the main gacha screen
	/// refreshes for every reward type.
	/// </summary>
	private void CompletedRewrd(int resultCode,string descript)
	{
		if(resultCode == 1)
		{
			if(treeData.rewardType == "EPISODE" || treeData.rewardType == "EVENT")
			{
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.GachaMsgGot,
				                           AllTag.GachaMsgGotStory,
				                           AllTag.GachaMsgReadStory,
				                           AllTag.GachaMsgReadLater,ConfirmReadStory);
			}

			if(UiGacha.uiGacha != null)
			{
				UiGacha.uiGacha.RefrashAfterGacha();
			}
		}
	}

	/// <summary>
	/// Choice 1 marks the album entry READ, creating it if missing, saves that without a callback
	/// only when something changed, then plays the story.
	/// </summary>
	private void ConfirmReadStory(int sel)
	{
		if(sel == 1)
		{
			UiGacha.isFromGacha = true;
			int eventVer = 1;

			RewardObject rewardObject = null;

			Album albumData = Album.GetAlbumByEventId(treeData.rewardId);
			BaseEvent eventData = BaseEvent.GetEventById(treeData.rewardId,BaseGacha.arryEvents);
			if(eventData != null)
				eventVer = eventData.eventVer;

			if(albumData == null)
			{
				if(eventData != null)
				{
					eventVer = eventData.eventVer;
					albumData = new Album();
					albumData.storyId = eventData.storyId;
					albumData.eventId = treeData.rewardId;
					albumData.selections = 0;
					albumData.status = (int)Album.TYPE.READ;
					Album.arryAlbums.Add(albumData);
					rewardObject = new RewardObject();
					rewardObject.PushRewardAlbum(albumData);
				}
			}
			else if(albumData.status < (int)Album.TYPE.READ)
			{
				albumData.status = (int)Album.TYPE.READ;
				rewardObject = new RewardObject();
				rewardObject.PushRewardAlbum(albumData);
			}

			if(rewardObject != null)
			{
				Save2DB.SaveRewardObject("GachaTree",false,rewardObject.arryItems,null,false,null);
			}

			string storyFile = "Gacha/Story/" + treeData.rewardId;
			UiTalk.CallStory(true,storyFile,UiGacha.CompletedReadGachaStory,null,treeData.rewardId,eventVer);
		}
	}
}
	
/// <summary>
/// Popup showing gacha rate text; one instance exists at a time until closed.
/// </summary>
public class UiGachaChances : MonoBehaviour
{
	public static UiGachaChances uiGachaChances;
	public GameObject prefabMain;

	private GameObject objMain;

	// Use this for initialization
	void Start ()
	{
		uiGachaChances = this;
	}

	/// <summary>
	/// Does nothing while a popup is open, so repeated calls do not stack copies.
	/// </summary>
	public void openGui(string info)
	{
		if(objMain == null)
		{
			objMain = NGUITools.AddChild(gameObject,prefabMain);
			
			UILabel labelSubject = EnjoyGameObject.GetComponent<UILabel>(objMain,"LabelSubject");
			labelSubject.text = AllTag.GachaRateSubject;
			
			UILabel labelInfo = EnjoyGameObject.GetComponent<UILabel>(objMain,"LabelInfo");
			labelInfo.text = info;
			
			BoxCollider box = EnjoyGameObject.GetComponent<BoxCollider>(objMain,"LabelInfo");
			// Fits the text's collider to the label's measured size, hanging downward from its top
			// edge.
			box.center = new Vector3(255f,-labelInfo.height*0.5f,0);
			box.size = new Vector3(labelInfo.width,labelInfo.height,1f);
			
			UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(objMain,"btnClose");
			// The true argument makes the close handler fire once and then detach; the same close
			// also runs from the escape key.
			EventDelegate.Add(btnClose.onClick,ClickClose,true);
			EnjoyEscape.addEscapeEvent(ClickClose);
		}
	}
	
	/// <summary>
	/// Clearing objMain lets the next openGui build a fresh popup.
	/// </summary>
	private void ClickClose()
	{
		EnjoyEscape.eventRemove();
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Back_button",1,null,true,0f);

		if(objMain != null)
			NGUITools.Destroy(objMain);
		
		objMain = null;
	}
}
