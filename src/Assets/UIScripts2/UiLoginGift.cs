/*
 * Shows a 30-day login reward board and grants today's reward. openGui builds the panel and calls
 * setInfo, which lays out the day cells and stamps the days already claimed. After the opening
 * tween, showStamp animates a stamp onto today's cell, and twComplete then enables closing and
 * saves the reward along with a counter increment. When opened with isFromAd, no stamp is added,
 * nothing is saved and the close button appears at once. clickClose frees the cell textures and
 * destroys the panel; outside the ad path it then saves and pops a login pack gift.
 */
using UnityEngine;
using System.Collections;

public class UiLoginGift : MonoBehaviour
{
	/// <summary>
	/// Set in Start to the started instance, giving other scripts static access to it.
	/// </summary>
	public static UiLoginGift		uiLoginGift;
	public GameObject				prefabMain;
	public GameObject				prefabList;
	public GameObject				prefabStmp;

	private ArrayList				objArray;
	private GameObject				objMain;
	private GameObject				objInfo;
	private UIButton				bntClose;
	private bool					isFromAd = false;
		
	void Start()
	{
		uiLoginGift = this;
	}

	public void openGui(bool isFromAd = false)
	{
		// objMain doubles as the open flag, so a call while the panel exists does nothing.
		if( objMain == null )
		{
			this.isFromAd = isFromAd;
			if(BaseLoginRewardInfo.id == null || BaseLoginRewardInfo.id == string.Empty)
			{
				return;
			}
			EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0);
			objMain = NGUITools.AddChild(this.gameObject, prefabMain);
			objInfo = objMain.transform.Find("TextureBg").gameObject;

			bntClose = EnjoyGameObject.GetComponent<UIButton> (objInfo, "BtnClose");
			UILabel bntLabel = EnjoyGameObject.GetComponent <UILabel>(bntClose.gameObject, "Label");
			bntLabel.text = AllTag.ButtonOK;
			bntClose.gameObject.SetActive(false);

			UILabel labelTitle = EnjoyGameObject.GetComponent <UILabel>(objInfo, "LabelTitle");
			labelTitle.text = AllTag.LoginRewardSubject;

			UILabel labelDate = EnjoyGameObject.GetComponent <UILabel>(objInfo, "LabelDate");
			// startTime and endTime must both hold values here, since .Value is read directly.
			labelDate.text = AllTag.LoginRewardDate + BaseLoginRewardInfo.startTime.Value.ToString("MM/dd") + "~" + BaseLoginRewardInfo.endTime.Value.ToString("MM/dd");

			setInfo();

			objInfo.transform.localScale = new Vector3(0.8f, 0.8f, 0);
			TweenScale twScale2 = TweenScale.Begin (objInfo, 0.4f, new Vector2 (1, 1));
			twScale2.method = UITweener.Method.BounceIn;

			if(isFromAd)
			{
				showClose();
			}
			else
			{
				EventDelegate.Add (twScale2.onFinished, showStamp);
			}
		}
	}

	void setInfo()
	{
		objArray = new ArrayList();
		// Stored count of days already claimed; e.g. stored 3 gives stampCnt 4 and stampCntTemp 3,
		// so cells 0 to 2 get stamps up front.
		int stampCnt = Storage.GetStorageCount("ART", "LOGINREWARD" + BaseLoginRewardInfo.id);
		stampCnt++;
		int stampCntTemp = stampCnt - 1;

		// Always 30 cells; a day with no reward entry gets an empty texture and label.
		for(int i = 0; i < 30; ++i)
		{
			GameObject objList = NGUITools.AddChild (objInfo, prefabList);
			objArray.Add(objList);

			BaseLoginRewardInfo rewardInfo = BaseLoginRewardInfo.getInfoByLoginDay(i + 1);
			UITexture texture = objList.GetComponent <UITexture>();
			UILabel labelInfo = EnjoyGameObject.GetComponent<UILabel>(objList, "LabelInfo");

			if(i < stampCntTemp)
			{
				GameObject objStmp = NGUITools.AddChild (objList, prefabStmp);
				objStmp.transform.localPosition = new Vector2 (20, -30);
			}

			if(rewardInfo != null)
			{
				texture.mainTexture = EnjoyAsset.GetDemoPictureById(rewardInfo.rewardType, rewardInfo.rewardId);
				labelInfo.text = "x" + rewardInfo.rewardCount;
			}
			else
			{
				texture.mainTexture = null;
				labelInfo.text = string.Empty;
			}
			
			// Five columns 100 apart from x -200, rows 110 apart down from y 240; e.g. i=7 gives x
			// 0 and y 130, since i/5 is already integer division.
			int x = (-200) + 100 * (i % 5);
			int y = 240 - 110 * Mathf.FloorToInt(i / 5);
			objList.transform.localPosition = new Vector2( x, y);
		}
	}

	void showStamp()
	{
		EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_SFX_Cake_appear", 1, null, true, 0);

		int stampCnt = Storage.GetStorageCount("ART", "LOGINREWARD" + BaseLoginRewardInfo.id);
		stampCnt++;

		// Index stampCnt-1 equals the stored count, which is today's cell; e.g. stored 3 picks the
		// fourth cell. This holds only while the stored count is below 30.
		GameObject objList = objArray[stampCnt - 1] as GameObject;
		GameObject objStmp = NGUITools.AddChild (objList, prefabStmp);
		objStmp.transform.localPosition = new Vector2 (20, -30);
		// The stamp starts at scale 0, then the tween runs from 3x down to 1x after a 0.3 s delay.
		objStmp.transform.localScale = new Vector2 (0, 0);

		TweenScale twScale = TweenScale.Begin (objStmp, 0.8f, new Vector2 (1, 1));
		twScale.method = UITweener.Method.BounceIn;
		twScale.from	= new Vector2 (3, 3);
		twScale.delay	= 0.3f;

		EventDelegate.Add (twScale.onFinished, twComplete);
	}

	void twComplete()
	{
		bntClose.gameObject.SetActive(true);
		EventDelegate.Add (bntClose.onClick, clickClose);
		EnjoyEscape.addEscapeEvent (new EnjoyParameters.OnCompleted (clickClose));

		//cnt for giftbox
		bool isOpenGiftbox = false;
		// The same read plus one, so rewardInfo is the reward for the day just stamped.
		int stampCnt = Storage.GetStorageCount("ART", "LOGINREWARD" + BaseLoginRewardInfo.id);
		stampCnt ++;
		BaseLoginRewardInfo rewardInfo = BaseLoginRewardInfo.getInfoByLoginDay(stampCnt);

		RewardObject obj = new RewardObject ();
		obj.PushRewardItem("ART", "LOGINREWARD", 0, null, "update");
		// Adds 1 to this campaign's counter, so the next open stamps the following day.
		obj.PushRewardItem("ART", "LOGINREWARD" + BaseLoginRewardInfo.id, 1, null, "add");

		if(rewardInfo != null)
		{
			RewardObject.REWARD_SATAUS status = obj.PushRewardItem(rewardInfo.rewardType, rewardInfo.rewardId, rewardInfo.rewardCount, null, "add");
			// A Gift status tells SaveRewardObject to open a gift box.
			if(status == RewardObject.REWARD_SATAUS.Gift)
			{
				isOpenGiftbox = true;
			}
		}

		if(BaseParameters.isUpdateSuitValue())
		{
			obj.PushRewardItem("ART", "SuitableValue", BaseDecorationItem.getSuitValueCnt(true), null, "update");
			Player.myPlayer.actionPointMax = Player.myPlayer.GetActionPointMax();
		}
		
		Save2DB.SaveRewardObject("LoginChainUpdate", isOpenGiftbox, obj.arryItems);
	}

	void showClose()
	{
		bntClose.gameObject.SetActive(true);
		EventDelegate.Add (bntClose.onClick, clickClose);
		EnjoyEscape.addEscapeEvent (new EnjoyParameters.OnCompleted (clickClose));
	}
	
	void clickClose()
	{
		// objArray stays null until a panel is first built.
		if(objArray != null)
		{
			for (int i = 0; i < objArray.Count; ++i) 
			{
				GameObject objList = objArray[i] as GameObject;
				UITexture texture = objList.GetComponent <UITexture>();
				if(texture != null)
				{
					EnjoyAsset.DestroyTexture(texture.mainTexture);
				}
			}
		}
		EnjoyEscape.eventRemove();
		EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1, null, true, 0);
		NGUITools.Destroy(objMain);
		// Clearing objMain lets openGui build the panel again.
		objMain = null;

		if(isFromAd)
		{
			return;
		}

		//pop login pack gift
		PackItemInfo info = PackItemInfo.getLoginPackGift();
		// The pack gift is saved and shown only when a popup instance exists and a pack is
		// defined.
		if(UiPopMsg.uiPopMsg != null && info != null)
		{
			RewardObject obj = new RewardObject();
			obj.PushRewardItem( info.itemType, info.itemId, info.quantity, null, "add");
			Save2DB.SaveRewardObject("LoginPackGift", false, obj.arryItems);

			EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true);
			UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.BattleRewardMsg, info.descrip, info.picture, AllTag.ButtonOK, null, null, null, 0);
		}
	}
}
