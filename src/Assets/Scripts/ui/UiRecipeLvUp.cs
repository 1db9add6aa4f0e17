/*
 * Shows level-up popups through three entry points: OpenGui for a recipe's star count,
 * OpenSubRecipe for a sub-recipe, and OpenThirdStarReward for a reward item. Each one sets
 * UiRoom.isPauseEventCheck, stores the callback, adds a close layer and a main prefab, and hooks a
 * follow-up method to the main prefab's scale tween. In OpenGui the chain runs CompletedShowMain,
 * then StartShowStar repeatedly until every star is shown, then CompletedShowStars and
 * CompletedShowMessage; the other two entry points go straight to their own message step.
 * CompletedShowMessage wires the close button, and ClickClose frees the textures and objects,
 * clears the pause flag and runs the callback.
 */
using UnityEngine;

public class UiRecipeLevelUp : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake so that callers can reach the instance.
	/// </summary>
	public static UiRecipeLevelUp uiRecipeLevelUp;

	public GameObject prefabMain;
	public GameObject prefabStar;
	public GameObject prefabShine;
	public GameObject prefabEffect;
	public GameObject prefabClose;
	public GameObject prefabMessage;
	public GameObject prefabThirdStarReward;
	public GameObject prefabSubRecipt;

	/// <summary>
	/// Number of stars to reveal; starIndex tracks the next star to animate.
	/// </summary>
	private int starNum;
	private string recipeId;

	private GameObject objClose;
	private GameObject objMain;
	private UITexture[] arryStar;
	private int starIndex;
	/// <summary>
	/// Once true, FixedUpdate spawns random sparkles on the stars.
	/// </summary>
	private bool isShining;
	private EnjoyParameters.OnCompleted callback;
	private string rewardName;
	private UITexture Cookie;
	private UITexture RewardGift;
	void Awake(){
		uiRecipeLevelUp = this;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OpenGui(string recipeId, int star, EnjoyParameters.OnCompleted back){
		UiRoom.isPauseEventCheck =true;
		callback = back;
		isShining = false;
		starNum = star;
		this.recipeId = recipeId;
		objClose = NGUITools.AddChild(this.gameObject,prefabClose);
		objMain = NGUITools.AddChild(this.gameObject,prefabMain);
		TweenScale popTweenScale = objMain.GetComponent<TweenScale>();
		// Added as one-shot, so CompletedShowMain fires a single time for this tween.
		EventDelegate.Add(popTweenScale.onFinished, CompletedShowMain, true);
		
		// 音效
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Level_Up",1,null,true);
		// 1. 出現蛋糕 1143.697.... 1.65701.... 動畫漸入+放大 0.4
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Cake_appear",1,null,true);
		
		UITexture popCookie = EnjoyGameObject.GetComponent<UITexture>(objMain,"Cookie");
		popCookie.mainTexture = EnjoyAsset.GetTexture("Cookie",recipeId);
	}
	public void OpenSubRecipe(string recipeId, EnjoyParameters.OnCompleted back){
		UiRoom.isPauseEventCheck =true;
		callback = back;
		this.recipeId = recipeId;
		objClose = NGUITools.AddChild(this.gameObject,prefabClose);
		objMain = NGUITools.AddChild(this.gameObject,prefabSubRecipt);
		TweenScale popTweenScale = objMain.GetComponent<TweenScale>();
		EventDelegate.Add(popTweenScale.onFinished, CompletedShowSubRecipe, true);
		
		// 音效
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Level_Up",1,null,true);
		// 1.出現蛋糕 1143.697.... 1.65701.... 動畫漸入+放大 0.4
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Cake_appear",1,null,true);

		// Cookie and RewardGift are cached, and ClickClose sets them to null so the next popup
		// looks them up on its new objMain.
		if(Cookie ==null){
			Cookie = EnjoyGameObject.GetComponent<UITexture>(objMain,"Cookie");
		}
		Cookie.mainTexture = EnjoyAsset.GetDemoPictureById("COOKIE",recipeId);
	}
	//第三次的蛋糕升等獎品
	public void OpenThirdStarReward(string itemType, string itemId,EnjoyParameters.OnCompleted back){
		UiRoom.isPauseEventCheck =true;
		callback = back;
		objClose = NGUITools.AddChild(this.gameObject,prefabClose);
		objMain = NGUITools.AddChild(this.gameObject,prefabThirdStarReward);
		TweenScale popTweenScale = objMain.GetComponent<TweenScale>();
		EventDelegate.Add(popTweenScale.onFinished, CompletedThirdStarReward, true);

		// 音效
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Level_Up",1,null,true);
		// 1.出現蛋糕 1143.697.... 1.65701.... 動畫漸入+放大 0.4
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Cake_appear",1,null,true);

		if(RewardGift == null){
			RewardGift  = EnjoyGameObject.GetComponent<UITexture>(objMain,"RewardGift");
		}
		// Both are cleared so that a failed lookup leaves them empty.
		rewardName = string.Empty;
		RewardGift.mainTexture = null;
		
		Texture2D rt = EnjoyAsset.GetDemoPictureById(itemType, itemId);
		//for Log
		if(rt !=null){
			RewardGift.mainTexture = rt;
		}else{
			Debug.LogWarning("缺少recipeLvUp資料............."+itemType+itemId);
		}
		// itemType decides which table supplies the name used in the message. An unmatched VAR id
		// or an unknown type leaves rewardName empty.
		switch(itemType){
		case "DRESS":
			BaseDress data_dress = BaseDress.GetDressById(itemId);
			if(data_dress != null){
				rewardName = data_dress.name;
			}
			break;
		case "DECORATION":
			BaseDecorationItem item1 = BaseDecorationItem.getInfoByIdWithoutGroup(itemId);
			if(item1 ==null){
				Debug.LogWarning("缺少家具資料..."+itemId);
			}else{
				rewardName = item1.describe;
			}
			break;
		case "ART":
			BaseArticle data_art = BaseArticle.GetBaseArticleById(itemId);
			if(data_art !=null){
				rewardName = data_art.name;
			}else{
				Debug.LogWarning("缺少BaseArticle資料............."+itemId);
			}
			break;
		case "VAR":
			switch(itemId){
			case "Coin":
				rewardName = AllTag.ParmaterNameCoin;
				break;
			case "Gem":
				rewardName = AllTag.ParmaterNameGem;
				break;
			}
			break;
		case "MAT":
			BaseMaterial bMat = BaseMaterial.getInfoByID(itemId);
			if(bMat !=null){
				rewardName = bMat.name;
			}
			break;

		default:
			Debug.LogWarning("不知道要不要顯示的類別...."+itemType+","+itemId);
			break;
		}
	}

	void CompletedShowMain(){
		arryStar = new UITexture[3];
		starIndex = 0;
		for(int i =0; i<3; i++){
			GameObject StarObj =NGUITools.AddChild(this.objMain,prefabStar);
			// Star positions: i=0 is at (-110,180), i=1 at (0,210) and i=2 at (110,180), so the
			// middle star sits 30 units higher.
			StarObj.transform.localPosition = new Vector3(-110 +i*110, 180+(i%2)*30,0);
			arryStar[i] =  EnjoyGameObject.GetComponent<UITexture>(StarObj,"StarFull");
			// Stars below starNum keep their object but have the texture disabled until
			// StartShowStar reveals them; the remaining stars are deactivated.
			if(i < starNum){
				arryStar[i].enabled = false;
			}else{
				arryStar[i].gameObject.SetActive(false);
			}
		}
		StartShowStar();
	}
	void StartShowStar(){
		// The sound plays on every call after the first, that is, as each star's tween finishes.
		if(starIndex !=0){
			// 音效
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Star_upgraded",1,null,true);
		}
		//$$$$$$$$$$$$$$$$$$$$$$$$callback to Init$$$$$$$$$$$$$$$$$$$$$$$$
		if(starIndex >=starNum){
			CompletedShowStars();
		}else{
			//$$$$$$$$$$$$$$$$$$$$$$$$Show Current Star$$$$$$$$$$$$$$$$$$$$$$$$
			UITexture star = arryStar[starIndex];
			star.enabled = true;
			star.alpha = 0;
			TweenAlpha alpha = TweenAlpha.Begin(star.gameObject,0.4f,1);
			alpha.delay = 0.2f;
			TweenScale scale = TweenScale.Begin(star.gameObject,0.4f,new Vector3(1,1,1));
			scale.delay = 0.2f;
			// The scale tween's finish calls this method again, so the stars appear one after
			// another.
			EventDelegate.Add(scale.onFinished, StartShowStar, false);
			//$$$$$$$$$$$$$$$$$$$$$$$$particle$$$$$$$$$$$$$$$$$$$$$$$$
			GameObject particle =NGUITools.AddChild(star.gameObject,prefabEffect);
			ParticleSystem particle_ps = particle.GetComponent<ParticleSystem>();
			particle_ps.startDelay = 0.3f;
		}
		// Incremented on both branches, so each call handles the next star.
		starIndex ++;
	}
	
	void FixedUpdate(){
		//$$$$$$$$$$$$$$$$$$$$$$$$starLight$$$$$$$$$$$$$$$$$$$$$$$$
		if(isShining && arryStar!=null){
			// Random.Range with ints excludes the maximum, so num 0 to 10 out of 0 to 99 gives
			// about an 11% chance per fixed step. starIdx = num % starNum picks a revealed star;
			// for example, num 7 with 3 stars picks star 1.
			int num = Random.Range(0,100);
			if(num <=10){
				int starIdx = num %starNum;
				int sx= Random.Range(-20,20);
				int sy = Random.Range(-25,25);
					
				GameObject shine = NGUITools.AddChild(arryStar[starIdx].gameObject,prefabShine);
				shine.transform.localPosition = new Vector3(sx,sy,0);
			}
		}
	}
	
	void CompletedShowStars(){
		isShining = true;
		GameObject message = NGUITools.AddChild(this.objMain,prefabMessage);
		message.transform.localPosition = new Vector3(0,-180,0);
		UILabel popMessage = EnjoyGameObject.GetComponent<UILabel>(message,"LabelMessage");
		BaseRecipe data_recipe = BaseRecipe.getRecipeByID(recipeId);
		if(data_recipe!=null){
			// #name# is replaced with the recipe name, or with an empty string if the recipe is
			// not found.
			popMessage.text =  AllTag.RecipeUpMessage.Replace("#name#",data_recipe.name);
		}else{
			popMessage.text =  AllTag.RecipeUpMessage.Replace("#name#",string.Empty);
		}
		TweenScale scale = message.GetComponent<TweenScale>();
		EventDelegate.Add(scale.onFinished, CompletedShowMessage, false);
	
	}
	void CompletedShowMessage(){
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Cake_upgrade",1,null,true);
		
		// The close handler is attached only here, after the message animation has finished.
		UIButton btnClose = objClose.GetComponent<UIButton>();
		if(btnClose!=null){
			EventDelegate.Add(btnClose.onClick, ClickClose, true);
		}
	}
	public void ClickClose(){
		// release Texture
		if(RewardGift !=null){
			EnjoyAsset.DestroyTexture(RewardGift.mainTexture);
		}
		if(Cookie!=null){
			EnjoyAsset.DestroyTexture(Cookie.mainTexture);
		}
		if(objClose!=null){
			NGUITools.Destroy(objClose);
		}
		if(objMain !=null){
			NGUITools.Destroy(objMain);
		}
		isShining = false;
		RewardGift = null;
		Cookie = null;
		objMain = null;
		objClose = null;
		arryStar =null;
		
		// The pause flag is cleared before the callback runs.
		UiRoom.isPauseEventCheck = false;
		if(callback != null){
			callback();
		}
	}
	//第一次獲得配方展示子配方用的
	void CompletedShowSubRecipe(){
		// Same message step as CompletedShowStars but with no stars and with the sub-recipe text.
		GameObject message = NGUITools.AddChild(this.objMain,prefabMessage);
		message.transform.localPosition = new Vector3(0,-180,0);
		UILabel popMessage = EnjoyGameObject.GetComponent<UILabel>(message,"LabelMessage");
		BaseRecipe data_recipe = BaseRecipe.getRecipeByID(recipeId);
		if(data_recipe!=null){
			popMessage.text =  AllTag.RecipeSubRecipeMessage.Replace("#name#",data_recipe.name);
		}else{
			popMessage.text =  AllTag.RecipeSubRecipeMessage.Replace("#name#",string.Empty);
		}
		TweenScale scale = message.GetComponent<TweenScale>();
		EventDelegate.Add(scale.onFinished, CompletedShowMessage, false);
	}
	void CompletedThirdStarReward(){
		GameObject message = NGUITools.AddChild(this.objMain,prefabMessage);
		message.transform.localPosition = new Vector3(0,-180,0);
		UILabel popMessage = EnjoyGameObject.GetComponent<UILabel>(message,"LabelMessage");
		// rewardName was filled in by OpenThirdStarReward and may be empty.
		popMessage.text =  AllTag.RecipeThirdStarMessage.Replace("#name#",rewardName);

		TweenScale scale = message.GetComponent<TweenScale>();
		EventDelegate.Add(scale.onFinished, CompletedShowMessage, false);
	}
}
