/*
 * Shows a pop-up detail panel for one recipe. openGui stores the chosen recipe and resolves its
 * base recipe from the id part before the first dash. It then builds or reuses the panel, fills
 * the three variant buttons and the info labels, and slides the panel up from below the screen.
 * The base recipe supplies cost, time, oven level, experience, praise and reward, while the chosen
 * recipe supplies name, text, picture and learn count. Clicking a shown variant button swaps those
 * in place; closing destroys the panel.
 */
#region
using UnityEngine;
#endregion

public class UiRecipeDetail : MonoBehaviour {

	// ## Singleton ## //
	public static UiRecipeDetail uiRecipeDetail; 
	// ################ //

	public GameObject prefab;
	private GameObject prefabUi;
	private GameObject detailInfo;
	/// <summary>
	/// Child names of the variant buttons; index 0 is the base recipe and index i maps to the id
	/// base + "-" + i, matching the switch in clikcRecipeBtn.
	/// </summary>
	private string[] btnRecipes = new string[]{"BtnRecipe","BtnRecipe1","BtnRecipe2"} ;
	/// <summary>
	/// Recipe without a variant suffix; for a variant such as "12-1" this is the recipe "12".
	/// </summary>
	private BaseRecipe baseRecipeNow;
	private BaseRecipe recipeNow;
	private GameObject objStar;
	/// <summary>
	/// Reward picture loaded in setInfo, kept so it can be destroyed before the next load and in
	/// OnDestroy.
	/// </summary>
	private Texture2D demoImg;
	
	// Use this for initialization
	void Start () {
		// Set in Start, so other code can only reach openGui through uiRecipeDetail after Start
		// has run.
		uiRecipeDetail = this;
	}

	public void openGui(BaseRecipe recipeNow){

		this.recipeNow = recipeNow;
		
		UiRoom.isPauseEventCheck = true;
		
		// The panel is created once and reused; after clickClose destroys it, Unity's null
		// comparison reports it as null, so the next call builds a new one.
		if (prefabUi == null) {
			prefabUi = NGUITools.AddChild (gameObject, prefab);

		}
		detailInfo = prefabUi.transform.Find ("UiDetail").gameObject;
		// Parks the detail block one screen height below so the tween at the end slides it up to y
		// -25.
		detailInfo.transform.localPosition = new Vector2 (0,-ScreenScale.screenHeight);
		objStar = detailInfo.transform.Find ("UiStar").gameObject;
		UIButton btnBlcak = prefabUi.transform.FindChild ("RecipeBlack").gameObject.GetComponent<UIButton> ();
		EventDelegate.Add (btnBlcak.onClick, clickClose);

		EnjoyEscape.addEscapeEvent (clickClose);

		// An id with no dash is itself the base recipe; for "12-2" the part "12" is looked up as
		// the base.
		string[] ss = recipeNow.id.Split ('-');
		if (ss.Length == 1) {
			baseRecipeNow = recipeNow;
		} else {
			baseRecipeNow = BaseRecipe.getRecipeByID (ss[0]);
		}

		setBtnRecipe ();
		setInfo ();
		// The slide runs 0.3 seconds after a 0.2 second delay.
		TweenPosition tweenP = TweenPosition.Begin (detailInfo, 0.3f, new Vector2(0, -25));
		tweenP.delay = 0.2f;
	}

	// 設定料理變化按鈕
	private void setBtnRecipe(){

		for (int i=0;i<btnRecipes.Length;i++) {
			UIButton btn = EnjoyGameObject.GetComponent<UIButton>(detailInfo, btnRecipes[i]);
			UITexture texture = btn.gameObject.GetComponent<UITexture>();
			UITexture textureDemo = EnjoyGameObject.GetComponent<UITexture>(btn.gameObject, "TextureDemo");
			// Every button is reset to the unknown image with no picture, so nothing from a
			// previously shown recipe remains.
			texture.mainTexture = Resources.Load<Texture2D>("Ui/Recipe/UI_Recipe_Unknow");
			textureDemo.mainTexture = null;

			// A variant slot shows as cooked only when that variant exists and its gainTotal is
			// above zero; the base slot only needs the base recipe unlocked.
			if(i>0){
				BaseRecipe recipe = BaseRecipe.getRecipeByID(baseRecipeNow.id+"-"+i);
				if(recipe!=null && recipe.gainTotal>0){
					texture.mainTexture = Resources.Load<Texture2D>("Ui/Recipe/UI_Recipe_Cooked");
					textureDemo.mainTexture = EnjoyAsset.GetTexture("Cookie", recipe.id);

					// Only shown buttons get a click handler, so unknown slots do nothing when
					// pressed.
					EventDelegate.Add(btn.onClick, clikcRecipeBtn);
				}
			} else {
				if(baseRecipeNow.isUnlock){
					texture.mainTexture = Resources.Load<Texture2D>("Ui/Recipe/UI_Recipe_Cooked");
					textureDemo.mainTexture = EnjoyAsset.GetTexture("Cookie", baseRecipeNow.id);

					EventDelegate.Add(btn.onClick, clikcRecipeBtn);
				}
			}
		}
	}

	private void clikcRecipeBtn(){
		EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");

		UITexture textureCookieDemo = EnjoyGameObject.GetComponent<UITexture>(detailInfo, "TextureCookieDemo");
		UILabel labelName = detailInfo.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
		UILabel labelInfo = detailInfo.transform.FindChild("LabelInfo").gameObject.GetComponent<UILabel>();
		UILabel labelGetCnt = detailInfo.transform.FindChild("LabelGetCnt").gameObject.GetComponent<UILabel>();

		BaseRecipe recipe = null;
		// The pressed button's name picks the recipe, using the same order as btnRecipes.
		switch(UIButton.current.name){
		case "BtnRecipe":
			recipe = baseRecipeNow;
			break;
		case "BtnRecipe1":
			recipe = BaseRecipe.getRecipeByID(baseRecipeNow.id+"-1");
			break;
		case "BtnRecipe2":
			recipe = BaseRecipe.getRecipeByID(baseRecipeNow.id+"-2");
			break;
		}


		// IndexOf above zero means a dash after the first character, which marks a variant and
		// hides the praise stars.
		if (recipe.id.IndexOf ("-") > 0) {
			objStar.SetActive (false);
		} else {
			objStar.SetActive (true);
		}

		if (textureCookieDemo != null) {
			textureCookieDemo.mainTexture = EnjoyAsset.GetTexture("Cookie", recipe.id);
		}

		labelInfo.text = recipe.describe;
		labelGetCnt.text = AllTag.RecipeLearnTotal + recipe.gainTotal;
		labelName.text = recipe.name;
	}

	// 設定資訊
	private void setInfo(){

		UILabel labelName = detailInfo.transform.FindChild("LabelName").gameObject.GetComponent<UILabel>();
		UILabel labelInfo = detailInfo.transform.FindChild("LabelInfo").gameObject.GetComponent<UILabel>();
		UILabel labelApCnt = EnjoyGameObject.GetComponent<UILabel>(detailInfo.transform.FindChild("TextureAp").gameObject, "LabelInfo");
		UILabel labelExpCnt = EnjoyGameObject.GetComponent<UILabel>(detailInfo.transform.FindChild("TextureExp").gameObject, "LabelInfo");
		UILabel labelOvenLvCnt = EnjoyGameObject.GetComponent<UILabel>(detailInfo.transform.FindChild("TextureOvenLv").gameObject, "LabelInfo");
		UILabel labelTimeCnt = EnjoyGameObject.GetComponent<UILabel>(detailInfo.transform.FindChild("TextureTime").gameObject, "LabelInfo");
		UILabel labelGetCnt = detailInfo.transform.FindChild("LabelGetCnt").gameObject.GetComponent<UILabel>();
		UITexture textureCookieDemo = EnjoyGameObject.GetComponent<UITexture>(detailInfo, "TextureCookieDemo");
		UITexture textureReward = EnjoyGameObject.GetComponent<UITexture>(detailInfo, "TextureReward");
		UISprite spriteType = EnjoyGameObject.GetComponent<UISprite>(detailInfo, "TextureType");

		// Frees the previous reward picture before loading the one for the current base recipe.
		EnjoyAsset.DestroyTexture (demoImg);
		demoImg = EnjoyAsset.GetDemoPictureById(baseRecipeNow.rewardType, baseRecipeNow.rewardId);
		Texture2D demoImgTemp = demoImg;
		
		// When no picture is found, the reward texture keeps whatever it showed before.
		if (demoImgTemp != null) {
			textureReward.mainTexture = demoImgTemp;
		}
		
		if (textureCookieDemo != null) {
			textureCookieDemo.mainTexture = EnjoyAsset.GetTexture("Cookie", recipeNow.id);
		}

		// Maps the recipe group to an icon sprite; any group not listed leaves the sprite name
		// unchanged.
		switch(recipeNow.group){
		case "堅果":
			spriteType.spriteName = "GroupNut";
			break;
		case "水果":
			spriteType.spriteName = "GroupFruit";
			break;
		case "香料":
			spriteType.spriteName = "GroupSpice";
			break;
		case "其他":
			spriteType.spriteName = "GroupOthers";
			break;
		case "活動":
			spriteType.spriteName = "GroupActive";
			break;
		}

		labelName.text = recipeNow.name;
		labelInfo.text = recipeNow.describe;

		// Cost, experience (first entry of exp), time and oven level are read from the base
		// recipe, so a variant shows the same values as its base.
		if (recipeNow.isUnlock) {
			labelGetCnt.text = AllTag.RecipeLearnTotal + recipeNow.gainTotal;
			labelApCnt.text = baseRecipeNow.spendEnergy.ToString ();
			labelExpCnt.text = baseRecipeNow.exp[0].ToString();
			labelTimeCnt.text = EnjoySystemInfo.formatValue2Time (baseRecipeNow.spendSecond);
			labelOvenLvCnt.text = "LV" + baseRecipeNow.ovenLevel;
			textureCookieDemo.color = new Color (1f , 1f , 1f, 1f);
			// Stars are drawn from the base recipe's praise only while the star object is active;
			// its active state for this recipe is set at the end of this method.
			if(objStar.activeInHierarchy){
				float philter = BaseRecipeLV.getPraiseStar(baseRecipeNow.praise);
				UiStar uiStar = detailInfo.transform.Find ("UiStar").GetComponent<UiStar>();
				uiStar.showPraise (philter, 80, true);
			}
		} else {
			// Locked recipes hide their stats behind question marks and show the picture at 10%
			// brightness and 20% opacity.
			labelApCnt.text = "?";
			labelExpCnt.text = "?";
			labelTimeCnt.text = "?";
			labelOvenLvCnt.text = "?";
			labelGetCnt.text = string.Empty;
			textureCookieDemo.color = new Color (0.1f , 0.1f , 0.1f, 0.2f);
		}

		if (recipeNow.id.IndexOf ("-") > 0) {
			objStar.SetActive (false);
		} else {
			objStar.SetActive (true);
		}
	}

	/// <summary>
	/// Removes the escape handler added in openGui and destroys the panel; the reward texture stays
	/// loaded until the next setInfo or OnDestroy.
	/// </summary>
	private void clickClose(){
		EnjoyEscape.eventRemove ();
		EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
		if (prefabUi != null) {
			Destroy (prefabUi);
		}
	}

	private void OnDestroy(){
		EnjoyAsset.DestroyTexture (demoImg);
	}
}
