/*
 * Builds and runs a scrollable recipe book for one oven, then starts baking or sells oven upgrades
 * from it. openGui hides the room and calls initBookList, which creates the page, wires the header
 * and close handlers, and queues ad pictures; setInfo runs as the loader's completion callback and
 * lays out the oven panel and one row per recipe. Tapping a row slides its bake panel in, or, for
 * recipes above the oven's level, offers the missing levels for sale. tradeOven charges the player
 * and saves, and CompletedTrade then WaitAndUpdateInfo refresh the rows. nowArryList,
 * tempListArray and menuListArray are filled one entry per recipe in the same order, so clickIndex
 * addresses the same recipe in each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AddComponentMenu("Enjoy Cookie/ui/Ui RecipeList")]
public class UiRecipeList : MonoBehaviour
{
		private GameObject uiRecipePage;
		private UIScrollView ScrollView;
		/// <summary>
		/// Recipes in row order, taken from BaseRecipe.getRecipeValuable in setInfo; row i of
		/// tempListArray and button i of menuListArray belong to entry i.
		/// </summary>
		private ArrayList nowArryList = new ArrayList();
		/// <summary>
		/// Vertical slot per recipe row, in UI units; setInfo, setPageTarget and
		/// EnjoyScrollViewDetect all use it, so they must agree.
		/// </summary>
		private int listHeight = 170;
		private GameObject Contents;
		private GameObject objRecipeInfo;
		/// <summary>
		/// Row buttons in row order; clickList turns the tapped button into an index with
		/// IndexOf(UIButton.current).
		/// </summary>
		private ArrayList menuListArray = new ArrayList();
		/// <summary>
		/// Row GameObjects in row order; releaseList destroys them and replaces the list with an
		/// empty one.
		/// </summary>
		private ArrayList tempListArray = new ArrayList();
		public GameObject prefabMain;
		public GameObject preRecipeInfo;
		public GameObject preList;
		public GameObject preOvenUpdgrade;
		public GameObject preBtnBg;
		public GameObject prefabAd;
		private GameObject uiInfo;
		private GameObject objAd;
		/// <summary>
		/// Static handle to the component, set in Start.
		/// </summary>
		public static UiRecipeList uiRecipeList;
		/// <summary>
		/// Bake panel that is currently slid in, or null; clickList and initListMenu compare
		/// against it to toggle, and ClickBg slides it out.
		/// </summary>
		private GameObject nowBakeMenu;
		private UiTitlePlayerInfo titleInfo;
		private Oven strgOven;
		private UILabel LabEnergy;
		private UILabel LabEnergyTime;
		/// <summary>
		/// Index of the selected recipe, read later by startBakeType and tradeOven after popups
		/// return.
		/// </summary>
		private int clickIndex;
		/// <summary>
		/// Costs summed by ClickUpgradeOven or clickList and charged later by tradeOven, so they
		/// must stay untouched while the buy popup is open.
		/// </summary>
		private int ovenCostGem;
		private int ovenCostCoin;
		/// <summary>
		/// Either "levelUp" or "lock"; tradeOven uses it to decide whether the oven gains one level
		/// or jumps to the recipe's level.
		/// </summary>
		private string tradeOvenType = string.Empty;
		/// <summary>
		/// Panel being slid out by clickList; bakeMenuSet deactivates it when that tween finishes.
		/// </summary>
		private GameObject tempObj;
		private TweenPosition twBakeMenu;
		private BaseStoreItem itemTradeOven;
		/// <summary>
		/// Recipe id passed to openGui; setInfo preselects that row unless it is empty.
		/// </summary>
		private string targetId = string.Empty;
		/// <summary>
		/// GameObject name of the last bake button tapped, replayed by updateAfterUse after an AP
		/// item is used.
		/// </summary>
		private string tempBakeState;
		private GameObject ovenUpdgrade;
	
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
				// GetComponent on this object returns a UiRecipeList component, which is then
				// published through the static field.
				uiRecipeList = this.gameObject.GetComponent<UiRecipeList> ();
		}
	
		/// <summary>
		/// Runs every physics step, but UpdateActionPoint does nothing until setOvenInfo has
		/// assigned LabEnergy.
		/// </summary>
		void FixedUpdate ()
		{
				if (Player.myPlayer != null) {
						UpdateActionPoint ();
				}
		}
		
		/// <summary>
		/// Updates the action point.
		/// </summary>
		private void UpdateActionPoint ()
		{
				// LabEnergy stays null until the page is built, so no label work happens while the
				// book is closed or still loading.
				if (Player.myPlayer != null && this.LabEnergy != null) {
						Player.myPlayer.UpdateActionPoint ();
						this.LabEnergy.text = Player.myPlayer.actionPoint + "/" + Player.myPlayer.actionPointMax;
						if (Player.myPlayer.updateActionTime == null) {
								LabEnergyTime.text = string.Empty;
						} else {
								// Countdown to the next action point is actionPointTime minus the
								// seconds since updateActionTime; for example 300 minus 120
								// elapsed gives 180, shown in the "ms" format.
								TimeSpan TS = DateTime.Now - (DateTime)Player.myPlayer.updateActionTime;
								int leftTime = (int)(BaseParameters.actionPointTime - TS.TotalSeconds);
								LabEnergyTime.text = EnjoySystemInfo.formatValue2TimeString (leftTime, "ms");
						}
				}
		}
	

		
		/// <summary>
		/// 打開配方本
		/// </summary>
		public void openGui (string targetId = "")
		{
				// The room objects are hidden while the book is open; release turns them back on.
				UiRoom.fromWhere = UiRoom.FromWhere.FromBakeRoomNo;
				UiRoom.ActiveRoomObject (false);
				this.targetId = targetId;
				// The book is rebuilt from the prefab each time it is opened.
				initBookList ();
		}

		/// <summary>
		/// 初始化列表目標選單
		/// </summary>
		void initListMenu (string targetId)
		{
				// Scrolls to the first recipe whose id matches, and if the oven level allows that
				// recipe, opens its bake panel like clickList but with a 0.3 s delay. A matching
				// but locked recipe is scrolled to without opening a panel, and no match does
				// nothing.
				for (int i = 0; i < nowArryList.Count; i++) {
						BaseRecipe recipe = (BaseRecipe)nowArryList [i];
						if (recipe.id == targetId) {
								clickIndex = i;
								setPageTarget (clickIndex);
								if (strgOven != null && recipe.ovenLevel <= strgOven.level) {
										GameObject menuList = (GameObject)tempListArray [i];
										GameObject panelBakeMenu = menuList.transform.Find ("PanelBakeMenu").gameObject;
										panelBakeMenu.SetActive (true);
										// If this panel is already the open one, nowBakeMenu is
										// only cleared and the panel is left where it is.
										if (nowBakeMenu != panelBakeMenu) {
												// Panel starts at x=530 and eases to x=80, the same
												// positions clickList and ClickBg use.
												panelBakeMenu.transform.localPosition = new Vector2 (530, -4);
												twBakeMenu = TweenPosition.Begin (panelBakeMenu, 0.2f, new Vector2 (80, -4));
												twBakeMenu.delay = 0.3f;
												twBakeMenu.method = UITweener.Method.EaseIn;
												UIButton btnBake = panelBakeMenu.transform.Find ("BtnBake").GetComponent<UIButton> ();
												EventDelegate.Add (btnBake.onClick, ClickBake);
            
												// Both bake buttons call ClickBake, which tells them
												// apart by GameObject name; the AddToBake button is
												// shown only when storage holds at least one
												// AddToBake item, otherwise the texture in its place
												// is shown.
												if (Storage.GetStorageCount ("ITEM", "AddToBake") > 0) {
														btnBake = panelBakeMenu.transform.Find ("BtnAddToBake").GetComponent<UIButton> ();
														EventDelegate.Add (btnBake.onClick, ClickBake);
														panelBakeMenu.transform.Find ("BtnAddToBake").gameObject.SetActive (true);
														panelBakeMenu.transform.Find ("TextrueAddToBake").gameObject.SetActive (false);
												} else {
														panelBakeMenu.transform.Find ("BtnAddToBake").gameObject.SetActive (false);
														panelBakeMenu.transform.Find ("TextrueAddToBake").gameObject.SetActive (true);
												}
           
												nowBakeMenu = panelBakeMenu;
										} else {
												nowBakeMenu = null;
										}
										return;
								}
						}
				}
		}
	
		/// <summary>
		/// 將目標點設到上面
		/// </summary>
		void setPageTarget (int pageIndex)
		{
				// Rows 0 to 2 never trigger a scroll.
				if (pageIndex <= 2) {
						return;
				}
				float ListTop = 90;
				float ListBottom = ScreenScale.screenHeight - ListTop;
				// The offsets 200 and 90 match the info block and TextureTop heights laid out in
				// setInfo. Example with screenHeight 1136: half the area is (1046-90)*0.5 = 478,
				// so pageIndex 5 gives ido = 478+290+850 = 1618, while oi = 478+1046-170 = 1354.
				float ido = (ListBottom - ListTop) * 0.5f + 200 + 90 + pageIndex * listHeight;
				float dol = (ListBottom - ListTop) * 0.5f + 200 + 90 + nowArryList.Count * listHeight - ListBottom;
				float oi = (ListBottom - ListTop) * 0.5f + ListBottom - listHeight;
				// An ad inserted before row 3 pushes later rows down, so half of its height plus
				// half a row is added to both targets.
				if (objAd != null) {
						ido += (listHeight + objAd.GetComponent<UITexture> ().height) * 0.5f;
						dol += (listHeight + objAd.GetComponent<UITexture> ().height) * 0.5f;
				}
				// No scroll while ido is below oi; ido is capped at dol, which grows with the
				// recipe count, so the farthest target depends on the list's end. With 20 recipes
				// dol is 3122, and the 1618 above is used unchanged.
				if (ido < oi) {
						return;
				}
				if (ido > dol) {
						ido = dol;
				}
				ScrollView.GetComponent<SpringPanel> ().target.y = ido;
		}

		/// <summary>
		/// 初始化配方書列表
		/// </summary>
		private void initBookList ()
		{
				// An ad object left from the previous opening is destroyed before the page is
				// rebuilt.
				if (objAd != null) {
						NGUITools.Destroy (objAd);
				}
				uiRecipePage = NGUITools.AddChild (this.gameObject, prefabMain); //抓取UI物件
				
				UIPanel pagePanel = uiRecipePage.GetComponent<UIPanel> ("pagePanel");
				EnjoySubject Ecs = pagePanel.gameObject.GetComponent<EnjoySubject> ("EnjoySubject");
				strgOven = Oven.getOvenByIndex (UiBakeRoom.nowBakeIndex);
				// Title text gets the current oven level in place of #num#; strgOven is taken from
				// the bake room's selected oven index.
				Ecs.OpenGui (AllTag.RecipeListSubjct.Replace ("#num#", strgOven.level.ToString ())); //初始化字幕
				
				UITexture pageTop = pagePanel.gameObject.GetComponent<UITexture> ("PageTop"); //抓取最上層物件(退出按鈕、字幕和玩家資訊欄)
				// Header sits at the top edge, half the screen height above centre.
				pageTop.transform.localPosition = new Vector3 (0, ScreenScale.screenHeight / 2, 0);
				titleInfo = pageTop.gameObject.GetComponent<UiTitlePlayerInfo> ("UiTitlePlayerInfo");
				titleInfo.OpenGui ("UiRecipeList");
				
				UIButton btnClose = uiRecipePage.GetComponent<UIButton> ("BtnClose");
				EventDelegate.Add (btnClose.onClick, ClickClose);
				// ClickClose is reachable from the close button and from the escape handler;
				// ClickClose removes the escape event again.
				EnjoyEscape.addEscapeEvent (ClickClose);
				
				ScrollView = pagePanel.gameObject.GetComponent<UIScrollView> ("Scroll View");
				// SpringPanel stays off until setInfo has computed its target.
				ScrollView.GetComponent<SpringPanel> ().enabled = false;
		
				//設定配方書背景
				Contents = ScrollView.gameObject.getChildGameObject ("Contents");
				// Contents starts one screen height below its rest position so setInfo can slide
				// it up to 0.
				Contents.transform.localPosition = new Vector3 (0, -ScreenScale.screenHeight, 0);
				
				UITexture textureTop = Contents.GetComponent<UITexture> ("TextureTop");
				UILabel labelInfo = textureTop.gameObject.GetComponent<UILabel> ("LabelInfo");
				labelInfo.text = AllTag.RecipeListTitle;
		
				
				//增加下方的空白全背景按鈕
				GameObject objectBkBtn = NGUITools.AddChild (Contents, preBtnBg);
				objectBkBtn.transform.localPosition = new Vector2 (0, -300);
				UIButton btnBachClose = objectBkBtn.GetComponent<UIButton> ();
				EventDelegate.Add (btnBachClose.onClick, ClickBg);
	
				//產生清單
				ArrayList arrayAdBanner = BaseAdBanner.GetAdBannerStartWith ("UI_RecipeList_");
				// Ad pictures with the "UI_RecipeList_" prefix that are not loaded yet are queued
				// in the "AD" group before the bundle load.
				if (arrayAdBanner != null) {
						for (int i = 0; i < arrayAdBanner.Count; i++) {
								BaseAdBanner adBanner = (BaseAdBanner)arrayAdBanner [i];
								EnjoyAsset asset = EnjoyAsset.GetAssetById (adBanner.picture, "AD");
								if (asset == null) {
										EnjoyAsset.AddAsset (adBanner.picture, "AD", true, 1);
								}
						}
				}
		
				Contents.transform.localPosition = new Vector3 (0, -ScreenScale.screenHeight, 0);
				// setInfo is passed as the completion callback, so the list is laid out only after
				// the queued assets have finished loading.
				UiLoading.loading.LoadAssetBundle (true, new EnjoyParameters.OnCompleted (setInfo));
		}

		/// <summary>
		/// 設定目前爐子狀態
		/// </summary>
		private void setOvenInfo ()
		{
				// Must run after setInfo has created objRecipeInfo; it also assigns LabEnergy,
				// which switches on the per-step updates.
				UIButton objUpgradeOven = objRecipeInfo.GetComponent<UIButton> ("BtnUpgradeOven");
				UITexture textureOven = objRecipeInfo.GetComponent<UITexture> ("TextureOven");
				textureOven.mainTexture = Resources.Load ("Room/OvenLv" + this.strgOven.level) as Texture2D;
				UILabel labelUO = objUpgradeOven.gameObject.GetComponent<UILabel> ("LabelInfo");
				UITexture UpgradeOvenBtn1 = objUpgradeOven.gameObject.GetComponent<UITexture> ("BtnUpgradeOven");
				labelUO.text = AllTag.MsgOvenLvUp;
				// At oven level 5 the upgrade button is hidden and no handler is wired.
				if (this.strgOven.level == 5) {
						UpgradeOvenBtn1.gameObject.SetActive (false);
				} else {
						EventDelegate.Add (objUpgradeOven.onClick, ClickUpgradeOven);
				}
				
				UILabel labelMyOven = objRecipeInfo.GetComponent<UILabel> ("LabelMyOven");
				labelMyOven.text = AllTag.MsgOvenLV;
				UILabel LabelMyOvenLV = objRecipeInfo.GetComponent<UILabel> ("LabelMyOvenLV");
				LabelMyOvenLV.text = this.strgOven.level.ToString ();
			
				UILabel LabelApSub = objRecipeInfo.GetComponent<UILabel> ("LabelApSub");
				LabelApSub.text = AllTag.MsgAP;
				this.LabEnergy = objRecipeInfo.GetComponent<UILabel> ("LabEnergy");
				this.LabEnergy.text = Player.myPlayer.actionPoint.ToString ();
				this.LabEnergyTime = objRecipeInfo.GetComponent<UILabel> ("LabEnergyTime");
				this.LabEnergyTime.text = string.Empty;
		}

		/// <summary>
		/// 升級爐子
		/// </summary>
		void ClickUpgradeOven ()
		{
				EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
				string msg = string.Empty;
				// Costs are reset before summing; an item in a currency other than "Gem" or "Coin"
				// leaves both at zero and no cost text.
				ovenCostGem = 0;
				ovenCostCoin = 0;
				itemTradeOven = BaseStoreItem.GetLeveUpOven (this.strgOven.level + 1);
				// A null store item for the next level leaves the method without a popup.
				if (itemTradeOven == null) {
						return;
				}
				switch (itemTradeOven.currency) {
				case "Gem":
						ovenCostGem += itemTradeOven.price;
						break;
				case "Coin":
						
						ovenCostCoin += itemTradeOven.price;
						break;
				}
				
				// Cost text reads "Coin_N", "Gem_M" or "Coin_N,Gem_M"; it is appended after "|" to
				// the popup message.
				if (ovenCostCoin > 0) {
						msg += "Coin_" + ovenCostCoin;
				}
				if (ovenCostGem > 0) {
						if (ovenCostCoin > 0) {
								msg += ",";
						}
						msg += "Gem_" + ovenCostGem;
				}
				
				string ovenBakeRecipeCnt = AllTag.OvenMsgLeveUpCakeNum.Replace ("#num1#", this.strgOven.level.ToString ());
				ovenBakeRecipeCnt = ovenBakeRecipeCnt.Replace ("#num2#", (this.strgOven.level + 1).ToString ());
				
				
				
				// Compares the bubble count of the current level with that of the next level.
				string ovenBakeBubble = AllTag.OvenMsgLeveUpSize.Replace ("#num1#", BaseBakeBubble.getInfoByLV (this.strgOven.level).arryBubble.Count.ToString ());
				ovenBakeBubble = ovenBakeBubble.Replace ("#num2#", BaseBakeBubble.getInfoByLV (this.strgOven.level + 1).arryBubble.Count.ToString ());
		
				string message = ovenBakeRecipeCnt + "\n" + ovenBakeBubble + "\n" + AllTag.OvenMsgLeveUpContent;
				if (itemTradeOven != null) {
						string uiIconName = "Item/OvenUpLv" + this.strgOven.level;
						// Marks the purchase as a single-level step for tradeOven, which is the
						// confirm callback of the popup.
						tradeOvenType = "levelUp";
						string subject = AllTag.OvenMsgLeveUpTitle.Replace ("#num1#", this.strgOven.level.ToString ());
						subject = subject.Replace ("#num2#", (this.strgOven.level + 1).ToString ());
						UiPopMsg.uiPopMsg.PopBuyAsk (subject, message + "|" + msg, uiIconName, AllTag.ButtonOK, AllTag.ButtonCancel, null, tradeOven); //跳出購買詢問
				} else {
						Debug.Log ("烤箱最高級");
				}
		}
		
		/// <summary>
		/// 設定資料
		/// </summary>
		void setInfo ()
		{
				//配方書背景可視範圍
				UIPanel panel = ScrollView.GetComponent<UIPanel> ();
				// The top 90 units are kept out of the clip region, which is 640 wide.
				float areaTop = 90;
				float areaBottom = ScreenScale.screenHeight - areaTop;
				if (panel != null) {
						panel.baseClipRegion = new Vector4 (0, -areaTop * 0.5f, 640, areaBottom);
				}
		
				// Running y of the next element, moving downward: info block at 0, TextureTop at
				// -200, first row centre at -290-85 = -375, then 170 lower per row.
				float comtVertical = 0; //紀錄目前的深度
				
				objRecipeInfo = NGUITools.AddChild (Contents, preRecipeInfo);
				objRecipeInfo.transform.localPosition = new Vector2 (0, comtVertical);
				comtVertical -= 200;
		
				UITexture textureTop = Contents.GetComponent<UITexture> ("TextureTop");
				textureTop.transform.localPosition = new Vector2 (0, comtVertical);
				comtVertical -= 90;
				
				setOvenInfo (); //設定目前烤箱資訊
				
				menuListArray = new ArrayList ();
				nowArryList = BaseRecipe.getRecipeValuable ();
				//判斷可視區域大小是否超出會得到可旋轉的範圍
				if (ScrollView != null) {
						// Scrolling is turned off for lists of fewer than three recipes.
						if (nowArryList.Count < 3) { //太少就不能轉了
								ScrollView.enabled = false;
						} else {
								ScrollView.enabled = true;
						}
				}
				comtVertical -= listHeight * 0.5f;
		
				//設定配方書內容
				for (int i = 0; i < nowArryList.Count; i++) {
						
						// An ad appears only when there are more than three recipes and a random
						// banner exists, and it is placed before row 3.
						if (i == 3) {
								BaseAdBanner adBanner = BaseAdBanner.RandomAdBannerStartWith ("UI_RecipeList_");
								if (adBanner != null) {
										objAd = NGUITools.AddChild (Contents, prefabAd);
				
										//計算位置
										UITexture adBanner_texture = objAd.GetComponent<UITexture> ();
										UIWidget adBanner_widget = adBanner_texture.gameObject.GetComponent<UIWidget> ();
										if (adBanner_texture != null) {
												adBanner_texture.depth = 5;
										}
										adBanner_widget.pivot = UIWidget.Pivot.Center;
				
										AdBanner spdbanner = objAd.GetComponent<AdBanner> ();
										UIButton btn_ad = objAd.GetComponent<UIButton> ();
										// Tapping the ad closes the book.
										EventDelegate.Add (btn_ad.onClick, ClickClose);
										int adHeight = (int)spdbanner.OpenGui (adBanner, 640);
				
										// Net shift is one ad height: with adHeight 100 the ad
										// centre is 35 above the row slot's centre, so its top
										// meets the slot's top, and the next row centre ends up
										// 100 lower.
										comtVertical += (listHeight - adHeight) * 0.5f;
										objAd.transform.localPosition = new Vector3 (0, comtVertical, 0);
										comtVertical -= (listHeight + adHeight) * 0.5f;
								}
			
			
						}

						BaseRecipe recipe = (BaseRecipe)nowArryList [i];
						GameObject menuList = (GameObject)NGUITools.AddChild (Contents, preList);
						int SubspeciesCnt = BaseRecipe.getSubspeciesCntByID (recipe.id);
						
						UITexture objHappyCookieIcon = menuList.GetComponent<UITexture> ("TextureHappyCookieIcon");
						// One subspecies shows one icon, more than one shows another, and none
						// destroys the icon object.
						if (SubspeciesCnt > 0) {
								if (SubspeciesCnt == 1) {
										objHappyCookieIcon.mainTexture = Resources.Load ("Ui/Icon/Ui_HappyCookie") as Texture2D;
								} else {
										objHappyCookieIcon.mainTexture = Resources.Load ("Ui/Icon/Ui_HappyCookie1") as Texture2D;
								}
						} else {
								NGUITools.Destroy (objHappyCookieIcon.gameObject);
						}
						
						menuList.transform.localPosition = new Vector2 (0, comtVertical);
						comtVertical -= listHeight;
						
						
						tempListArray.Add (menuList);
						GameObject panelBakeMenu = menuList.transform.Find ("PanelBakeMenu").gameObject;
						UILabel labelAddToBake = panelBakeMenu.transform.Find ("BtnAddToBake").gameObject.GetComponent<UILabel> ("LabelInfo");
						labelAddToBake.text = AllTag.RecipeMsgAddToBake;
						UILabel TextrueLabAddToBake = panelBakeMenu.transform.Find ("TextrueAddToBake").gameObject.GetComponent<UILabel> ("LabelInfo");
						TextrueLabAddToBake.text = AllTag.RecipeMsgAddToBake;
						UILabel labelBake = panelBakeMenu.transform.Find ("BtnBake").gameObject.GetComponent<UILabel> ("LabelInfo");
						labelBake.text = AllTag.RecipeMsgBake;
						// Bake panels start hidden; clickList or initListMenu activates them.
						panelBakeMenu.SetActive (false);
			
						UILabel labelBakeInfo = menuList.GetComponent<UILabel> ("LabelBakeInfo");
						UITexture textureTimeTurble = menuList.GetComponent<UITexture> ("TextureTimeTurble");
						int spendTime = 0;
						// While the helping cooldown runs, bake time is capped at bakeHelpTime and
						// the time icon is shown; for example spendSecond 600 with cap 300 shows
						// 300.
						if (Player.myPlayer.IsCoolDownTimeIndexOf ("_Helping", BaseParameters.coolDownMasterHelping)) {
								textureTimeTurble.mainTexture = Resources.Load ("Ui/Icon/UI_TimeTurble") as Texture2D;
								if (recipe.spendSecond < BaseParameters.bakeHelpTime) {
										spendTime = recipe.spendSecond;
								} else {
										spendTime = BaseParameters.bakeHelpTime;
								}
						} else {
								textureTimeTurble.mainTexture = null;
								spendTime = recipe.spendSecond;
						}
						
						// exp holds one entry per oven level, indexed from zero; a value shorter
						// than three characters gets one leading zero, so "50" becomes "050".
						string bakeExp = recipe.exp [strgOven.level - 1];
						if (bakeExp.Length < 3) {
								bakeExp = "0" + recipe.exp [strgOven.level - 1];
						}
			
						// AP discount is a percentage of spendEnergy, rounded; 12 energy at 25
						// percent discounts 3 and shows "-09". Level-1 recipes on a level-1 oven
						// cost 0, shown as "-00". startBakeType and WaitAndUpdateInfo use the same
						// formula, so all three must stay in step.
						int discountAp = Mathf.RoundToInt (recipe.spendEnergy * BaseDress.discountAP () * 0.01f);
						int spendAp = recipe.spendEnergy - discountAp;
						if (this.strgOven.level == 1 && recipe.ovenLevel == 1) {
								spendAp = 0;
						}
						string bakeAp = "-" + spendAp;
						if (spendAp < 10) {
								bakeAp = "-0" + spendAp;
						}
						
						// The runs of spaces place exp, AP and time under the prefab's column
						// icons.
						labelBakeInfo.text = bakeExp + "        " + bakeAp + "          " + EnjoySystemInfo.formatValue2TimeString (spendTime, "ms");
						
						UILabel labelName = menuList.GetComponent<UILabel> ("Label_Name");
						labelName.text = recipe.name;
						
						// Unlocked recipes hide the lock overlay; locked ones show the oven level
						// they need.
						if (strgOven != null && recipe.ovenLevel <= strgOven.level) {
								GameObject ObjOvenLuck = menuList.transform.Find ("Texture_OvenLuck").gameObject;
								ObjOvenLuck.SetActive (false);
						} else {
								UILabel label_LuckLV = menuList.GetComponent<UILabel> ("Label_LuckLV");
								label_LuckLV.text = "Oven LV." + recipe.ovenLevel;
						}
			
						UITexture recipeBg = menuList.GetComponent<UITexture> ("RecipeList(Clone)"); //前景按鈕背景
						string recipeBgPictureName = string.Empty;
						// Backgrounds alternate Frame01 and Frame02 by even and odd index, and the
						// last row gets the matching _End picture.
						if (i == nowArryList.Count - 1) {
								if ((i % 2) == 0) {
										recipeBgPictureName = "UI_Book_Frame01_End";
								} else {
										recipeBgPictureName = "UI_Book_Frame02_End";
								}
						} else {
								if ((i % 2) == 0) {
										recipeBgPictureName = "UI_Book_Frame01";
								} else {
										recipeBgPictureName = "UI_Book_Frame02";
								}
						}
						recipeBg.mainTexture = Resources.Load ("Ui/Recipe/" + recipeBgPictureName) as Texture2D;
			
						UIButton menuListBtn = menuList.GetComponent<UIButton> ("RecipeList(Clone)"); //前景按鈕
						menuListArray.Add (menuListBtn);
						EventDelegate.Add (menuListBtn.onClick, clickList);
			
						UITexture objDemoTexture = menuListBtn.gameObject.GetComponent<UITexture> ("TextureDemo"); //主圖
						if (objDemoTexture != null) {
								objDemoTexture.mainTexture = EnjoyAsset.GetTexture ("Cookie", recipe.id);
						}
						// Star count comes from the recipe's praise value.
						float starCnt = BaseRecipeLV.getPraiseStar (recipe.praise);
						UiStar uiStar = objDemoTexture.gameObject.GetComponent<UiStar> ("UiStar");
						uiStar.showPraise (starCnt, 40, true);
						
						//食材群
						UISprite groupSprite = objDemoTexture.gameObject.GetComponent<UISprite> ("MaterialGroup");
						UILabel groupLabel = groupSprite.gameObject.GetComponent<UILabel> ("LabelInfo");
						groupLabel.text = AllTag.GetGroupName (recipe.group);
				
						// Group sprite is chosen from the recipe's group string; any other value
						// keeps the prefab's sprite.
						switch (recipe.group) {
						case "堅果":
								groupSprite.spriteName = "GroupNut1";
								break;
						case "水果":
								groupSprite.spriteName = "GroupFruit1";
								break;
						case "香料":
								groupSprite.spriteName = "GroupSpice1";
								break;
						case "其他":
								groupSprite.spriteName = "GroupOthers1";
								break;
						case "活動": //活動
								groupSprite.spriteName = "GroupActive1";
								break;
						}
				}
		
				// Scroll rest position is half the visible height; the SpringPanel is enabled only
				// now that the target is set.
				float reOpenCenter = (areaBottom - areaTop) * 0.5f; //在我跑完menuList後目前繪圖的起始位置
				ScrollView.GetComponent<SpringPanel> ().target.y = reOpenCenter;
				ScrollView.GetComponent<SpringPanel> ().enabled = true;
		
				EnjoyScrollViewDetect esvd = uiRecipePage.GetComponent<EnjoyScrollViewDetect> ();
				esvd.setView (tempListArray, ScrollView, reOpenCenter, listHeight);
				
				// With a preselected recipe, Contents snaps to 0 and the row is opened; otherwise
				// Contents slides up from below over 0.5 s.
				if (targetId != string.Empty) {
						Contents.transform.localPosition = new Vector3 (0, 0, 0);
						initListMenu (targetId);
				} else {
						TweenPosition tw = TweenPosition.Begin (Contents, 0.5f, new Vector3 (0, 0, 0));
						tw.method = UITweener.Method.EaseIn;
				}
				
				// Closes the loading screen opened for the bundle load.
				UiLoading.Ending ();
		}
	
		/// <summary>
		/// 點擊背景全區域按鈕
		/// </summary>
		private void ClickBg ()
		{
				// The open panel slides back to x=530 and bakeMenuSet runs when the tween
				// finishes; nowBakeMenu is cleared either way.
				if (this.nowBakeMenu != null) {
						EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1);
						twBakeMenu = TweenPosition.Begin (nowBakeMenu, 0.2f, new Vector2 (530, -4));
						twBakeMenu.method = UITweener.Method.EaseIn;
						EventDelegate.Add (twBakeMenu.onFinished, bakeMenuSet);
				}
				this.nowBakeMenu = null;
		}
		
		/// <summary>
		/// 關閉按下背景全區域按鈕
		/// </summary>
		private void bakeMenuSet ()
		{
				// Unsubscribes itself so the callback runs once per tween, then deactivates
				// tempObj.
				if (twBakeMenu != null) {
						EventDelegate.Remove (twBakeMenu.onFinished, bakeMenuSet);
				}
				if (tempObj != null) {
						tempObj.SetActive (false);
				}
		
		}
		
		/// <summary>
		/// Opens, switches or closes the tapped row's bake panel, or offers to buy oven levels when
		/// the recipe is locked.
		/// </summary>
		public void clickList ()
		{
				EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1);
				// While the tutorial object exists the first recipe is always used.
				if (UiNewHand.uiNewHand != null) {
						clickIndex = 0;
				} else {
						clickIndex = menuListArray.IndexOf (UIButton.current);
				}
				
				BaseRecipe recipe = (BaseRecipe)nowArryList [clickIndex];
				if (strgOven != null && recipe.ovenLevel <= strgOven.level) {
						GameObject menuList = (GameObject)tempListArray [clickIndex];
						GameObject panelBakeMenu = menuList.transform.Find ("PanelBakeMenu").gameObject;
						panelBakeMenu.SetActive (true);
						// Any open panel slides out and is deactivated by bakeMenuSet; tapping the
						// open row again therefore closes it, because the branch below only clears
						// nowBakeMenu.
						if (this.nowBakeMenu != null) {
								tempObj = nowBakeMenu;
								twBakeMenu = TweenPosition.Begin (nowBakeMenu, 0.2f, new Vector2 (530, -4));
								twBakeMenu.delay = 0;
								twBakeMenu.method = UITweener.Method.EaseIn;
								EventDelegate.Add (twBakeMenu.onFinished, bakeMenuSet);
						}
						if (this.nowBakeMenu != panelBakeMenu) {
								twBakeMenu = TweenPosition.Begin (panelBakeMenu, 0.2f, new Vector2 (80, -4));
								twBakeMenu.delay = 0;
								twBakeMenu.from = new Vector2 (530, -4);
								twBakeMenu.method = UITweener.Method.EaseIn;
								UIButton btnBake = panelBakeMenu.transform.Find ("BtnBake").GetComponent<UIButton> ();
		
								EventDelegate.Add (btnBake.onClick, ClickBake);
				
								if (Storage.GetStorageCount ("ITEM", "AddToBake") > 0) {
										btnBake = panelBakeMenu.transform.Find ("BtnAddToBake").GetComponent<UIButton> ();
										EventDelegate.Add (btnBake.onClick, ClickBake);
										panelBakeMenu.transform.Find ("BtnAddToBake").gameObject.SetActive (true);
										panelBakeMenu.transform.Find ("TextrueAddToBake").gameObject.SetActive (false);
								} else {
										panelBakeMenu.transform.Find ("BtnAddToBake").gameObject.SetActive (false);
										panelBakeMenu.transform.Find ("TextrueAddToBake").gameObject.SetActive (true);
								}
								
								this.nowBakeMenu = panelBakeMenu;
						} else {
								nowBakeMenu = null;
						}
				} else {
						string msg = string.Empty;
						ovenCostGem = 0;
						ovenCostCoin = 0;
						// Sums the price of every level from the current one up to the recipe's
						// level; an oven at level 2 and a recipe at level 4 add the items for
						// levels 3 and 4.
						for (int i = this.strgOven.level; i < recipe.ovenLevel; i++) {
								itemTradeOven = BaseStoreItem.GetLeveUpOven (i + 1);
								switch (itemTradeOven.currency) {
								case "Gem":
										ovenCostGem += itemTradeOven.price;
										break;
								case "Coin":
										
										ovenCostCoin += itemTradeOven.price;
										break;
								}
						}
						if (ovenCostCoin > 0) {
								msg += "Coin_" + ovenCostCoin;
						}
						if (ovenCostGem > 0) {
								if (ovenCostCoin > 0) {
										msg += ",";
								}
								msg += "Gem_" + ovenCostGem;
						}
						
						if (itemTradeOven != null) {
								string uiIconName = "Item/OvenUpLv" + this.strgOven.level;
								string subject = AllTag.OvenMsgLeveUpTitle.Replace ("#num1#", this.strgOven.level.ToString ());
								subject = subject.Replace ("#num2#", recipe.ovenLevel.ToString ());
								// "lock" tells tradeOven to raise the oven straight to the
								// recipe's level.
								tradeOvenType = "lock";
								UiPopMsg.uiPopMsg.PopBuyAsk (AllTag.OvenMsgLeveUpSubject, subject + "|" + msg, uiIconName, AllTag.ButtonOK, AllTag.ButtonCancel, null, tradeOven); //跳出購買詢問
						} else {
								Debug.Log ("烤箱最高級");
						}
				}
		}
	
		/// <summary>
		/// 點擊烘焙
		/// </summary>
		public void ClickBake ()
		{
				// The button name selects the bake path and is kept so updateAfterUse can retry
				// the same action.
				this.tempBakeState = UIButton.current.name;
				startBakeType (UIButton.current.name);
		}

		/// <summary>
		/// 後面判斷用
		/// </summary>
		void startBakeType (string bakeType)
		{
				BaseRecipe recipe = (BaseRecipe)nowArryList [clickIndex];
				int discountAp = Mathf.RoundToInt (recipe.spendEnergy * BaseDress.discountAP () * 0.01f);
				int spendAp = recipe.spendEnergy - discountAp;
				// Same AP rule as the row labels, so the charge matches the displayed cost.
				if (this.strgOven.level == 1 && recipe.ovenLevel == 1) {
						spendAp = 0;
				}
				// Only an AP cost is checked; "Success" starts baking and "actionLack" offers
				// items or the store, while any other result does nothing.
				string isByPass = Player.checkPurchaseState (0, 0, spendAp);
				if (isByPass == "Success") {
			
						switch (bakeType) {
						case "BtnAddToBake":
								if (EnjoyGAv3.enjoyGAv3 != null) {
										EnjoyGAv3.enjoyGAv3.LogEvent ("Bake", "BtnAddToBake", string.Empty, 1);
								}
								EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_SFX_Special_Bake", 1);
								// Add-to-bake fades out and hands over to GotoBake instead of
								// starting the oven here.
								UiLoading.Beginning ("alpha", GotoBake);
								UiBakeRoom.recipeNow = recipe;
								break;
						case "BtnBake":
								if (EnjoyGAv3.enjoyGAv3 != null) {
										EnjoyGAv3.enjoyGAv3.LogEvent ("Bake", "BtnBake", string.Empty, 1);
								}
								EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_SFX_Cake_Bake", 1);
								UiRoom.fromWhere = UiRoom.FromWhere.FromBakeRoom;
								int spendTime = 0;
								// Bake time uses the same helping cap as the row label.
								if (Player.myPlayer.IsCoolDownTimeIndexOf ("_Helping", BaseParameters.coolDownMasterHelping)) {
										if (recipe.spendSecond < BaseParameters.bakeHelpTime) {
												spendTime = recipe.spendSecond;
										} else {
												spendTime = BaseParameters.bakeHelpTime;
										}
								} else {
										spendTime = recipe.spendSecond;
								}
								Oven.startOven (
		                        UiBakeRoom.nowBakeIndex,
		                        recipe.id,
		                        null,
		                        spendTime);
								// Direct baking closes the book and returns to the room right
								// away.
								release ();
								UiRoom.uiRoom.BackFromRecipe ();
								break;
						}
				} else {
						switch (isByPass) {
						case "actionLack":
								ArrayList artArray = Storage.GetArtByType ("AP");
								EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
								// With AP items in storage a use prompt appears, and
								// updateAfterUse retries the bake; without them the prompt leads
								// to the AP store.
								if (artArray != null && artArray.Count > 0) {
										if (UiUseMsg.uiUseMsg != null) {
												UiUseMsg.uiUseMsg.PopUseAsk (AllTag.ItemMsgUse, artArray, AllTag.ItemButtonUse, AllTag.ButtonCancel, updateAfterUse);
										}
								} else {
										if (UiPopMsg.uiPopMsg != null) {
												UiPopMsg.uiPopMsg.popUiMsg (AllTag.MasterMsgNoApSubject, AllTag.ItemMsgNoApContent, AllTag.ButtonOK, AllTag.ButtonCancel, entryStore, false, false, null);
										}
								}
								break;
						}
				}
		}
	
	
		private void GotoBake ()
		{
				// Closes the book first, then opens the bake room if it exists.
				closeGui ();
				if (UiBakeRoom.uiBakeRoom != null) {
						UiBakeRoom.uiBakeRoom.openGui ();
				}
		}
		
		/// <summary>
		/// 清除
		/// </summary>
		void ClickClose ()
		{
				// Removes the escape handler that initBookList registered.
				EnjoyEscape.eventRemove ();
				EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1);
				closeGui ();
		}
		
		public void closeGui ()
		{
				// Tears the page down, then tells the room the recipe book has closed.
				release ();
				UiRoom.uiRoom.BackFromRecipe ();
		}
		
		/// <summary>
		/// 釋放
		/// </summary>
		void release ()
		{
				// Rows first, then the info panel and the page; the room objects hidden by openGui
				// are reactivated and event checks resume.
				releaseList ();
				NGUITools.Destroy (objRecipeInfo);
				NGUITools.Destroy (uiRecipePage);
				UiRoom.ActiveRoomObject (true);
				UiRoom.isPauseEventCheck = false;
		}
	
		void releaseList ()
		{
				for (int i = 0; i < tempListArray.Count; i++) {
						NGUITools.Destroy ((GameObject)tempListArray [i]);
				}
				// A fresh list keeps row indexes aligned with the next opening.
				tempListArray = new ArrayList ();
		}
		
		/// <summary>
		/// 換爐交易
		/// </summary>
		void tradeOven (int sel)
		{
				EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
				// Only sel 1 continues; any other value just plays the button sound.
				if (sel == 1) {
						BaseRecipe recipe = (BaseRecipe)nowArryList [clickIndex];
						string msgLack = string.Empty;
						if (ovenCostGem > 0) {
								msgLack += "Gem" + ovenCostGem + "\n";
						}
						if (ovenCostCoin > 0) {
								msgLack += "Coin" + ovenCostCoin;
						}
				
						// Coin and gem costs from the popup's computation are checked together.
						string isByPass = Player.checkPurchaseState (ovenCostCoin, ovenCostGem, 0);
						switch (isByPass) {
						case "Success":
								UiLoading.Beginning ("alpha");
								if (ovenCostCoin > 0) {
										// Currencies are deducted locally before saving, and the
										// menu and mission state are refreshed.
										Player.myPlayer.gameCoin -= ovenCostCoin;
								}
								if (ovenCostGem > 0) {
										Player.myPlayer.enjoyCoin -= ovenCostGem;
								}
								UiMainMenu.uiMenu.UpdatePlayerInfo ();
								
								BaseMission.UpdateStatusProgress ();
								if (UiMissionNotify.uiMissionNotify != null) {
										UiMissionNotify.uiMissionNotify.CheckMissionNotify ();
								}
				
								
								BaseStoreItem[] reward = null;
								BaseStoreItem rewardItem = null;
								switch (tradeOvenType) {
								case "lock":
										// One reward item per skipped level; going from level 2 to
										// 4 gives the items for levels 3 and 4, then the level is
										// set to the recipe's.
										reward = new BaseStoreItem[recipe.ovenLevel - this.strgOven.level];
										for (int i = 0; i < (recipe.ovenLevel - this.strgOven.level); i++) {
											
												rewardItem = BaseStoreItem.GetLeveUpOven (this.strgOven.level + i + 1);
												reward [i] = rewardItem;
										}
										
										this.strgOven.level = recipe.ovenLevel;
										break;
								case "levelUp":
										// Single-step purchase: one item, level plus one.
										reward = new BaseStoreItem[1];
										rewardItem = BaseStoreItem.GetLeveUpOven (this.strgOven.level + 1);
										//購買是一級一級購買的
										reward [0] = rewardItem;
										this.strgOven.level = this.strgOven.level + 1;
										break;
								}
								UITexture UpgradeOvenBtn1 = objRecipeInfo.GetComponent<UITexture> ("BtnUpgradeOven");
								// Reaching level 5 hides the upgrade button, as setOvenInfo does
								// when the book opens.
								if (this.strgOven.level == 5) {
										UpgradeOvenBtn1.gameObject.SetActive (false);
								}
								// CompletedTrade runs when the save returns.
								Save2DB.SaveStore ("BakeRoom", "tradeOk", UiBakeRoom.nowBakeIndex, CompletedTrade ,reward);
		
								break;
						case "CoinLack":
						case "GemLack":
								
								string msg = string.Empty;
								string subject = string.Empty;
								// When both currencies are due, the gem subject replaces the coin
								// subject; the store opened depends on which currency was lacking.
								if (ovenCostCoin > 0) {
										msg += "Coin_" + ovenCostCoin;
										subject = AllTag.ItemMsgNoCoinSubject;
								}
								if (ovenCostGem > 0) {
										subject = AllTag.ItemMsgNoGemSubject;
										if (ovenCostCoin > 0) {
												msg += ",";
										}
										msg += "Gem_" + ovenCostGem;
								}
								if (UiPopMsg.uiPopMsg != null) {
										switch (isByPass) {
										case "CoinLack":
												UiPopMsg.uiPopMsg.popUiMsg (subject, msg, AllTag.ButtonOK, AllTag.ButtonCancel, entryStoreCoin, true, false, null);
												break;
										case "GemLack":
												
												UiPopMsg.uiPopMsg.popUiMsg (subject, msg, AllTag.ButtonOK, AllTag.ButtonCancel, entryStoreGem, true, false, null);
												break;
										}
								}
								break;
						}
				} 
		}
		
		void CompletedTrade (int resultCode, string resultScript)
		{
				// Only result code 1 plays the upgrade effect and schedules the refresh.
				if (resultCode == 1) {
						EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_SFX_Oven_Upgrade", 1);
						// Clearing nowBakeMenu makes the next row tap slide a panel in fresh.
						nowBakeMenu = null;
						if (titleInfo != null) {
								titleInfo.updateInfo ();
						}
						ovenUpdgrade = NGUITools.AddChild (objRecipeInfo, preOvenUpdgrade);
						// Upgrade effect is attached to the info panel and destroyed by
						// WaitAndUpdateInfo.
						ovenUpdgrade.transform.localPosition = new Vector2 (-165, -100);
						//隔一段時間再更新資訊
						StartCoroutine (WaitAndUpdateInfo (1.0f));
				}
		}
		
		/// <summary>
		/// After the delay, every row is made active, its texts and lock state are recomputed for
		/// the new level, and setListActive is called on the detector at the end.
		/// </summary>
		private IEnumerator WaitAndUpdateInfo (float waitTime)
		{
				yield return new WaitForSeconds (waitTime);
				
				EnjoyScrollViewDetect scrollViewDectect = uiRecipePage.GetComponent<EnjoyScrollViewDetect> ();
				scrollViewDectect.setAllListActive (true);
				
				if (ovenUpdgrade != null) {
						NGUITools.Destroy (ovenUpdgrade);
				}
				
				// Room ovens are reactivated and their pictures refreshed for the new level.
				if (UiRoom.arrayOvens != null) {
						for (int i = 0; i < UiRoom.arrayOvens.Length; i++) {
								UiRoom.arrayOvens [i].SetActive (true);
								UiRoom.arrayOvens [i].GetComponent<UiOven> ().RefreshOvenPicture ();
						}
				}
				
				UITexture textureOven = objRecipeInfo.GetComponent<UITexture> ("TextureOven");
				textureOven.mainTexture = Resources.Load ("Room/OvenLv" + this.strgOven.level) as Texture2D;
				// The new oven picture bounces from 0.8 to full scale.
				TweenScale twOven = TweenScale.Begin (textureOven.gameObject, 0.4f, new Vector2 (1f, 1f));
				twOven.from = new Vector2 (0.8f, 0.8f);
				twOven.method = UITweener.Method.BounceIn;
				
				UILabel labelMyOvenLV = objRecipeInfo.GetComponent<UILabel> ("LabelMyOvenLV");
				labelMyOvenLV.text = this.strgOven.level.ToString ();
				
				for (int i = 0; i < nowArryList.Count; i++) {
						BaseRecipe recipe = (BaseRecipe)nowArryList [i];
						GameObject menuList = (GameObject)tempListArray [i];
						float starCnt = BaseRecipeLV.getPraiseStar (recipe.praise);
						UiStar uiStar = menuList.GetComponent<UiStar> ("UiStar");
						uiStar.showPraise (starCnt, 40, true);
						
						GameObject panelBakeMenu = menuList.transform.Find ("PanelBakeMenu").gameObject;
						UITexture textureTimeTurble = menuList.GetComponent<UITexture> ("TextureTimeTurble");
						int spendTime = 0;
						if (Player.myPlayer.IsCoolDownTimeIndexOf ("_Helping", BaseParameters.coolDownMasterHelping)) {
								textureTimeTurble.mainTexture = Resources.Load ("Ui/Icon/UI_TimeTurble") as Texture2D;
								if (recipe.spendSecond < BaseParameters.bakeHelpTime) {
										spendTime = recipe.spendSecond;
								} else {
										spendTime = BaseParameters.bakeHelpTime;
								}
						} else {
								textureTimeTurble.mainTexture = null;
								spendTime = recipe.spendSecond;
						}
						
						// Each bake panel is put back at x=530, the start position of the slide
						// tweens.
						panelBakeMenu.transform.localPosition = new Vector2 (530, 4);
						
						UILabel labelBakeInfo = menuList.GetComponent<UILabel> ("LabelBakeInfo");
						string bakeExp = recipe.exp [strgOven.level - 1];
						if (bakeExp.Length < 3) {
								bakeExp = "0" + recipe.exp [strgOven.level - 1];
						}
			
						// Same AP formula as setInfo and startBakeType.
						int discountAp = Mathf.RoundToInt (recipe.spendEnergy * BaseDress.discountAP () * 0.01f);
						int spendAp = recipe.spendEnergy - discountAp;
		
						if (this.strgOven.level == 1 && recipe.ovenLevel == 1) {
								spendAp = 0;
						}
						string bakeAp = "-" + spendAp;
						if (spendAp < 10) {
								bakeAp = "-0" + spendAp;
						}
						
						labelBakeInfo.text = bakeExp + "        " + bakeAp + "          " + EnjoySystemInfo.formatValue2TimeString (spendTime, "ms");
			
						UILabel labelName = menuList.GetComponent<UILabel> ("Label_Name");
						labelName.text = recipe.name;
			
						if (strgOven != null && recipe.ovenLevel <= strgOven.level) {
								GameObject ObjOvenLuck = menuList.transform.Find ("Texture_OvenLuck").gameObject;
								ObjOvenLuck.SetActive (false);
						} else {
								UILabel label_LuckLV = menuList.GetComponent<UILabel> ("Label_LuckLV");
								label_LuckLV.text = "Oven LV." + recipe.ovenLevel;
						}
				}
				
				scrollViewDectect.setListActive ();
		}
	
		/// <summary>
		/// 開啟商店
		/// </summary>
		void entryStore (int sel)
		{
				// sel 1 opens the AP tab of the store; updateAfterStore refreshes the header when
				// it returns.
				if (sel == 1 && UiStore.uiStore != null) {
						UiStore.uiStore.OpenGui ("AP", Player.myPlayer.arryMasters, updateAfterStore);
				}
		}
	
		/// <summary>
		/// 開啟商店
		/// </summary>
		void entryStoreCoin (int sel)
		{
				// Opens the coin tab after a coin shortage.
				if (sel == 1 && UiStore.uiStore != null) {
						UiStore.uiStore.OpenGui ("AddCoin", Player.myPlayer.arryMasters, updateAfterStore);
				}
		}
		
		/// <summary>
		/// 開啟商店
		/// </summary>
		void entryStoreGem (int sel)
		{
				// Opens the gem tab after a gem shortage.
				if (sel == 1 && UiStore.uiStore != null) {
						UiStore.uiStore.OpenGui ("AddGem", Player.myPlayer.arryMasters, updateAfterStore);
				}
		}
		
		/// <summary>
		/// 使用道具後更新
		/// </summary>
		public void updateAfterUse (int sel)
		{
				//開啟按鈕
				if (sel == 1 && this.uiRecipePage != null) {
						// Retries the bake only if the page still exists, using the button name
						// saved by ClickBake.
						startBakeType (this.tempBakeState);
						//更新玩家狀態
						if (titleInfo != null) {
								titleInfo.updateInfo ();
						}
				
						UILabel LabelAp = objRecipeInfo.GetComponent<UILabel> ("LabelAp");	//體力
						if (LabelAp != null) {
								LabelAp.text = Player.myPlayer.actionPoint.ToString ();
						}
				}
		}
		
		/// <summary>
		/// 商店關閉後更新
		/// </summary>
		private void updateAfterStore ()
		{
				//更新玩家狀態
				if (titleInfo != null) {
						// Refreshes the header balances and closes the store.
						titleInfo.updateInfo ();
				}
				
				if (UiStore.uiStore != null) {
						UiStore.uiStore.ClickClose ();
				}
		}
}
