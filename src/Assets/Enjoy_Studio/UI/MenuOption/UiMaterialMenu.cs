/*
 * Builds and drives a horizontal menu of recipe materials plus a final battle button inside a bake
 * screen. PopUi places or tweens the menu and, when a recipe id is given, schedules setInfo.
 * setInfo fills two parallel lists, one of material data and one of buttons, lays out one entry
 * per material and colours prices through checkInfo. Clicks either add a material through
 * UiMatInfo or send the player to battle. releaseList must run before each rebuild so old buttons
 * and handlers do not pile up.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Enjoy Cookie/ui/Ui Material Menu")]
public class UiMaterialMenu : MonoBehaviour {
	/// <summary>
	/// Static handle to this component, assigned in Start, so other screens can reach the menu.
	/// </summary>
	public static UiMaterialMenu uiMaterialMenu;
	public bool isStartBake = false;
	public GameObject prefab;
	public GameObject preMenuList;
	private GameObject uiMenu;
	/// <summary>
	/// Buttons for material entries; the j-th button is read as belonging to the j-th entry of
	/// infoListArray.
	/// </summary>
	private ArrayList menuListArray = new ArrayList();
	private ArrayList infoListArray = new ArrayList();
	private UIButton btnBattle;
	
	private TweenPosition twPos;
	private string tweenType;
	private string recipeId;
	
	void Start () {
		uiMaterialMenu = gameObject.GetComponent<UiMaterialMenu>();
	}
	
	//-----------外部方法-----------
	public void PopUi(string uiType = "open", string recipeId = ""){
		if(uiMenu == null){
			uiMenu = NGUITools.AddChild(gameObject, prefab);
		}
		uiMenu.name = "MaterialMenu";
		
		releaseList();
		this.tweenType = uiType;
		this.recipeId = recipeId;
		openGui();
		if (this.recipeId != string.Empty) {
			StartCoroutine (WaitAndPrint (0.2f));
		}
	}
	
	IEnumerator WaitAndPrint(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		setInfo();
	}
	
	//-----------功能-----------
	private void openGui () {
		switch (tweenType) {
		case "away":
			uiMenu.transform.localPosition = new Vector2(0f, 300f);
			break;
		case "close":
			twPos = TweenPosition.Begin(uiMenu, 0.3f, new Vector2(0f, 300f));
			EventDelegate.Add (twPos.onFinished, tweenComplete);
			
			break;
		case "open":
			uiMenu.transform.localPosition = new Vector2(0f, -15f);
			break;
		}
	}
	/// <summary>
	/// Refreshes every entry's icon and price colour against the coins and gems already committed
	/// in the bake room.
	/// </summary>
	public void checkInfo(){
		int cCnt = UiBakeRoom.uiBakeRoom.costCoinCnt;
		int gCnt = UiBakeRoom.uiBakeRoom.costGemCnt;
		for(int j=0;j<menuListArray.Count;j++){
			GameObject menuObj = ((UIButton)menuListArray[j]).gameObject;
			BaseMaterial mat = (BaseMaterial)infoListArray[j];

			//刷新庫存圖示
			UITexture texCoin = EnjoyGameObject.GetComponent<UITexture>(menuObj,"Texture_CoinType");
			UILabel price = EnjoyGameObject.GetComponent<UILabel>(menuObj,"Label_Money");
			int iGem = 0;
			int iCoin = 0;
			switch (mat.coinType) {
			case "Gem":
				iGem = mat.price;
				break;
			case "Coin":
				iCoin = mat.price;
				break;
			}
			// Stock on hand takes priority: the storage icon and count in black replace the price.
			Storage goodsStg = Storage.GetStorage ("MAT", mat.id);
			if (goodsStg != null && goodsStg.itemCount > 0) {
				if (texCoin != null) {
					texCoin.mainTexture = Resources.Load ("Ui/Icon/UI_Strg") as Texture2D;
				}
				price.text = goodsStg.itemCount.ToString ();
				price.color = new Color (0f, 0f, 0f, 1f);
			} else {
				switch (mat.coinType) {
				case "Gem":
					if (texCoin != null) {
						texCoin.mainTexture = Resources.Load ("Ui/Icon/UI_Gem") as Texture2D;
					}
					break;
				case "Coin":
					if (texCoin != null) {
						texCoin.mainTexture = Resources.Load ("Ui/Icon/UI_Coin") as Texture2D;
					}
					break;
				}

				// Affordability is tested on the running total plus this item, so with costCoinCnt
				// 50 and a Coin item priced 20 the check is for 70 coins. A failing result paints
				// the price red.
				string resultLevel = Player.checkPurchaseState (cCnt + iCoin, gCnt + iGem, 0);
				if (resultLevel != "Success") {
					price.color = new Color (1f, 0f, 0f, 1f);
				} else {
					price.color = new Color (0f, 0f, 0f, 1f);
				}
				price.text = mat.price.ToString ();
			}
		}
	}
	/// <summary>
	/// Base materials are appended in recipe order. Extra materials are inserted at the front only
	/// when the praise level is above 0 and at least one BakeSpecial item is stored. The whole list
	/// is then sorted with SortMat before any entry is created.
	/// </summary>
	private void setInfo(){
		BaseRecipe recipe = BaseRecipe.getRecipeByID(recipeId);
		BaseMaterial matTep = null;
		int i = 0;
		for(i=0;i<recipe.arryCompose.Count;i++){
			BaseComposition com = (BaseComposition)recipe.arryCompose[i];
			matTep = BaseMaterial.getInfoByID(com.id);
			matTep.isExtraMat = false;
			infoListArray.Add(matTep);
		}
		int praiseLv = BaseRecipeLV.getPraiseLv(UiBakeRoom.recipeNow.praise);
		GameObject panelMenu = EnjoyGameObject.getChildGameObject(uiMenu,
			"ScrollMateriaMenu/PanelMateriaList");
		int extraMatNum = Storage.GetStorageCount("ITEM", "BakeSpecial");
		if(praiseLv>0 && extraMatNum>0){
			for(i=0;i<recipe.arryExtraCompose.Count;i++){
				BaseComposition com = (BaseComposition)recipe.arryExtraCompose[i];
				matTep = BaseMaterial.getInfoByID(com.id);
				infoListArray.Insert(0,matTep);
			}
		}
		
		//-----------材料排序-----------
		IComparer cSort = new SortMat();
		infoListArray.Sort(cSort);
		// Only element1 is highlighted by default. A subspecies count above 0 adds element2, and a
		// count of exactly 2 also adds element3.
		int subCnt = BaseRecipe.getSubspeciesCntByID(recipe.id);
		for(i=0;i<infoListArray.Count;i++){
			BaseMaterial matTep2 = infoListArray[i] as BaseMaterial;
			matTep2.isExtraMat = false;
			if(matTep2.id == recipe.element1){
				matTep2.isExtraMat = true;
			}
			if(subCnt>0){
				if(matTep2.id == recipe.element2){
					matTep2.isExtraMat = true;
				}
				if(subCnt==2 && matTep2.id == recipe.element3){
					matTep2.isExtraMat = true;
				}
			}
			GameObject menuObj = NGUITools.AddChild(panelMenu, preMenuList);
			// Entries sit 130 units apart: four materials land at x 0, 130, 260 and 390.
			menuObj.transform.localPosition = new Vector2(130*i,0f);
			UIButton btnMatInfo = EnjoyGameObject.GetComponent<UIButton>(menuObj,"MaterialList(Clone)");//菜單選項實體
			if(btnMatInfo!=null){
				menuListArray.Add(btnMatInfo);
				EventDelegate.Add(btnMatInfo.onClick, clickMaterial);
			}

			//刷新庫存圖示
			Storage goodsStg = Storage.GetStorage("MAT", matTep2.id);
			UITexture texCoin = EnjoyGameObject.GetComponent<UITexture>(menuObj,"Texture_CoinType");
			UILabel price = EnjoyGameObject.GetComponent<UILabel>(menuObj,"Label_Money");
			// Material entries drop the info label, which only the battle entry uses.
			Destroy(EnjoyGameObject.getChildGameObject(menuObj,"Label_Info"));
			if(goodsStg!=null && goodsStg.itemCount>0){
				if(texCoin!=null){
					texCoin.mainTexture = Resources.Load ("Ui/Icon/UI_Strg") as Texture2D;
				}
				price.text = goodsStg.itemCount.ToString();
			}else{
				switch (matTep2.coinType) {
				case "Gem":
					if (texCoin != null) {
						texCoin.mainTexture = Resources.Load ("Ui/Icon/UI_Gem") as Texture2D;
					}
					break;
				case "Coin":
					if (texCoin != null) {
						texCoin.mainTexture = Resources.Load ("Ui/Icon/UI_Coin") as Texture2D;
					}
					break;
				}
				price.text = matTep2.price.ToString ();
			}
			UITexture texBg = menuObj.GetComponent<UITexture>();
			// Highlighted materials get the alternate background texture.
			if(matTep2.isExtraMat == true){
				texBg.mainTexture = 
					Resources.Load ("Ui/Icon/MatItemBg2_Dither") as Texture2D;
			}else{
				texBg.mainTexture = 
					Resources.Load ("Ui/Icon/MatItemBg_Dither") as Texture2D;
			}
			UITexture texDemo = EnjoyGameObject.GetComponent<UITexture>(btnMatInfo.gameObject,"Texture_Demo");
			if(texDemo!=null){
				texDemo.mainTexture = EnjoyAsset.GetTexture("Material", matTep2.id);
			}
		}
		
		//---------------------------------------
		GameObject menuObj2 = NGUITools.AddChild(panelMenu, preMenuList);
		UILabel labInfo = EnjoyGameObject.GetComponent<UILabel>(menuObj2,"Label_Info");
		labInfo.text = AllTag.MissionGoToBattle;
		menuObj2.transform.localPosition = new Vector2(130*i,0f);
		menuObj2.name = "BtnPk";
		UITexture texBg2 = menuObj2.GetComponent<UITexture>();
		texBg2.mainTexture = 
			Resources.Load ("Ui/Icon/Ui_Battle_Dither") as Texture2D;
		
		btnBattle = EnjoyGameObject.GetComponent<UIButton>(menuObj2,"BtnPk");//菜單選項實體
		if(btnBattle!=null){
			EventDelegate.Add(btnBattle.onClick, clickToBattle);
		}
		
		// Colours the new prices now that both lists are filled.
		checkInfo();
	}
	/// <summary>
	/// Closes the bake room and recipe list if present, then starts a black loading transition that
	/// calls GoBattle.
	/// </summary>
	private void clickToBattle(){
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Cake_Bake");
		if(UiBakeRoom.uiBakeRoom!=null){
			UiBakeRoom.uiBakeRoom.closeGui();
		}
		if(UiRecipeList.uiRecipeList!=null){
			UiRecipeList.uiRecipeList.closeGui();
		}
		UiLoading.Beginning("black",UiMainMenu.uiMenu.GoBattle);
	}

	/// <summary>
	/// While UiNewHand exists the pressed button is ignored. Index 0 is used, or 1 once the first
	/// UiMatInfo storage slot holds 9 or more.
	/// </summary>
	public void clickMaterial(){
		int idx = 0;
		if(UiNewHand.uiNewHand!=null){
			if(UiMatInfo.arrayStrg[0]!=null &&
				UiMatInfo.arrayStrg[0].count>=9){
				idx = 1;
			}
		}else{
			idx = menuListArray.IndexOf(UIButton.current);
		}
		
		string seName = string.Empty;
		// The add sound cycles through four effects by index, so index 5 plays the second one.
		switch (idx % 4) {
		case 0:
			seName = "SP_SFX_Cake_Add_01";
			break;
		case 1:
			seName = "SP_SFX_Cake_Add_02";
			break;
		case 2:
			seName = "SP_SFX_Cake_Add_03";
			break;
		default:
			seName = "SP_SFX_Cake_Add_04";
			break;
		}
		
		BaseMaterial matTep = infoListArray[idx] as BaseMaterial;
		

		int cCnt = UiBakeRoom.uiBakeRoom.costCoinCnt;
		int gCnt = UiBakeRoom.uiBakeRoom.costGemCnt;
		int iGem = 0;
		int iCoin = 0;
		switch (matTep.coinType) {
		case "Gem":
			iGem = matTep.price;
			break;
		case "Coin":
			iCoin = matTep.price;
			break;
		}
		Storage goodsStg = Storage.GetStorage ("MAT", matTep.id);
		// Passes whether the current recipe's roleId is "Active" to the fullness check, so the
		// same material can count as full or not depending on the recipe.
		bool isForActive = false;
		if(UiBakeRoom.recipeNow.roleId=="Active"){
			isForActive = true;
		}
		bool isFull = UiMatInfo.uiMatInfo.checkIsFull(matTep.id, isForActive);
		
		if (!isFull) {
			string resultLevel = Player.checkPurchaseState (cCnt + iCoin, gCnt + iGem, 0);
			// An unaffordable material is blocked only when there is no stock of it. With stock on
			// hand it can still be added.
			if (resultLevel != "Success") {
				if (goodsStg == null || goodsStg.itemCount <= 0) {
					EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
					// Each shortage offers a store shortcut for the matching currency. Any other
					// failure result shows nothing, and the method returns either way.
					switch (resultLevel) {
					case "GemLack": //咖啡粉不足
						if (UiPopMsg.uiPopMsg != null) {
							UiPopMsg.uiPopMsg.popUiMsg (
								AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent, 
								AllTag.ButtonOK, AllTag.ButtonCancel, entryStoreGem);
						}
						break;
					case "CoinLack": //金幣
						if (UiPopMsg.uiPopMsg != null) {
							UiPopMsg.uiPopMsg.popUiMsg (
								AllTag.ItemMsgNoCoinSubject, AllTag.ItemMsgNoCoinContent, 
								AllTag.ButtonOK, AllTag.ButtonCancel, entryStoreCoin);
						}
						break;
					}
					return;
				}
			}
			
			bool isAdd = UiMatInfo.uiMatInfo.addMat (matTep, seName);
			// The skill bar, expected result and prices are refreshed only when addMat returns
			// false.
			if (!isAdd) {
				if (UiBakeRoom.uiBakeRoom != null) {
					UiBakeRoom.uiBakeRoom.updateSkillBar (matTep, true);
				}
				if (UiBakeRoom.uiBakeRoom != null) {
					UiBakeRoom.uiBakeRoom.updateResultExpect ();
				}
				checkInfo ();
			}
		}
	}
	
	/// <summary>
	/// Opens the coin store only when the dialog returns 1, with updateAfterStore as the store's
	/// callback.
	/// </summary>
	private void entryStoreCoin(int sel){
		if(sel == 1 && UiStore.uiStore != null){
			UiStore.uiStore.OpenGui("AddCoin",Player.myPlayer.arryMasters,updateAfterStore);
		}
	}
	private void entryStoreGem(int sel){
		if(sel == 1 && UiStore.uiStore != null){
			UiStore.uiStore.OpenGui("AddGem",Player.myPlayer.arryMasters,updateAfterStore);
		}
	}
	/// <summary>
	/// After a store visit, refreshes the bake room title info and re-checks prices against the new
	/// balance, then closes the store.
	/// </summary>
	private void updateAfterStore(){
		if(UiBakeRoom.uiBakeRoom!=null){
			UiBakeRoom.uiBakeRoom.titleInfo.updateInfo();
		}
		checkInfo();
		if(UiStore.uiStore!=null){
			UiStore.uiStore.ClickClose();
		}
	}
	
	/// <summary>
	/// If tweenType has become "away" when the slide finishes, the menu moves farther off, to half
	/// the screen height plus 180. The handler is then removed and twPos cleared, so the next
	/// "close" attaches a fresh one.
	/// </summary>
	private void tweenComplete(){
		if(tweenType == "away"){
			uiMenu.transform.localPosition = new Vector2(0f, (float)(ScreenScale.screenHeight/2+180));
		}
		if(twPos!=null){
			EventDelegate.Remove(twPos.onFinished, tweenComplete);
			twPos = null;
		}
	}
	/// <summary>
	/// Unhooks click handlers before destroying each entry, then replaces both lists so their
	/// indexes start again from zero.
	/// </summary>
	private void releaseList(){ //釋放Mat的Button按鈕
		for(int i=0; i<menuListArray.Count; i++){
			UIButton btnMatInfo = (UIButton)menuListArray[i];
			EventDelegate.Remove(btnMatInfo.onClick, clickMaterial);
			GameObject.Destroy(btnMatInfo.gameObject);
		}
		if(btnBattle!=null){
			EventDelegate.Remove(btnBattle.onClick, clickToBattle);
			GameObject.Destroy(btnBattle.gameObject);
			btnBattle = null;
		}
		menuListArray = new ArrayList();
		infoListArray = new ArrayList();
	}
	//-----------custom class-----------
	public class SortMat : System.Collections.IComparer  {
		int IComparer.Compare( System.Object a, System.Object b )
		{
			int ca = 0;
			int cb = 0;
			if(((BaseMaterial)a).group == "特殊" || ((BaseMaterial)b).group == "特殊"){
				if(((BaseMaterial)a).group == "特殊"){
					ca = 4;
				}
				if(((BaseMaterial)b).group == "特殊"){
					cb = 4;
				}
				// When either side is special, the id comparison adjusts the ranks. With both
				// special, a smaller id for a makes cb 3 against ca 4, so a comes first. A special
				// item still outranks a plain one with either id, because 3 or 4 beats 0.
				if(((BaseMaterial)a).id.CompareTo(((BaseMaterial)b).id)<0){
					cb = 3;
				}else if(((BaseMaterial)a).id.CompareTo(((BaseMaterial)b).id)>0){
					ca = 3;
				}
			}else{
				if(((BaseMaterial)a).coinType == "Coin"){
					ca = 2;
				}else if(((BaseMaterial)a).coinType == "Gem"){
					ca = 1;
				}
				if(((BaseMaterial)b).coinType == "Coin"){
					cb = 2;
				}else if(((BaseMaterial)b).coinType == "Gem"){
					cb = 1;
				}
			}
			
			if(ca > cb) return -1;
			if(ca < cb) return 1;
			// Equal ranks fall back to price, cheapest first.
			if(((BaseMaterial)a).price.CompareTo(((BaseMaterial)b).price) > 0) return 1;
			if(((BaseMaterial)a).price.CompareTo(((BaseMaterial)b).price) < 0) return -1;
			return 0;
		}
	}
}
