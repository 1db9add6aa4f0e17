/*
 * Builds a header row of resource counters (gems, coins, love, stars and similar) for the screen
 * named by the string passed to OpenGui. OpenGui picks which counters the screen gets and creates
 * one child per counter from the prefab. It hands each child to setInfo, which sets its icon and
 * first value and records it. updateInfo later rewrites the labels of the recorded children from
 * current player and storage data, so it must run only after OpenGui.
 */
using UnityEngine;
using System.Collections;

public class UiTitlePlayerInfo : MonoBehaviour {
	/// <summary>
	/// The screen name given to OpenGui, kept so the STAR counter can choose between achievement
	/// stars and recipe stars.
	/// </summary>
	string nowType = string.Empty;

	/// <summary>
	/// Created counter objects, index-aligned with arryType: entry i of each list describes the
	/// same child.
	/// </summary>
	ArrayList arryInfo;
	ArrayList arryType;
	enum EnumTitleInfo
	{
		UiStore,
	}
	
	public GameObject prefabInfo;

	//初始化 
	public void OpenGui(string type){

		// Keep the screen name before setInfo runs, because its STAR case reads it.
		nowType = type;

		arryInfo = new ArrayList();
		arryType = new ArrayList();
		
		bool isLove 			= false;
		bool isGem 				= false;
		bool isCoin 			= false;
		bool isAp 				= false;
		bool isStar 			= false;
		bool isSubspecie 		= false;
		bool isIdea 			= false;
		bool isGift  			= false;
		bool isMassage  		= false;
		bool isMasterGift  		= false;
		bool isGiftTime  		= false;

		// A screen name not listed here leaves every flag false, so no counters are created and
		// the layout loop does nothing.
		switch(type){
		case "UiStore":
			isGem 		= true;
			isCoin 		= true;
			break;
		case "UiStorage":
			isGem 		= true;
			isCoin 		= true;
			break;
		case "BattleList":
			isGem 		= true;
			isCoin 		= true;
			break;
		case "UiBakeRoom":
			isGem 		= true;
			isCoin 		= true;
			break;
		case "UiGacha":
			isGem 		= true;
			isCoin 		= true;
			break;
		case "UiRecipeInfo":
			isStar 		= true;
			isSubspecie = true;
			break;
		case "UiRecipeList":
			isGem 		= true;
			isCoin 		= true;
			break;
		case "UiPlayerInfo":
			isLove 		= true;
			isIdea 		= true;
			break;
		case "UiMission":
			isLove 		= true;
			break;
		case "UiGift":
			isGift 		= true;
			break;
		case "UiAchievement":
			isStar 		= true;
			break;
		case "UiMassage":
			isCoin 		= true;
			isMassage 	= true;
			break;
		case "UiMasterGift":
			isMasterGift 	= true;
			isGiftTime 		= true;
			break;
		}

		// The fixed order of these checks decides the top-to-bottom order of the counters, since
		// setInfo appends each one to arryInfo.
		GameObject prefab = null;

		if(isLove){
			prefab = NGUITools.AddChild(gameObject,prefabInfo);
			setInfo(prefab,"LOVE");
		}
		if(isGem){
			prefab = NGUITools.AddChild(gameObject,prefabInfo);
			setInfo(prefab,"GEM");
		}
		if(isCoin){
			prefab = NGUITools.AddChild(gameObject,prefabInfo);
			setInfo(prefab,"COIN");
		}
		if(isAp){
			prefab = NGUITools.AddChild(gameObject,prefabInfo);
			setInfo(prefab,"ENERGY");
		}
		if(isStar){
			prefab = NGUITools.AddChild(gameObject,prefabInfo);
			setInfo(prefab,"STAR");
		}
		if(isSubspecie){
			prefab = NGUITools.AddChild(gameObject,prefabInfo);
			setInfo(prefab,"SUBSPECIES");
		}
		if(isIdea){
			prefab = NGUITools.AddChild(gameObject,prefabInfo);
			setInfo(prefab,"IDEA");
		}
		if(isGift){
			prefab = NGUITools.AddChild(gameObject,prefabInfo);
			setInfo(prefab,"GIFT");
		}
		if(isMassage){
			prefab = NGUITools.AddChild(gameObject,prefabInfo);
			setInfo(prefab,"MASSAGE");
		}
		// Base Y for the first counter; the MASTERGIFT screen starts 100 units lower.
		int initY = -42;
		if(isMasterGift){
			prefab = NGUITools.AddChild(gameObject,prefabInfo);
			setInfo(prefab,"MASTERGIFT");
			initY= -142;
		}
		if(isGiftTime){
			prefab = NGUITools.AddChild(gameObject,prefabInfo);
			setInfo(prefab,"GiftTime");
		}
		// With more than one counter the column shifts up 17. For example, UiStore gives GEM and
		// COIN at y -25 and -65, and UiMasterGift gives -125 and -165.
		if(arryInfo.Count>1){
			initY+=17;
		}
		// Counters stack downward 40 units apart at x 240, in the order they were created.
		for(int i=0;i<arryInfo.Count;i++){
			prefab=(GameObject)arryInfo[i];
			prefab.transform.localPosition = new Vector2(240,initY-(i*40));
		}
	}

	//更新各项信息 
	public void updateInfo(){
		
		// Reads arryInfo, so OpenGui must have run first. Only LOVE, GEM, COIN, ENERGY, STAR and
		// GIFT are refreshed; other counters keep the value setInfo gave them.
		for(int i=0;i<arryInfo.Count;i++){
			GameObject prefab=(GameObject)arryInfo[i];
			string type = arryType[i].ToString();
			UILabel label = EnjoyGameObject.GetComponent<UILabel>(prefab,"LabelInfo");
		
			switch(type){
			case "LOVE":
				int love = Storage.GetStorageCount("ITEM","Love");
				label.text = love.ToString();
				break;
			case "GEM":
				label.text = Player.myPlayer.enjoyCoin.ToString();
				break;
			case "COIN":
				label.text = Player.myPlayer.gameCoin.ToString();
				break;
			case "ENERGY":
				label.text = Player.myPlayer.actionPoint.ToString();
				break;
			// For UiRecipeInfo this shows total recipe stars over three per recipe, e.g. 12
			// recipes give "x/36". setInfo showed only the total.
			case "STAR":
				if(nowType == "UiAchievement"){
					label.text = BaseAchieve.SummaryStarsNum() + "/" + BaseAchieve.starsMax;
				}else if(nowType == "UiRecipeInfo"){
					int recipeCnt = BaseRecipe.GetRecipeCnt("RECIPE");
					label.text = " "+BaseRecipe.SummaryStars() + "/" + (recipeCnt*3);
				}

				break;
			case "GIFT":
				// With no message list yet, the gift count shows 0.
				if(MessageGift.arryMessages!=null){
					label.text = MessageGift.arryMessages.Count.ToString();	
				}else{
					label.text = "0";	
				}
				break;
			}
		}
	}

	//設定取得的道具種類跟數量
	void setInfo(GameObject obj,string type){
		
		UITexture texture = EnjoyGameObject.GetComponent<UITexture>(obj,"TextureIcon");
		UILabel label = EnjoyGameObject.GetComponent<UILabel>(obj,"LabelInfo");
		BaseArticle ba = null;

		switch(type){
		case "SUBSPECIES":
			texture.mainTexture = Resources.Load("Ui/Icon/Ui_HappyCookie") as Texture;
			texture.width = 40;
			texture.height = 40;
			label.text = BaseRecipe.getSubspeciesCnt().ToString();
		break;
		case "LOVE":
			texture.mainTexture = Resources.Load("Ui/Icon/UI_Love") as Texture;
			int love = Storage.GetStorageCount("ITEM","Love");
			label.text = love.ToString();
			break;
		case "GEM":
			texture.mainTexture = Resources.Load("Ui/Icon/UI_Gem") as Texture;
			label.text = Player.myPlayer.enjoyCoin.ToString();
			break;
		case "COIN":
			texture.mainTexture = Resources.Load("Ui/Icon/UI_Coin") as Texture;
			label.text = Player.myPlayer.gameCoin.ToString();
			break;
		case "ENERGY":
			texture.mainTexture = Resources.Load("Ui/Icon/UI_AP") as Texture;
			label.text = Player.myPlayer.actionPoint.ToString();
			break;
		case "IDEA":
			texture.mainTexture = Resources.Load("Ui/Icon/UI_Idea") as Texture;
			int idea = Storage.GetStorageCount("ART","Special_Idea");
			label.text = idea.ToString();
			break;
		case "STAR":
			texture.mainTexture = Resources.Load("Ui/Icon/UI_Score") as Texture;
			if(nowType == "UiAchievement"){
				label.text = BaseAchieve.SummaryStarsNum() + "/" + BaseAchieve.starsMax;
			}else if(nowType == "UiRecipeInfo"){
				texture.width = 40;
				texture.height = 40;
				label.text = " "+BaseRecipe.SummaryStars();
			}

			break;
		case "MASSAGE":
			texture.mainTexture = Resources.Load("Item/MassageTicket") as Texture;
			label.text =Storage.GetStorageCount("ART","MassageTicket").ToString();
			break;
		case "MASTERGIFT":

			ba = BaseArticle.GetBaseArticleById("GiftExp");

			texture.mainTexture = Resources.Load(ba.picture) as Texture;
			int GiftExp = Storage.GetStorageCount("ART","GiftExp");

			// Gift experience above the town maximum shows the MAX text instead of the number.
			if(GiftExp>BaseParameters.townMaxGiftExp){
				label.text = AllTag.MsgMAX;
			}else{
				label.text = GiftExp.ToString();
			}

			break;
		case "GiftTime":
			ba = BaseArticle.GetBaseArticleById("GiftTimes");
			
			texture.mainTexture = Resources.Load(ba.picture) as Texture;
			int GiftTimes = Storage.GetStorageCount("ART","GiftTimes");
			label.text=GiftTimes.ToString();

			break;
		}
		// Both lists grow together, which keeps index i matching in updateInfo.
		arryInfo.Add(obj);
		arryType.Add(type);
	}
}
