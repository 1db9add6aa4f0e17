/*
 * Builds a recipe list page. openGui creates the page prefab if it is absent, wires the close
 * button and the escape handler, and slides the Contents node up from one screen height below.
 * When that slide finishes, setInfo adds one row for each unlocked recipe of type "RECIPE". Each
 * row shows up to three icons: the recipe itself and its "-1" and "-2" variants, each styled by
 * setBaseCookie according to its group. Clicking an icon opens the detail panel for the recipe
 * whose id is stored in the icon's name, and ClickClose destroys the page so the next openGui
 * builds it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UiRecipeInfo : MonoBehaviour {

	/// <summary>
	/// Static handle, assigned in Start, that other scripts use to reach this component.
	/// </summary>
	public static UiRecipeInfo uiRecipeInfo;
	
	public GameObject prefab;
	public GameObject prefabList;
	public GameObject prefabIcon;
	public GameObject prefabSubIcon;

	private GameObject prefabUi;
	private UIScrollView ScrollView;
	/// <summary>
	/// Vertical step between rows: 150+75 = 225 units. setInfo moves down by this amount for each
	/// row and offsets the first row by half of it.
	/// </summary>
	private int listHeight = 150+75;
	private GameObject Contents;

	void Start () {
		uiRecipeInfo = this.gameObject.GetComponent<UiRecipeInfo>();
	}
	
	public void openGui(){
		// The page is created only when none exists; ClickClose sets this back to null, so
		// reopening builds a new page.
		if(prefabUi==null) {
			prefabUi = NGUITools.AddChild(this.gameObject,prefab);
		}
		
		UIPanel pagePanel = EnjoyGameObject.GetComponent<UIPanel>(prefabUi,"pagePanel");
		EnjoySubject enjoySubject = EnjoyGameObject.GetComponent<EnjoySubject>( pagePanel.gameObject,"EnjoySubject");
		enjoySubject.OpenGui(AllTag.RecipeInfoSubjct);
		
		UITexture PageTop = EnjoyGameObject.GetComponent<UITexture>(pagePanel.gameObject,"PageTop");
		PageTop.transform.localPosition = new Vector3(0,ScreenScale.screenHeight/2,0);
		
		UIButton BtnClose = EnjoyGameObject.GetComponent<UIButton>(prefabUi,"BtnClose");
		EventDelegate.Add(BtnClose.onClick, ClickClose);
		EnjoyEscape.addEscapeEvent(ClickClose);
		
		ScrollView = EnjoyGameObject.GetComponent<UIScrollView>(pagePanel.gameObject,"Scroll View");
		Contents = EnjoyGameObject.getChildGameObject(ScrollView.gameObject,"Contents");
		// Contents starts one screen height below its resting place; the tween below moves it to
		// the origin.
		Contents.transform.localPosition = new Vector3(0,-ScreenScale.screenHeight,0);
		
		
		UITexture TextureTop = EnjoyGameObject.GetComponent<UITexture>(Contents,"TextureTop");
		UILabel LabelInfo = EnjoyGameObject.GetComponent<UILabel>(TextureTop.gameObject,"LabelInfo");
		LabelInfo.text = AllTag.RecipeInfoList;
		
		//顯示player資料 
		UiTitlePlayerInfo uiTitlePlayerInfo= EnjoyGameObject.GetComponent<UiTitlePlayerInfo>(PageTop.gameObject,"UiTitlePlayerInfo");
		uiTitlePlayerInfo.OpenGui("UiRecipeInfo");
		
		TweenPosition tweenPosition = TweenPosition.Begin(Contents,0.5f,new Vector3(0,0,0));
		tweenPosition.method = UITweener.Method.EaseIn;
		// Rows are built only after the slide-in finishes, by setInfo.
		EventDelegate.Add(tweenPosition.onFinished,setInfo);
	}
	// 顯示資料
	private void setInfo(){
		UIPanel panel = ScrollView.GetComponent<UIPanel>();
		float topTextureHeight=90;
		float viewHeight = ScreenScale.screenHeight - topTextureHeight;
		if(panel !=null){
			// The clip region is 640 wide and as tall as the screen minus the 90-unit header, with
			// its centre 45 units down so it sits below the header.
			panel.baseClipRegion = new Vector4(0, -topTextureHeight/2,640, viewHeight);
		}
		
		
		float yPos = 0;
		UITexture TextureTop = EnjoyGameObject.GetComponent<UITexture>(Contents,"TextureTop");
		TextureTop.transform.localPosition = new Vector2(0, yPos);
		
		yPos -= topTextureHeight;
		// The first row's centre is 0 - 90 - 225*0.5 = -202.5, and each later row is 225 lower.
		yPos -= listHeight*0.5f;
		
		//有獲得的蛋糕
		int num=0;
		ArrayList recipeListGet = BaseRecipe.GetRecipeByType ("RECIPE");
		for(int i =0; i < recipeListGet.Count ; i ++){
			BaseRecipe recipeData = (BaseRecipe)recipeListGet[i];
			// Only unlocked recipes get a row, and num counts them.
			if(recipeData.isUnlock) {
				num ++;
				GameObject addObj = NGUITools.AddChild(Contents,prefabList);
				setRecipeInfo(addObj, recipeData);
				addObj.transform.localPosition = new Vector2(0, yPos);
				yPos -= listHeight;
			}
		}
		//============== ScrollView顯示區 ==============
		float initScrollHeight = (viewHeight-topTextureHeight)*0.5f;
		// With fewer than three rows the scroll view is switched off.
		if(num <3){
			ScrollView.enabled = false;
		}else{
			ScrollView.enabled = true;
		}
		
		
		// Sets the spring's target y to initScrollHeight and enables it, so the panel springs to
		// that offset.
		ScrollView.GetComponent<SpringPanel>().target.y = initScrollHeight;
		ScrollView.GetComponent<SpringPanel>().enabled = true;
	
	}
	private void setRecipeInfo(GameObject obj, BaseRecipe recipe){
		
		
		// iconPos and subfix share indices: 0 is the base recipe at x -200, 1 is the "-1" variant
		// at x 0, and 2 is the "-2" variant at x 200.
		Vector2[] iconPos ={
			new Vector2 (-200, 0),
			new Vector2 (0, 0),
			new Vector2 (200, 0)	
		}; //0 left, 1 middle, 2 right;
		
		string[] subfix ={
			string.Empty,
			"-1",
			"-2"
		};
		
		//========================底座
		for(int i=0; i < 3 ; i ++){
			// Variant ids are the base id plus a suffix, so id "A" gives "A", "A-1" and "A-2".
			// Each one is placed only if it is unlocked.
			BaseRecipe newData = BaseRecipe.getRecipeByID(recipe.id+subfix[i]);
			if(newData.isUnlock) {
				GameObject addObjIcon = NGUITools.AddChild(obj,prefabIcon);
				// Only the base icon keeps its group label; the variants are drawn in the sub
				// style.
				if(i ==0){
					setBaseCookie(addObjIcon, newData.group, false);
				}else{
					setBaseCookie(addObjIcon, newData.group, true);
				}
				// ClickInfo reads this name back to find the recipe.
				addObjIcon.name = newData.id;
				addObjIcon.transform.localPosition = iconPos[i];
				
				UITexture TextureDemo = EnjoyGameObject.GetComponent<UITexture>(addObjIcon,"TextureDemo");
				TextureDemo.mainTexture = EnjoyAsset.GetTexture("Cookie",newData.id);
				
				UIButton BtnDemo = EnjoyGameObject.GetComponent<UIButton>(addObjIcon,"TextureDemo");
				EventDelegate.Add(BtnDemo.onClick, ClickInfo);
				
			}
		}
		
		
	}
	// 設定base cookie的方塊
	private void setBaseCookie(GameObject iconList, string group, bool isSub){
		
		
		//底圖
		UISprite LabelSprite = iconList.GetComponent<UISprite>();
		//文字
		UILabel LabelGroup = EnjoyGameObject.GetComponent<UILabel>(iconList,"LabelGroup");
		
		string spriteName = string.Empty;
		string groupName = string.Empty;
		
		// For sub icons the label object is destroyed, and groupName stays empty so the label text
		// is never set.
		if(isSub){
			// 不需要名字
			NGUITools.Destroy(LabelGroup.gameObject);
		}else{
			groupName = AllTag.GetGroupName(group);
		}

		// Each of the five known group values maps to a sprite; the sub form drops the trailing
		// "1". An unknown group leaves spriteName empty, so the prefab's own sprite is kept.
		switch(group){
		case "香料" :
			if(isSub){
				spriteName ="GroupSpice";
			}else{
				spriteName ="GroupSpice1";
			}
			break;
		case "堅果" :
			if(isSub){
				spriteName ="GroupNut";
			}else{
				spriteName ="GroupNut1";
			}
			break;
		case "水果" :
			if(isSub){
				spriteName ="GroupFruit";
			}else{
				spriteName ="GroupFruit1";
			}
			break;
		case "其他" :
			if(isSub){
				spriteName ="GroupOthers";
			}else{
				spriteName ="GroupOthers1";
			}
			break;
		case "活動" :
			if(isSub){
				spriteName ="GroupActive";
			}else{
				spriteName ="GroupActive1";
			}
			break;
						
		}
		if(spriteName!= string.Empty){
			LabelSprite.spriteName = spriteName;
			if(isSub){
				LabelSprite.width = 180;
				LabelSprite.height = 180;
			}
		}
		if(groupName!= string.Empty){
			LabelGroup.text = groupName;
		}
		
		
	}
	private void ClickInfo(){
		
		// Nothing happens if the detail panel's static instance is not set.
		if(UiRecipeDetail.uiRecipeDetail!=null){
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null,true);				
			// UIButton.current is the button that fired; its parent is the icon object whose name
			// holds the recipe id.
			BaseRecipe baseRecipe = BaseRecipe.getRecipeByID(UIButton.current.transform.parent.name);
			UiRecipeDetail.uiRecipeDetail.openGui(baseRecipe);
		}
		
	}
	
	private void ClickClose(){
		EnjoyEscape.eventRemove();
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Back_button",1,null,true);
		
		// Removes the handler that openGui added, before the page is destroyed.
		UIButton BtnClose = EnjoyGameObject.GetComponent<UIButton>(prefabUi,"BtnClose");
		if(BtnClose !=null){
			EventDelegate.Remove(BtnClose.onClick, ClickClose);
		}
		if(prefabUi !=null){
			NGUITools.Destroy(prefabUi);
		}
		prefabUi = null;
	}
}
