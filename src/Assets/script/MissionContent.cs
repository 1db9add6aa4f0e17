/*
 * Builds and runs a single mission-detail panel. CreateContent takes a BaseMission and rebuilds
 * the panel from scratch: the requirement rows, each with an icon, a progress count and a
 * scene-dependent "go" button; the description text; the reward tiles; and, through
 * UpdateButtonStatus, the submit, give-up or fail buttons. Every object it spawns is kept in an
 * ArrayList so the next CreateContent call or OnDestroy can tear it down and release its textures.
 * Clicks on the action buttons go through ClickButton, whose popups call back into SelectedFinish,
 * SelectedMissionStop, ConfirmReward and similar methods, and these end in SubmitMission, which
 * locks with isRewarding, marks the mission Rewarded and starts a chain of callbacks from
 * BaseParameters.ExchangeReward. FixedUpdate polls the countdown and rebuilds the panel once a
 * timed mission runs out.
 */
using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Enjoy Cookie/ui/mission/Mission Content")]
public class MissionContent : MonoBehaviour {

	/// <summary>
	/// Prefab spawned once per reward tile; its root UITexture shows the icon and its child
	/// "LabelRewardCount" shows the name or amount.
	/// </summary>
	public GameObject prefebReward;
	/// <summary>
	/// Prefab opened by CheckLevelUpMission under the UiMission object; its MissionLevelUp
	/// component receives the mission and the list from BaseMission.GetLevelUpMissingMission.
	/// </summary>
	public GameObject prefebLevelUp;

	/// <summary>
	/// AddRewardButton picks one of these prefabs by button name: BtnRewardNormal for "normal" and
	/// "time", BtnRewardGiveup for "delete" and "giveup", BtnRewardEnjoyCoin for "MissionStop",
	/// "MissionFinish" and "coinLeve".
	/// </summary>
	public GameObject BtnRewardNormal;
	public GameObject BtnRewardLove;
	public GameObject BtnRewardEnjoyCoin;
	public GameObject BtnRewardGiveup;
	/// <summary>
	/// Spawned by ConfirmReward under UiMission when the mission asks for cookies to be handed in
	/// (IsSummitCookies), and only if no MissionSubmit panel is open yet.
	/// </summary>
	public GameObject prefebMissionSubmit;
	/// <summary>
	/// One instance per requirement that has a non-empty description; the code expects a UITexture
	/// on its root and children named "LabelDescript", "LabelProgressRequire", "MissionOK" and
	/// "BtnGo", with "LabelGo" under the button.
	/// </summary>
	public GameObject prefebRequire;

	/// <summary>
	/// Static, so every MissionContent instance shares it; CreateContent overwrites it, and every
	/// click handler and callback below reads the mission from here rather than taking it as a
	/// parameter.
	/// </summary>
	public static BaseMission baseMission;
	/// <summary>
	/// These three lists own the objects spawned for the current mission. CreateContent destroys
	/// their contents and nulls them before rebuilding. arryRewardButtons is created lazily by
	/// AddRewardButton and stays null when the mission gets no action button.
	/// </summary>
	private ArrayList arryRewardList;
	private ArrayList arryRequireList;
	private ArrayList arryRewardButtons;
	/// <summary>
	/// Recipe id taken from a "Recipe_&lt;id&gt;" go-button name in ClickGo2Bake and read later by
	/// OpenEwcipeList. It is kept in a field because the loading-fade callback takes no arguments.
	/// </summary>
	private string targetCookie=string.Empty;
	/// <summary>
	/// Stored by ConfirmReward so SubmitMission, which is public and may run later, can fall back
	/// to them: submitType is used when SubmitMission gets a null subType, and the over-mission
	/// list goes to ExchangeReward.
	/// </summary>
	private string submitType;
	private ArrayList arrySubmitOverMissions;

	/// <summary>
	/// Looked up once by UpdateButtonStatus under the name "BtnDisable" and moved to the first
	/// button slot; it is shown only when the mission has no action button.
	/// </summary>
	private UITexture BtnDisable;
	private UILabel LabelDisable;

	/// <summary>
	/// Latch against submitting twice. SubmitMission sets it and only CreateContent clears it, so
	/// after one submit ClickButton and SubmitMission do nothing until the panel is rebuilt.
	/// </summary>
	private bool isRewarding;
	/// <summary>
	/// Article picked by ClickUseItem and read later by the ConfirmUseItem and CompletedUseItem
	/// callbacks.
	/// </summary>
	private BaseArticle useArt;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Rebuilds the whole panel for bm in a fixed order: reset the latch and clear the "new" flag,
	/// destroy the old action buttons, fill the fixed labels, rebuild the requirement rows, build
	/// the description, call UpdateButtonStatus, then build the reward tiles. UpdateMissionTime
	/// calls it again when a timed mission expires. Button cleanup must come before
	/// UpdateButtonStatus, because that method appends to arryRewardButtons rather than replacing
	/// it.
	/// </summary>
	public void CreateContent(BaseMission bm)
	{
		isRewarding=false;
		baseMission=bm;
		// Opening the detail view marks the mission as seen.
		baseMission.isNew=false;

		if(arryRewardButtons!=null)
		{
			for(int i=0;i<arryRewardButtons.Count;i++)
			{
				GameObject tmpObj=(GameObject)arryRewardButtons[i];
				// UpdateButtonStatus added ClickButton to each of these buttons, so the delegate
				// is taken off before the object is destroyed.
				EventDelegate.Remove(tmpObj.GetComponent<UIButton>().onClick,ClickButton);
				NGUITools.Destroy((GameObject)arryRewardButtons[i]);
			}
			// Nulling the list lets AddRewardButton start a fresh one, and UpdateButtonStatus
			// treats null as "no buttons".
			arryRewardButtons=null;
		}

		// ---------------------------------------主旨-------------------------------
		UILabel LabelMissionSubject=EnjoyGameObject.GetComponent<UILabel>(gameObject,"LabelMissionSubject");
		LabelMissionSubject.text=baseMission.missionName;

		// ---------------------------------------獎勵-------------------------------
		UILabel LabelReward=EnjoyGameObject.GetComponent<UILabel>(gameObject,"LabelReward");
		LabelReward.text=AllTag.MissionRewardSubject;

		// ---------------------------------------描述-------------------------------
		UILabel LabelDescript=EnjoyGameObject.GetComponent<UILabel>(gameObject,"LabelDescript");
		LabelDescript.isIgnoreSpace=true;

		// These are set inside the requirement loop and read again after it for the mission
		// description and the reward tiles; when several rows set them, the value from the last
		// such row is the one used.
		BaseRecipe theRecipe=null;
		BaseMaterial theMaterial=null;
		BaseRecipe orgRecipe=null;

		//需求
		if(arryRequireList!=null)
		{
			for(int i=0;i<arryRequireList.Count;i++)
			{
				NGUITools.Destroy((GameObject)arryRequireList[i]);
			}
			arryRequireList=null;
		}

		// Any scene other than "MainRoom" or "Town" counts as "Room". In "MainRoom", the room
		// shown belongs to the player when UiMainRoom.nowUid matches the player's uid, giving
		// "MyRoom"; a visit to someone else's room gives "FriendRoom". The go buttons below choose
		// their target from this value.
		string sceneType="Room";
		switch (UnityEngine.Application.loadedLevelName)
		{
			case "MainRoom":
				if (UiMainRoom.nowUid==Player.myPlayer.uid)
				{
					sceneType="MyRoom";
				}
				else
				{
					sceneType="FriendRoom";
				}
				break;
			case "Town":
				sceneType="Town";
				break;
		}

		arryRequireList=new ArrayList();
		if (baseMission.arryRequire!=null)
		{
			int requireIdx=0;
			// i indexes every requirement, but requireIdx counts only the rows actually drawn, so
			// rows stack without gaps at y = 125, 50, -25 and so on. The recipe-mission button
			// further down still branches on i.
			for (int i=0;i<baseMission.arryRequire.Length;i++)
			{
				BaseMission.MissionRequire require=baseMission.arryRequire[i];
				bool isShowGo=false;
				// The go button is allowed only in the Progressing, Normal and Success states. A
				// finished requirement clears it again below, and the tutorial (UiNewHand) forces
				// it back on.
				if (bm.status==BaseMission.MISSION_STATUS.Progressing || bm.status==BaseMission.MISSION_STATUS.Normal || bm.status==BaseMission.MISSION_STATUS.Success)
				{
					isShowGo=true;
				}
				string descript=require.descript;
				if (require.descript!=null && require.descript.Length>0)
				{
					// Progress is worked out per requirement before the row is drawn; the same
					// value sets the count label and the completed mark.
					int progress=baseMission.CheckRequestProgress(require);
					GameObject theRequire=NGUITools.AddChild(gameObject,prefebRequire);
					theRequire.transform.localPosition=new Vector3(-240,125-requireIdx*75,0);
					arryRequireList.Add(theRequire);
					UITexture theImg=theRequire.GetComponent<UITexture>();
					// "#name#" becomes the member's first name. "#idname#" is filled only for
					// article-use rows whose article lookup succeeds.
					if (descript.IndexOf("#name#")>=0)
					{
						descript=descript.Replace("#name#",Member.myMember.firstname);
					}
					// Icon selection, in order: an article-use row takes the article picture; pic
					// "x" takes the item named by the current page's required id; a pic starting
					// with "Cookie/" or "Material/" is stripped into that texture folder, so
					// "Material/abc" loads GetTexture("Material","abc"); anything else is a
					// demo-picture path, with "#role#" replaced by the player's story id when
					// there is one.
					if (require.rule=="使用" && require.type=="ART")
					{
						BaseArticle theArt=BaseArticle.GetBaseArticleById(require.id);
						if (theArt!=null)
						{
							theImg.mainTexture=EnjoyAsset.GetDemoPictureByPath(theArt.picture);
							descript=descript.Replace("#idname#",theArt.name);
						}
					}
					else if (require.pic=="x")
					{
						// Only the pages "師傅" and "客人" resolve "x"; on any other page the row
						// keeps the prefab's own texture.
						switch (bm.pageName)
						{
							case "師傅":
								switch (require.rule)
								{
									case "MAT":
										theImg.mainTexture=EnjoyAsset.GetTexture("Material",BaseMission.TasteMissionRequire.id,null);
										break;
									default:
										theImg.mainTexture=EnjoyAsset.GetTexture("Cookie",BaseMission.TasteMissionRequire.id,null);
										break;
								}
								break;
							case "客人":
								switch (require.rule)
								{
									case "MAT":
										theImg.mainTexture=EnjoyAsset.GetTexture("Material",BaseMission.GuestMissionRequire.id,null);
										break;
									default:
										theImg.mainTexture=EnjoyAsset.GetTexture("Cookie",BaseMission.GuestMissionRequire.id,null);
										break;
								}
								break;
						}
					}
					else if (require.pic.IndexOf("Cookie/")==0)
					{
						theImg.mainTexture=EnjoyAsset.GetTexture("Cookie",require.pic.Substring("Cookie/".Length),null);
					}
					else if (require.pic.IndexOf("Material/")==0)
					{
						theImg.mainTexture=EnjoyAsset.GetTexture("Material",require.pic.Substring("Material/".Length),null);
					}
					else
					{
						string picPath=require.pic;
						if (Player.myPlayer!=null && Player.myPlayer.storyId!=null)
						{
							picPath=picPath.Replace("#role#",Player.myPlayer.storyId);
						}
						theImg.mainTexture=EnjoyAsset.GetDemoPictureByPath(picPath);
					}
					UILabel LabelRequireDescript=EnjoyGameObject.GetComponent<UILabel>(theRequire,"LabelDescript");
					UILabel LabelProgressRequire=EnjoyGameObject.GetComponent<UILabel>(theRequire,"LabelProgressRequire");
					// Shown as progress over target, for example "3/5"; once progress reaches the
					// target the OK mark appears.
					LabelProgressRequire.text=progress+"/"+require.requireValue;
					UITexture MissionOK=EnjoyGameObject.GetComponent<UITexture>(theRequire,"MissionOK");
					// A finished requirement needs no go button, so isShowGo is cleared here.
					if (progress>=require.requireValue)
					{
						isShowGo=false;
						MissionOK.enabled=true;
					}
					else
					{
						MissionOK.enabled=false;
					}
					// While the tutorial object exists, the go button is shown even for finished
					// requirements, so the tutorial can point at it.
					if (UiNewHand.uiNewHand!=null)
					{
						isShowGo=true;
					}
					// Requirement types "x", "x1" and "x2" stand for the recipe named by the
					// current page's required id ("師傅" uses TasteMissionRequire, "客人" uses
					// GuestMissionRequire). For a sub-recipe the original recipe is looked up as
					// well, so "#sweetName0#" can be filled.
					if (require.type=="x" || require.type=="x1" || require.type=="x2")
					{
						switch (baseMission.pageName)
						{
							case "師傅":
								theRecipe=BaseRecipe.getRecipeByID(BaseMission.TasteMissionRequire.id);
								break;
							case "客人":
								theRecipe=BaseRecipe.getRecipeByID(BaseMission.GuestMissionRequire.id);
								break;
						}
						if (theRecipe!=null)
						{
							descript=require.descript.Replace("#sweetName#",theRecipe.name);
							descript=descript.Replace("#sweetType#",AllTag.GetGroupName(theRecipe.group));
							if (theRecipe.isSubRecipe())
							{
								orgRecipe=BaseRecipe.getRecipeByID(theRecipe.getOriginalRecipeId());
								if (orgRecipe!=null)
								{
									descript=descript.Replace("#sweetName0#",orgRecipe.name);
								}
							}
						}
					}
					// A material requirement whose id is "x", "x1" or "x2" takes its material from
					// the page's required id; any other id is looked up directly. The material
					// found is also used by the "MAT" go-button case and by the mission
					// description.
					if (require.rule=="MAT")
					{
						switch (require.id)
						{
							case "x":
							case "x1":
							case "x2":
								switch (baseMission.pageName)
								{
									case "師傅":
										theMaterial=BaseMaterial.getInfoByID(BaseMission.TasteMissionRequire.id);
										break;
									case "客人":
										theMaterial=BaseMaterial.getInfoByID(BaseMission.GuestMissionRequire.id);
										break;
								}
								break;
							default:
								theMaterial=BaseMaterial.getInfoByID(require.id);
								break;
						}
						if (theMaterial!=null)
						{
							descript=require.descript.Replace("#materialName#",theMaterial.name);
							descript=descript.Replace("#Group#",AllTag.GetGroupName(theMaterial.group));
						}
					}
					// 『 and 』 become NGUI colour markup: the text between them turns red and "[-]"
					// closes the colour. The whole line is then wrapped in one base colour tag.
					descript=descript.Replace("『","[FF0000]");
					descript=descript.Replace("』","[-]");
					LabelRequireDescript.text="[493311]"+descript+"[-]";

					UIButton BtnGo=EnjoyGameObject.GetComponent<UIButton>(theRequire,"BtnGo");
					UILabel LabelGo=EnjoyGameObject.GetComponent<UILabel>(BtnGo.gameObject,"LabelGo");
					// Each rule sets the button caption and its handler. Passing true to
					// EventDelegate.Add makes the handler one-shot in NGUI, so it fires once per
					// build. Many rules split on sceneType: the real action when the player is
					// already in the right scene, and ClickGo2BackRoom (go to the bake room)
					// otherwise. Rules not listed hide the button.
					if (isShowGo)
					{
						switch (require.rule)
						{
							case "招呼語":
							case "換稱號":
								LabelGo.text=AllTag.MissionGoToEdit;
								EventDelegate.Add(BtnGo.onClick,ClickEditPlayerInfo,true);
								break;
							case "選師傅":
								LabelGo.text=AllTag.MissionGoToChoiseMaster;
								EventDelegate.Add(BtnGo.onClick,ClickChoiseMaster,true);
								break;
							// The button is hidden when the player is already in "Room", the scene
							// this button travels to.
							case "烘焙屋":
								switch (sceneType)
								{
									case "Room":
										BtnGo.gameObject.SetActive(false);
										break;
									default:
										LabelGo.text=AllTag.MissionGoToBakeRoom;
										EventDelegate.Add(BtnGo.onClick,ClickBakeRoom,true);
										break;
								}
								break;
							// These rules send the player to their own room, so the button is
							// hidden when already there.
							case "小屋":
							case "招待甜點":
								switch (sceneType)
								{
									case "MyRoom":
										BtnGo.gameObject.SetActive(false);
										break;
									default:
										LabelGo.text=AllTag.MissionGoToMyRoom;
										EventDelegate.Add(BtnGo.onClick,ClickMyRoom,true);
										break;
								}
								break;
							// Type "1" means an oven unlock; any other type is treated as an oven
							// level. The level is kept in the button name: type "3" gives
							// "OvenLevel_3", and ClickGo2OvenLevelUp parses 3 back out of it.
							case "烤箱":
								switch (sceneType)
								{
									case "Room":
										if (require.type=="1")
										{
											LabelGo.text=AllTag.MissionGoToOvenUnlock;
											EventDelegate.Add(BtnGo.onClick,ClickGo2OvenUnlock,true);
											BtnGo.name="OvenUnlock_"+require.requireValue;
										}
										else
										{
											LabelGo.text=AllTag.MissionGoToOvenLevelUp;
											EventDelegate.Add(BtnGo.onClick,ClickGo2OvenLevelUp,true);
											BtnGo.name="OvenLevel_"+require.type;
										}
										break;
									default:
										LabelGo.text=AllTag.MissionGoToBakeRoom;
										EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
										break;
								}
								break;
							// A concrete recipe id in the type is looked up here; for "x", "x1"
							// and "x2" the recipe resolved above is reused. A sub-recipe counts as
							// unlocked when its original recipe is unlocked. A locked recipe sends
							// the player to its unlock mission: row 0 uses the first requirement,
							// and any other row uses the second.
							case "RECIPE":
							case "SUBSPECIES":
							case "評價食譜":
							case "學會食譜":
								if (require.type!="x" && require.type!="x1" && require.type!="x2")
								{
									theRecipe=BaseRecipe.getRecipeByID(require.type);
								}
								if (theRecipe!=null)
								{
									if (theRecipe.isSubRecipe())
									{
										orgRecipe=BaseRecipe.getRecipeByID(theRecipe.getOriginalRecipeId());
									}
									if ((orgRecipe==null && theRecipe.isUnlock) || (orgRecipe!=null && orgRecipe.isUnlock))
									{
										switch (sceneType)
										{
											case "Room":
												LabelGo.text=AllTag.MissionGoToBake;
												EventDelegate.Add(BtnGo.onClick,ClickGo2Bake,true);
												// Outside the tutorial the button is renamed
												// "Recipe_<id>", using the original recipe for
												// sub-recipes, so ClickGo2Bake can open the recipe
												// list already showing that recipe.
												if (UiNewHand.uiNewHand==null && !UiNewHand.isWaitingForLoading)
												{
													if (orgRecipe!=null)
													{
														BtnGo.name="Recipe_"+orgRecipe.id;
													}
													else
													{
														BtnGo.name="Recipe_"+theRecipe.id;
													}
												}
												break;
											default:
												LabelGo.text=AllTag.MissionGoToBakeRoom;
												EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
												break;
										}
									}
									else
									{
										LabelGo.text=AllTag.MissionGoToMission;
										if (i==0)
										{
											EventDelegate.Add(BtnGo.onClick,ClickGo2RecipeMission0,true);
										}
										else
										{
											EventDelegate.Add(BtnGo.onClick,ClickGo2RecipeMission1,true);
										}
									}
								}
								else
								{
									UnityEngine.Debug.LogWarning("找不到食譜資料......"+BaseMission.TasteMissionRequire.id);
								}
								break;
							case "烘焙全部":
							case "烘焙亞種":
								switch (sceneType)
								{
									case "Room":
										LabelGo.text=AllTag.MissionGoToBake;
										EventDelegate.Add(BtnGo.onClick,ClickGo2Bake,true);
										break;
									default:
										LabelGo.text=AllTag.MissionGoToBakeRoom;
										EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
										break;
								}
								break;
							case "評價全部":
								// When the target is higher than the number of unlocked non-sub
								// recipes, the player is sent to unlock more. Otherwise a numeric
								// id other than 0 leads to baking, and 0 hides the button.
								// require.id must parse as an integer here, or int.Parse throws.
								if (require.requireValue>BaseRecipe.GetUnluckRecipeCountNoSub(true))
								{
									LabelGo.text=AllTag.MissionGoToMission;
									EventDelegate.Add(BtnGo.onClick,ClickGo2RecipeMissionAny);
								}
								else if (int.Parse(require.id)!=0)
								{
									switch (sceneType)
									{
										case "Room":
											LabelGo.text=AllTag.MissionGoToBake;
											EventDelegate.Add(BtnGo.onClick,ClickGo2Bake,true);
											break;
										default:
											LabelGo.text=AllTag.MissionGoToBakeRoom;
											EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
											break;
									}
								}
								else
								{
									isShowGo=false;
									BtnGo.gameObject.SetActive(false);
								}
								break;
							case "按摩":
								switch (sceneType)
								{
									case "Room":
										LabelGo.text=AllTag.MissionGoToMassage;
										EventDelegate.Add(BtnGo.onClick,ClickGo2Massage,true);
										break;
									default:
										LabelGo.text=AllTag.MissionGoToBakeRoom;
										EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
										break;
								}
								break;
							case "賣甜點":
								switch (sceneType)
								{
									case "Room":
										LabelGo.text=AllTag.MissionGoToStorage;
										EventDelegate.Add(BtnGo.onClick,ClickGo2Storage,true);
										break;
									default:
										LabelGo.text=AllTag.MissionGoToBakeRoom;
										EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
										break;
								}
								break;
							case "招待":
								LabelGo.text=AllTag.MissionGoToTown;
								EventDelegate.Add(BtnGo.onClick,ClickGo2Town,true);
								break;
							// In "Room", while the item is held: "HelpTicket" or any "AP…" article
							// gets a use button named "BtnUse_<id>", which ClickUseItem reads;
							// "BlessTicket" leads to town; any other article hides the button.
							// When nothing is held, the button opens the store's use page. Outside
							// "Room" only "BlessTicket" goes to town; everything else goes to the
							// bake room.
							case "使用":
								switch (sceneType)
								{
									case "Room":
										if (Storage.GetStorageCount(require.type,require.id)>0)
										{
											if (require.type=="ART")
											{
												if (require.id=="HelpTicket" || require.id.StartsWith("AP"))
												{
													LabelGo.text=AllTag.ItemButtonUse;
													EventDelegate.Add(BtnGo.onClick,ClickUseItem,true);
													BtnGo.name="BtnUse_"+require.id;
												}
												else if (require.id=="BlessTicket")
												{
													LabelGo.text=AllTag.MissionGoToTown;
													EventDelegate.Add(BtnGo.onClick,ClickGo2Town,true);
												}
												else
												{
													isShowGo=false;
													BtnGo.gameObject.SetActive(false);
												}
											}
										}
										else
										{
											LabelGo.text=AllTag.MissionGoToItem;
											EventDelegate.Add(BtnGo.onClick,ClickGo2Item,true);
										}
										break;
									default:
										if (require.type=="ART" && require.id=="BlessTicket")
										{
											LabelGo.text=AllTag.MissionGoToTown;
											EventDelegate.Add(BtnGo.onClick,ClickGo2Town,true);
										}
										else
										{
											LabelGo.text=AllTag.MissionGoToBakeRoom;
											EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
										}
										break;
								}
								break;
							case "勝利":
							case "完勝":
								switch (sceneType)
								{
									case "Room":
										LabelGo.text=AllTag.MissionGoToBattle;
										EventDelegate.Add(BtnGo.onClick,ClickGo2Battle,true);
										break;
									default:
										LabelGo.text=AllTag.MissionGoToBakeRoom;
										EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
										break;
								}
								break;
							// The material comes from the block above; materials in group "特殊" get
							// no button at all.
							case "MAT":
								if (theMaterial!=null && theMaterial.group=="特殊")
								{
									isShowGo=false;
									BtnGo.gameObject.SetActive(false);
								}
								else
								{
									switch (sceneType)
									{
										case "Room":
											LabelGo.text=AllTag.MissionGoToBattle;
											EventDelegate.Add(BtnGo.onClick,ClickGo2Battle,true);
											break;
										default:
											LabelGo.text=AllTag.MissionGoToBakeRoom;
											EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
											break;
									}
								}
								break;
							// For "Love" and "MasterQuestComplete", an existing "師傅" mission is
							// opened directly; when there is none, the player is offered to accept
							// one in "Room" or sent to the bake room from elsewhere.
							case "ITEM":
								switch (require.id)
								{
									case "Love":
									case "MasterQuestComplete":
										if (BaseMission.GetMissionPageName("師傅")!=null)
										{
											LabelGo.text=AllTag.MissionGoToMission;
											EventDelegate.Add(BtnGo.onClick,ClickGo2TestMission,true);
										}
										else
										{
											switch (sceneType)
											{
												case "Room":
													LabelGo.text=AllTag.MissionGoToAcceptTest;
													EventDelegate.Add(BtnGo.onClick,ClickAcceptTestMission,true);
													break;
												default:
													LabelGo.text=AllTag.MissionGoToBakeRoom;
													EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
													break;
											}
										}
										break;
									case "BigWin":
									case "BattleWin":
									case "BattleTimes":
										switch (sceneType)
										{
											case "Room":
												LabelGo.text=AllTag.MissionGoToBattle;
												EventDelegate.Add(BtnGo.onClick,ClickGo2Battle,true);
												break;
											default:
												LabelGo.text=AllTag.MissionGoToBakeRoom;
												EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
												break;
										}
										break;
									default:
										BtnGo.gameObject.SetActive(false);
										break;
								}
								break;
							// Only the "朋友數", "熟練度" and "評價" value types get a destination; any
							// other type hides the button.
							case "數值":
							case "VAR":
								switch (require.type)
								{
									case "朋友數":
										LabelGo.text=AllTag.MissionGoToFriend;
										EventDelegate.Add(BtnGo.onClick,ClickGo2Friend,true);
										break;
									case "熟練度":
									case "評價":
										switch (sceneType)
										{
											case "Room":
												LabelGo.text=AllTag.MissionGoToBake;
												EventDelegate.Add(BtnGo.onClick,ClickGo2Bake,true);
												break;
											default:
												LabelGo.text=AllTag.MissionGoToBakeRoom;
												EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
												break;
										}
										break;
									default:
										BtnGo.gameObject.SetActive(false);
										break;
								}
								break;
							// Three steps: without a "MasterQuest" item a popup explains it; with
							// an existing "師傅" mission that mission opens; otherwise the player is
							// offered to accept one.
							case "考驗":
								if (Storage.GetStorageCount("ITEM","MasterQuest")<=0)
								{
									LabelGo.text=AllTag.MissionGoToMission;
									EventDelegate.Add(BtnGo.onClick,ClickGo2NoMasterQuest,true);
								}
								else if (BaseMission.GetMissionPageName("師傅")!=null)
								{
									LabelGo.text=AllTag.MissionGoToMission;
									EventDelegate.Add(BtnGo.onClick,ClickGo2TestMission,true);
								}
								else
								{
									switch (sceneType)
									{
										case "Room":
											LabelGo.text=AllTag.MissionGoToAcceptTest;
											EventDelegate.Add(BtnGo.onClick,ClickAcceptTestMission,true);
											break;
										default:
											LabelGo.text=AllTag.MissionGoToBakeRoom;
											EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
											break;
									}
								}
								break;
							// Same pattern as above for the "客人" page: open the existing mission,
							// or offer to accept one.
							case "委託":
								if (BaseMission.GetMissionPageName("客人")!=null)
								{
									LabelGo.text=AllTag.MissionGoToMission;
									EventDelegate.Add(BtnGo.onClick,ClickGo2GuestMission,true);
								}
								else
								{
									switch (sceneType)
									{
										case "Room":
											LabelGo.text=AllTag.MissionGoToAcceptGuest;
											EventDelegate.Add(BtnGo.onClick,ClickAcceptGuestMission,true);
											break;
										default:
											LabelGo.text=AllTag.MissionGoToBakeRoom;
											EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
											break;
									}
								}
								break;
							case "換甜點":
								switch (sceneType)
								{
									case "MyRoom":
										LabelGo.text=AllTag.MissionGoToChangeCookie;
										EventDelegate.Add(BtnGo.onClick,ClickChangeCookie,true);
										break;
									default:
										LabelGo.text=AllTag.MissionGoToMyRoom;
										EventDelegate.Add(BtnGo.onClick,ClickMyRoom,true);
										break;
								}
								break;
							// In a friend's room that still has a cookie to eat, the button
							// triggers eating; in every other case it opens the friend list to
							// visit someone.
							case "吃甜點":
								switch (sceneType)
								{
									case "FriendRoom":
										if (UiMainRoom.uiMainRoom!=null && UiMainRoom.uiMainRoom.HasCookieForEating())
										{
											LabelGo.text=AllTag.MissionGoToEatCookie;
											EventDelegate.Add(BtnGo.onClick,ClickChangeCookie,true);
										}
										else
										{
											LabelGo.text=AllTag.MissionGoToVisit;
											EventDelegate.Add(BtnGo.onClick,ClickVisit,true);
										}
										break;
									default:
										LabelGo.text=AllTag.MissionGoToVisit;
										EventDelegate.Add(BtnGo.onClick,ClickVisit,true);
										break;
								}
								break;
							case "DRESS":
								switch (sceneType)
								{
									case "MyRoom":
										LabelGo.text=AllTag.MissionGoToDress;
										EventDelegate.Add(BtnGo.onClick,ClickDress,true);
										break;
									default:
										LabelGo.text=AllTag.MissionGoToMyRoom;
										EventDelegate.Add(BtnGo.onClick,ClickMyRoom,true);
										break;
								}
								break;
							case "DECORATION":
								switch (sceneType)
								{
									case "MyRoom":
										LabelGo.text=AllTag.MissionGoToDeco;
										EventDelegate.Add(BtnGo.onClick,ClickDeco,true);
										break;
									default:
										LabelGo.text=AllTag.MissionGoToMyRoom;
										EventDelegate.Add(BtnGo.onClick,ClickMyRoom,true);
										break;
								}
								break;
							// Battle counters lead to battle, "Special_Idea" behaves like the
							// eat-cookie rule, and "DailyQuest" switches the panel to the room
							// mission.
							case "ART":
								switch (require.id)
								{
									case "BigWin":
									case "BattleWin":
									case "BattleTimes":
										switch (sceneType)
										{
											case "Room":
												LabelGo.text=AllTag.MissionGoToBattle;
												EventDelegate.Add(BtnGo.onClick,ClickGo2Battle,true);
												break;
											default:
												LabelGo.text=AllTag.MissionGoToBakeRoom;
												EventDelegate.Add(BtnGo.onClick,ClickGo2BackRoom,true);
												break;
										}
										break;
									case "Special_Idea":
										switch (sceneType)
										{
											case "FriendRoom":
												LabelGo.text=AllTag.MissionGoToEatCookie;
												EventDelegate.Add(BtnGo.onClick,ClickChangeCookie,true);
												break;
											default:
												LabelGo.text=AllTag.MissionGoToVisit;
												EventDelegate.Add(BtnGo.onClick,ClickVisit,true);
												break;
										}
										break;
									case "DailyQuest":
										LabelGo.text=AllTag.MissionGoToMission;
										EventDelegate.Add(BtnGo.onClick,ClickGo2HouseMission,true);
										break;
									default:
										BtnGo.gameObject.SetActive(false);
										break;
								}
								break;
							default:
								BtnGo.gameObject.SetActive(false);
								break;
						}
					}
					else
					{
						BtnGo.gameObject.SetActive(false);
					}
					// Advanced only for rows that were drawn, which keeps the vertical spacing
					// tight.
					requireIdx++;
				}
			}
		}

		//描述
		string msg=baseMission.descript;
		// The description gets the same placeholders as the rows, filled from whatever recipe and
		// material the requirement loop left behind; when neither was set, the recipe and material
		// placeholders stay in the text.
		msg=msg.Replace("#name#",Member.myMember.firstname);
		if (theRecipe!=null)
		{
			msg=msg.Replace("#sweetName#",theRecipe.name);
			msg=msg.Replace("#sweetType#",AllTag.GetGroupName(theRecipe.group));
			if (orgRecipe!=null)
			{
				msg=msg.Replace("#sweetName0#",orgRecipe.name);
			}
		}
		if (theMaterial!=null)
		{
			msg=msg.Replace("#materialName#",theMaterial.name);
			msg=msg.Replace("#Group#",AllTag.GetGroupName(theMaterial.group));
		}
		msg=msg.Replace("『","[FF0000]");
		msg=msg.Replace("』","[-]");
		LabelDescript.text="[493311]"+msg+"[-]";

		// Runs after the button list was cleared at the top of this method; UpdateButtonStatus
		// appends to the list and does not clear it itself.
		UpdateButtonStatus();

		// ---------------------------------------獎勵-------------------------------
		if(arryRewardList!=null)
		{
			for(int i=0;i<arryRewardList.Count;i++)
			{
				NGUITools.Destroy((GameObject)arryRewardList[i]);
			}
			arryRewardList=null;
		}
		arryRewardList=new ArrayList();

		// A locked mission shows no rewards; the list is still recreated empty so OnDestroy and
		// the next rebuild find a valid list.
		if(baseMission.status!=BaseMission.MISSION_STATUS.Lock && baseMission.arryReward!=null)
		{
			int idx=0;
			// A tile is made only for the types and ids listed: "ART" and "MASTERGIFT" need a
			// successful lookup, "ITEM" only "Love", and "數值" only Coin, Gem, AP and "飽食度". Any
			// other entry gets no tile and does not move idx.
			foreach (MissionRewardItem tmp in baseMission.arryReward)
			{
				GameObject theObj=null;
				BaseArticle baseArt=null;
				BaseGiftItem theGift=null;
				switch (tmp.type)
				{
					case "DRESS":
					case "DECORATION":
						theObj = NGUITools.AddChild(gameObject,prefebReward);
						arryRewardList.Add(theObj);
						break;
					case "MASTERGIFT":
						theGift=BaseGiftItem.getInfoById(tmp.id);
						if (theGift!=null)
						{
							theObj = NGUITools.AddChild(gameObject,prefebReward);
							arryRewardList.Add(theObj);
						}
						break;
					case "ART":
						baseArt=BaseArticle.GetBaseArticleById(tmp.id);
						if (baseArt!=null)
						{
							theObj = NGUITools.AddChild(gameObject,prefebReward);
							arryRewardList.Add(theObj);
						}
						break;
					case "ITEM":
						if (tmp.id == "Love")
						{
							theObj = NGUITools.AddChild(gameObject,prefebReward);
							arryRewardList.Add(theObj);
						}
						break;
					case "EPISODE":
					case "EVENT":
						theObj = NGUITools.AddChild(gameObject,prefebReward);
						arryRewardList.Add(theObj);
						break;
					case "RECIPE":
					case "MAT":
						theObj = NGUITools.AddChild(gameObject,prefebReward);
						arryRewardList.Add(theObj);
						break;
					case "數值":
						switch (tmp.id)
						{
							case "Coin":
							case "Gem":
								theObj = NGUITools.AddChild(gameObject,prefebReward);
								arryRewardList.Add(theObj);
								break;
							case "AP":
								theObj = NGUITools.AddChild(gameObject,prefebReward);
								arryRewardList.Add(theObj);
								break;
							case "飽食度":
								theObj = NGUITools.AddChild(gameObject,prefebReward);
								arryRewardList.Add(theObj);
								break;
						}
						break;
				}
				if (theObj)
				{
					// Two tiles per column, columns 290 units apart: idx 0 is at (-240,-200), 1 at
					// (-240,-260), 2 at (50,-200), 3 at (50,-260).
					theObj.transform.localPosition = new Vector3(-240+290*(idx/2),-200-60*(idx%2),0);
					UITexture theImg = theObj.GetComponent<UITexture>();
					UILabel LabelRewardCount=EnjoyGameObject.GetComponent<UILabel>(theObj,"LabelRewardCount");
					switch (tmp.type)
					{
						case "DRESS":
						case "DECORATION":
							BaseParameters.CommonItemData newItme=BaseParameters.GetCommonItemData(tmp.type,tmp.id);
							if (newItme!=null)
							{
								LabelRewardCount.text=newItme.name;
							}
							else
							{
								LabelRewardCount.text=string.Empty;
							}
							// The prefab's current texture is released through EnjoyAsset before
							// the demo picture replaces it; OnDestroy releases the final one.
							EnjoyAsset.DestroyTexture(theImg.mainTexture);
							theImg.mainTexture=EnjoyAsset.GetDemoPictureById(tmp.type,tmp.id);
							break;
						case "RECIPE":
							theImg.mainTexture=Resources.Load("Mission/NewRecipe") as Texture;
							BaseRecipe newBookRecipe=BaseRecipe.getRecipeByID(tmp.id);
							if (newBookRecipe!=null)
							{
								LabelRewardCount.text=newBookRecipe.name;
							}
							else
							{
								LabelRewardCount.text="缺食譜資料"+tmp.id;
							}
							break;
						case "EPISODE":
							BaseEvent newData=BaseEvent.GetEventById(tmp.id,BaseGacha.arryEvents);
							theImg.mainTexture=Resources.Load("Ui/Icon/UI_Story") as Texture;
							if (newData!=null)
							{
								LabelRewardCount.text=newData.storyName;
								// A story with an empty name removes its tile, and idx-- cancels
								// the idx++ below, so the next reward takes the empty slot.
								if (newData.storyName==null || newData.storyName.Length==0)
								{
									arryRewardList.Remove(theObj);
									NGUITools.Destroy(theObj);
									idx--;
								}
							}
							else
							{
								LabelRewardCount.text=tmp.id;
							}
							break;
						case "EVENT":
							// The "StartUp" story uses "Mission/Role00"; any other story id loads
							// "Mission/<storyId>".
							if (Player.myPlayer.storyId=="StartUp")
							{
								theImg.mainTexture=Resources.Load("Mission/Role00")  as Texture;
							}
							else
							{
								theImg.mainTexture=Resources.Load("Mission/"+Player.myPlayer.storyId)  as Texture;
							}
							BaseEvent newMissionEvent=BaseEvent.GetEventById(tmp.id,null);
							if (newMissionEvent!=null)
							{
								LabelRewardCount.text=newMissionEvent.storyName;
								if (newMissionEvent.storyName==null || newMissionEvent.storyName.Length==0)
								{
									arryRewardList.Remove(theObj);
									NGUITools.Destroy(theObj);
									idx--;
								}
							}
							else
							{
								LabelRewardCount.text=tmp.id;
							}
							break;
						case "MASTERGIFT":
							if (theGift!=null)
							{
								EnjoyAsset.DestroyTexture(theImg.mainTexture);
								theImg.mainTexture=EnjoyAsset.GetDemoPictureById("MASTERGIFT",theGift.id);
								LabelRewardCount.text=theGift.name+" x"+tmp.rewardCount;
							}
							break;
						case "ART":
							if (baseArt!=null)
							{
								EnjoyAsset.DestroyTexture(theImg.mainTexture);
								theImg.mainTexture=EnjoyAsset.GetDemoPictureById("ART",baseArt.id);
								LabelRewardCount.text=baseArt.name+" x"+tmp.rewardCount;
							}
							break;
						case "ITEM":
							BaseItems util=BaseItems.GetItemById(tmp.id);
							if (tmp.id=="Love")
							{
								theImg.mainTexture = Resources.Load("Ui/Icon/UI_Love") as Texture2D;
							}
							else
							{
								theImg.mainTexture = Resources.Load("Item/"+tmp.id) as Texture;
							}
							if (util!=null)
							{
								LabelRewardCount.text=util.name+" x"+tmp.rewardCount;
							}
							else
							{
								LabelRewardCount.text="x"+tmp.rewardCount;
							}
							break;
						case "MAT":
							theImg.mainTexture=EnjoyAsset.GetTexture("Material",tmp.id,null);
							// This reassigns theMaterial after the description is already built,
							// so it only affects this tile's label.
							theMaterial=BaseMaterial.getInfoByID(tmp.id);
							if (theMaterial!=null)
							{
								LabelRewardCount.text=theMaterial.name+" x"+tmp.rewardCount;
							}
							else
							{
								LabelRewardCount.text="x"+tmp.rewardCount;
							}
							break;
						case "數值":
							switch (tmp.id)
							{
								case "Coin":
									theImg.mainTexture = Resources.Load("Ui/Icon/UI_Coin") as Texture2D;
									// On the "客人" page the coin amount is worked out as recipe
									// coin × progressTotal × 3, so getCoin 10 and progressTotal 4
									// show 120. If the recipe is missing, the prefab's label text
									// is left as it is. On other pages the configured rewardCount
									// is shown.
									switch (baseMission.pageName)
									{
										case "客人":
											theRecipe=BaseRecipe.getRecipeByID(BaseMission.GuestMissionRequire.id);
											if (theRecipe!=null)
											{
												int count=theRecipe.getCoin*baseMission.progressTotal*3;
												LabelRewardCount.text=count.ToString();	
											}
											break;
										default:
											LabelRewardCount.text=tmp.rewardCount.ToString();	
											break;
									}
									break;
								case "Gem":
									LabelRewardCount.text=tmp.rewardCount.ToString();	
									theImg.mainTexture = Resources.Load("Ui/Icon/UI_Gem") as Texture2D;
									break;
								case "AP":
									LabelRewardCount.text=tmp.rewardCount.ToString();	
									theImg.mainTexture = Resources.Load("Ui/Icon/UI_AP") as Texture2D;
									break;
								case "飽食度":
									// Shows the fixed tag text instead of a count.
									LabelRewardCount.text=AllTag.MissionFull2Zero;	
									theImg.mainTexture = Resources.Load("Ui/Icon/UI_Hungry") as Texture2D;
									break;
							}
							break;
					}
					idx++;
				}
			}
		}
	}


	/// <summary>
	/// Releases the textures that this class assigned: each reward tile's image, and the
	/// "EnjoyCoin" image on each action button. The tile and button objects are children of this
	/// GameObject and are not destroyed here.
	/// </summary>
	void OnDestroy()
	{
		if(arryRewardList!=null)
		{
			for(int i=0;i<arryRewardList.Count;i++)
			{
				GameObject tmpObj=(GameObject)arryRewardList[i];
				UITexture theImg = tmpObj.GetComponent<UITexture>();
				EnjoyAsset.DestroyTexture(theImg.mainTexture);
			}
		}

		if(arryRewardButtons!=null)
		{
			for(int i=0;i<arryRewardButtons.Count;i++)
			{
				GameObject tmpObj=(GameObject)arryRewardButtons[i];
				UITexture theImg=EnjoyGameObject.GetComponent<UITexture>(tmpObj.gameObject,"EnjoyCoin");
				if(theImg!=null)
				{
					EnjoyAsset.DestroyTexture(theImg.mainTexture);
				}
			}
		}
		
	}

	/// <summary>
	/// Instantiates the prefab that matches btnName; an unknown name creates nothing. The object is
	/// renamed to btnName, because ClickButton dispatches on UIButton.current.name. For
	/// "MissionStop" and "MissionFinish", the "EnjoyCoin" icon is swapped for the article's picture
	/// when the player owns that article; otherwise the prefab's icon stays.
	/// </summary>
	private void AddRewardButton(string showLabel,string btnName,int loveRequire=0)
	{
		GameObject theBtn=null;
		switch (btnName)
		{
		case "MissionStop":
			theBtn = NGUITools.AddChild(gameObject,BtnRewardEnjoyCoin);
			if(Storage.GetStorageCount("ART","MissionStop")>0)
			{
				UITexture btnImg=EnjoyGameObject.GetComponent<UITexture>(theBtn.gameObject,"EnjoyCoin");
				EnjoyAsset.DestroyTexture(btnImg.mainTexture);
				btnImg.mainTexture=EnjoyAsset.GetDemoPictureById("ART",btnName);
			}
			break;
		case "MissionFinish":
			theBtn = NGUITools.AddChild(gameObject,BtnRewardEnjoyCoin);
			if(Storage.GetStorageCount("ART","MissionFinish")>0)
			{
				UITexture btnImg=EnjoyGameObject.GetComponent<UITexture>(theBtn.gameObject,"EnjoyCoin");
				EnjoyAsset.DestroyTexture(btnImg.mainTexture);
				btnImg.mainTexture=EnjoyAsset.GetDemoPictureById("ART",btnName);
			}
			break;
		case "delete":
		case "giveup":
			theBtn = NGUITools.AddChild(gameObject,BtnRewardGiveup);
			break;
		case "normal":
		case "time":
			theBtn = NGUITools.AddChild(gameObject,BtnRewardNormal);
			break;
		case "coinLeve":
			theBtn = NGUITools.AddChild(gameObject,BtnRewardEnjoyCoin);
			break;
		}
		if (theBtn!=null)
		{
			UILabel LabelShow=EnjoyGameObject.GetComponent<UILabel>(theBtn,"LabelShow");
			theBtn.name=btnName;
			LabelShow.text=showLabel;
			if (arryRewardButtons==null){arryRewardButtons=new ArrayList();}
			arryRewardButtons.Add(theBtn);
		}
	}



	/// <summary>
	/// Chooses the action buttons from status, page and timer, then lays them out and attaches
	/// ClickButton. A timed Progressing mission may get "MissionFinish" (a "師傅" mission with a
	/// single MAT/完勝/勝利 requirement) or "MissionStop" (when the article is owned). Normal and
	/// Success missions get submit, fail, or pay for "升級". A timed Failure gets an OK button that
	/// deletes the mission.
	/// </summary>
	public void UpdateButtonStatus()
	{
		bool isAddProgress;
		switch (baseMission.status)
		{
			case BaseMission.MISSION_STATUS.Progressing:
				if (baseMission.countMinute>0)
				{
					switch (baseMission.pageName)
					{
						case "師傅":
							isAddProgress=true;
							if (baseMission.arryRequire!=null && baseMission.arryRequire.Length==1)
							{
								switch (baseMission.arryRequire[0].rule)
								{
									case "MAT":
									case "完勝":
									case "勝利":
										isAddProgress=false;
										AddRewardButton(AllTag.MissionButtonPass,"MissionFinish");
										break;
								}
							}
							if (isAddProgress && Storage.GetStorageCount("ART","MissionStop")>0)
							{
								AddRewardButton(AllTag.MissionButtonGiveup,"MissionStop");
							}
							break;
						case "客人":
							if (Storage.GetStorageCount("ART","MissionStop")>0)
							{
								AddRewardButton(AllTag.MissionButtonGiveup,"MissionStop");
							}
							break;
					}
				}
				break;
			case BaseMission.MISSION_STATUS.Normal:
			case BaseMission.MISSION_STATUS.Success:
				switch (baseMission.pageName)
				{
					case "師傅":
					case "客人":
						// countEndTime is nullable; with lifted comparisons a null value makes >=
						// and < both false, which is why null is tested explicitly. Example:
						// progress is complete but there is no end time, so the first test fails
						// and the second gives the "delete" button.
						if (baseMission.progressShow>=baseMission.progressTotal && baseMission.countEndTime!=null && baseMission.countEndTime>=DateTime.Now)
						{
							AddRewardButton(AllTag.MissionButtonSubmit,"normal");
						}
						else if (baseMission.countEndTime==null || baseMission.countEndTime<DateTime.Now)
						{
							AddRewardButton(AllTag.MissionButtonFail,"delete");
						}
						break;
					default:
						// Pages other than "師傅" and "客人": an untimed, complete mission can submit.
						// A timed one can submit only while its end time has not passed; otherwise
						// "升級" offers to pay and every other page offers delete. An untimed,
						// incomplete mission gets no button.
						if (baseMission.progressShow>=baseMission.progressTotal && baseMission.countMinute<=0)
						{
							AddRewardButton(AllTag.MissionButtonSubmit,"normal");
						}
						else if (baseMission.countMinute>0)
						{
							if (baseMission.countEndTime!=null && baseMission.countEndTime>=DateTime.Now && baseMission.progressShow>=baseMission.progressTotal)
							{
								AddRewardButton(AllTag.MissionButtonSubmit,"normal");
							}
							else
							{
								switch (baseMission.pageName)
								{
									case "升級":
										AddRewardButton(AllTag.MissionButtonPay,"coinLeve");
										break;
									default:
										AddRewardButton(AllTag.MissionButtonFail,"delete");
										break;
								}
							}
						}
						break;
				}
				break;
			case BaseMission.MISSION_STATUS.Failure:
				if (baseMission.countMinute > 0)
				{
					AddRewardButton(AllTag.ButtonOK,"delete");
				}
				break;
		}
		// Buttons stack 80 units apart from y = -380. ClickButton is added without the one-shot
		// flag, so it stays until CreateContent removes it.
		if (arryRewardButtons!=null)
		{
			for (int i=0;i<arryRewardButtons.Count;i++)
			{
				GameObject tmpObj=(GameObject)arryRewardButtons[i];
				tmpObj.transform.localPosition=new Vector3(0,-380-80*i,0);
				EventDelegate.Add(tmpObj.GetComponent<UIButton>().onClick,ClickButton);
			}
		}
		if (BtnDisable==null)
		{
			BtnDisable=EnjoyGameObject.GetComponent<UITexture>(this.gameObject,"BtnDisable");
			LabelDisable=EnjoyGameObject.GetComponent<UILabel>(BtnDisable.gameObject,"LabelDisable");
			// Placed at the first button slot, so it appears exactly where a real button would be.
			BtnDisable.transform.localPosition=new Vector3(0,-380,0);
		}
		// With no action button, the disabled graphic carries the submit caption so the slot is
		// never empty.
		if (arryRewardButtons==null || arryRewardButtons.Count==0)
		{
            BtnDisable.gameObject.SetActive(true);
			LabelDisable.text=AllTag.MissionButtonSubmit;
		}
		else
		{
			BtnDisable.gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// Dispatches on the name of the button that fired. The whole method is ignored once
	/// SubmitMission has set isRewarding.
	/// </summary>
	public void ClickButton()
	{
		if (!isRewarding)
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");
			switch (UIButton.current.name)
			{
				case "giveup":
                    EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Mission_Fail");
					if (UiPopMsg.uiPopMsg!=null)
					{
                        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
						UiPopMsg.uiPopMsg.popUiMsg("",AllTag.MissionMsgGiveUp,AllTag.ButtonOK,AllTag.ButtonCancel,SelectedGiveup,false);
					}
					break;
				case "normal":
					// Before the reward is granted, AP is refreshed. If the reward would push it
					// over the maximum, the player is asked first and ConfirmDailyMission
					// continues on OK. Example: 95 AP, a 10 AP reward and a maximum of 100 give
					// the popup. The break leaves the "normal" case entirely.
					if (baseMission.progressShow>=baseMission.progressTotal)
					{
						int ap = baseMission.IsActionPointeReward();
						if (ap > 0)
						{
							Player.myPlayer.UpdateActionPoint();
							if (Player.myPlayer.actionPoint + ap > Player.myPlayer.actionPointMax)
							{								
								UiPopMsg.uiPopMsg.popUiMsg(AllTag.MissionApFullSubject,AllTag.MissionApFullContent,AllTag.ButtonOK,AllTag.ButtonCancel,ConfirmDailyMission,false);
								break;
							}
						}
						switch(baseMission.pageName)
						{
							// A "升級" mission asks for confirmation when it is the final one;
							// otherwise CheckLevelUpMission may open the level-up panel before the
							// reward. Every other page goes straight to ConfirmReward.
							case "升級":
							if (baseMission.IsFinalMission())
							{
								EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
								UiPopMsg.uiPopMsg.popUiMsg(AllTag.MissionFinalSubject,AllTag.MissionFinalContent,AllTag.ButtonOK,AllTag.ButtonCancel,ConfirmFinalMission,false);
							}
							else
							{
								CheckLevelUpMission(false);
							}
							break;
							default:		
							ConfirmReward("normal",0,null);
							break;
						}
						
					}
					else
					{
						switch(baseMission.pageName)
						{
							case "升級":
							switch (UIButton.current.name)
							{
								case "BtnReward":
									if (baseMission.missionName.IndexOf("Final Mission")>=0)
									{
										EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
										UiPopMsg.uiPopMsg.popUiMsg(AllTag.MissionFinalSubject,AllTag.MissionFinalContent,AllTag.ButtonOK,AllTag.ButtonCancel,ConfirmFinalMissionWithCoin,false);
									}
									else
									{
										CheckLevelUpMission(true);
									}
								break;
							}
							break;
						}
					}
					break;
				// Requires Success, or Progressing with complete progress. GetLoveRequire gives
				// the index of the love requirement, and a negative index does nothing. Enough
				// items claims the "special" reward set (arrySpecial); too few shows a popup.
				case "love":
					if (baseMission.status==BaseMission.MISSION_STATUS.Success || 
						(baseMission.status==BaseMission.MISSION_STATUS.Progressing && baseMission.progressShow>=baseMission.progressTotal))
					{
						int loveIndex=baseMission.GetLoveRequire();
						if (loveIndex>=0) 
						{
							int haveCount=Storage.GetStorageCount("ITEM",baseMission.arryRequire[loveIndex].id);
							if (haveCount>=baseMission.arryRequire[loveIndex].requireValue)
							{
								//獎賞加愛心的獎勵
								ConfirmReward("special",0,null);
							}
							else if (UiPopMsg.uiPopMsg!=null)
							{
                                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
								UiPopMsg.uiPopMsg.popUiMsg("",AllTag.MissionMsgNoLove,AllTag.ButtonOK,null,null,false);
							}
						}
					}
					else if (UiPopMsg.uiPopMsg!=null)
					{
                        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
						UiPopMsg.uiPopMsg.popUiMsg("",AllTag.MissionMsgNotReady,AllTag.ButtonOK,null,null,false);
					}
					break;
				case "coinLeve":
					CheckLevelUpMission(true);
					break;
				// An owned article is offered with its picture; otherwise the store price is
				// passed as "currency_price" text. SelectedFinish handles both cases.
				case "MissionFinish":
					if (UiPopMsg.uiPopMsg!=null) 
					{
						if (Storage.GetStorageCount("ART","MissionFinish")>0)
						{
							BaseArticle tmpAritlce=BaseArticle.GetBaseArticleById("MissionFinish");
							if (tmpAritlce!=null)
							{
                                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
								UiPopMsg.uiPopMsg.PopBuyAsk("",AllTag.MissionMsgFinish,tmpAritlce.picture,AllTag.MissionButtonPass,AllTag.ButtonCancel,null,SelectedFinish);
							}
						}
						else
						{
							BaseStoreItem tmpItem=BaseStoreItem.getItemByTypeTypeId("ART","MissionFinish",1);
							if (tmpItem!=null)
							{
                                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
								UiPopMsg.uiPopMsg.popUiMsg(AllTag.MissionMsgFinish,tmpItem.currency+"_"+tmpItem.price,AllTag.MissionButtonPass,AllTag.ButtonCancel,SelectedFinish,false);
							}
						}
					}
					break;
				case "MissionStop":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");
					if (UiPopMsg.uiPopMsg!=null) 
					{
								if (Storage.GetStorageCount("ART","MissionStop")>0)
								{
									BaseArticle tmpAritlce=BaseArticle.GetBaseArticleById("MissionStop");
									if (tmpAritlce!=null)
									{
                                        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
										UiPopMsg.uiPopMsg.PopBuyAsk("",AllTag.MissionMsgGiveUp,tmpAritlce.picture,AllTag.MissionButtonGiveup,AllTag.ButtonCancel,null,SelectedMissionStop);
									}
								}
								else
								{
									BaseStoreItem tmpItem=BaseStoreItem.getItemByTypeTypeId("ART","MissionStop",1);
									if (tmpItem!=null)
									{
                                        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
										UiPopMsg.uiPopMsg.popUiMsg(AllTag.MissionMsgGiveUp,tmpItem.currency+"_"+tmpItem.price,AllTag.MissionButtonGiveup,AllTag.ButtonCancel,SelectedMissionStop,false);
									}
								}
					}
					break;
				// Deletes without asking: the mission is hidden, the change is saved, the panel
				// closes and the mission icons refresh.
				case "delete":
                    EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Mission_Fail");
					baseMission.status=BaseMission.MISSION_STATUS.Hiden;				
					Save2DB.UpdateMissionProgress("delete",baseMission,null,null,0);
					if (UiMission.uiMission!=null)
					{
						UiMission.uiMission.CloseGui();
					}
					if (UiMissionIcons.uiMissionIcons!=null)
					{
						UiMissionIcons.uiMissionIcons.UpdateIconsStatus();
					}
					break;
			}
		}
	}

	/// <summary>
	/// Acts only when the popup reports 1, and then goes to the level-up check without paying coin.
	/// </summary>
	private void ConfirmFinalMission(int sel)
	{
		if (sel==1)
		{
			CheckLevelUpMission(false);
		}
	}

	/// <summary>
	/// Same as above, but with coin payment allowed, which always opens the level-up panel.
	/// </summary>
	private void ConfirmFinalMissionWithCoin(int sel)
	{
		if (sel==1)
		{
			CheckLevelUpMission(true);
		}
	}

	/// <summary>
	/// Stops the mission by using up one owned "MissionStop" article or, failing that, by paying
	/// its store price. Both paths hide the mission and save the change together with the cost.
	/// When the price can't be paid, the store prompt opens and the status is left as it was. The
	/// panel closes and the icons refresh in every case.
	/// </summary>
	private void SelectedMissionStop(int sel)
	{
		if (sel==1)
		{
			if (Storage.GetStorageCount("ART","MissionStop")>0)
			{
				baseMission.status=BaseMission.MISSION_STATUS.Hiden;				
				Storage.AddStorage("ART","MissionStop",-1);
				Save2DB.UpdateMissionProgress("delete",baseMission,"ART","MissionStop",-1);
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Mission_Fail");
			}
			else
			{
				BaseStoreItem tmpItem=(BaseStoreItem.getItemByTypeTypeId("ART","MissionStop",1));
				if (tmpItem!=null)
				{
					if (Player.myPlayer.IsEnoughPrice(tmpItem.currency,tmpItem.price))
					{
						baseMission.status=BaseMission.MISSION_STATUS.Hiden;					
						if (UiMainMenu.uiMenu!=null)
						{
							Player.myPlayer.UpdatePlayerCoin(tmpItem.currency,-tmpItem.price);
							UiMainMenu.uiMenu.UpdatePlayerInfo();
						}
						Save2DB.UpdateMissionProgress("delete",baseMission,"VAR",tmpItem.currency,-tmpItem.price);
	                    EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Mission_Fail");
					}
					else
					{
	                    EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
						UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject,AllTag.ItemMsgNoGemContent,AllTag.ButtonOK,AllTag.ButtonCancel,EntryStore,true);
					}
				}
			}
			if (UiMission.uiMission!=null)
			{
				UiMission.uiMission.CloseGui();
			}
			if (UiMissionIcons.uiMissionIcons!=null)
			{
				UiMissionIcons.uiMissionIcons.UpdateIconsStatus();				
			}
		}
	}

	/// <summary>
	/// FailProgress runs before the save so the "giveup" record is made from the failed state.
	/// </summary>
	private void SelectedGiveup(int sel)
	{
		if (sel==1)
		{
			baseMission.FailProgress();
			Save2DB.UpdateMissionProgress("giveup",baseMission);
			if (UiMission.uiMission!=null)
			{
				UiMission.uiMission.CloseGui();
			}
			UiMissionIcons.uiMissionIcons.UpdateIconsStatus();
		}
	}

	/// <summary>
	/// Uses one owned "MissionFinish" article, or pays its price, then submits. The subtype is
	/// "MissionFinish" or "MissionFinish_Gem" with the negative price, and SubmitMission passes
	/// either one to ExchangeReward through its default branch. The panel closes and the icons and
	/// achievement count refresh even when payment fails.
	/// </summary>
	private void SelectedFinish(int sel)
	{
		if (sel==1)
		{
			if (Storage.GetStorageCount("ART","MissionFinish")>0)
			{
				submitType="normal";
				Storage.AddStorage("ART","MissionFinish",-1);
				SubmitMission("MissionFinish");
			}
			else
			{
				BaseStoreItem tmpItem=(BaseStoreItem.getItemByTypeTypeId("ART","MissionFinish",1));
				if (tmpItem!=null)
				{
					if (Player.myPlayer.IsEnoughPrice(tmpItem.currency,tmpItem.price))
					{
						submitType="normal";
						Player.myPlayer.UpdatePlayerCoin(tmpItem.currency,-tmpItem.price);
						SubmitMission("MissionFinish_Gem",-tmpItem.price);
					}
					else
					{
	                    EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
						UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject,AllTag.ItemMsgNoGemContent,AllTag.ButtonOK,AllTag.ButtonCancel,EntryStore,true);
					}
				}
			}

			if (UiMission.uiMission!=null)
			{
				UiMission.uiMission.CloseGui();
			}

			if (UiMissionIcons.uiMissionIcons!=null)
			{
				UiMissionIcons.uiMissionIcons.UpdateIconsStatus();
			}
			if (UiQuickLaunch.uiQuickLaunch!=null)
			{
				UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum(true);
			}
		}
	}

	/// <summary>
	/// Runs after the full-AP warning; OK continues with the normal reward.
	/// </summary>
	private void ConfirmDailyMission(int sel)
	{
		if (sel==1)
		{
			ConfirmReward("normal",0,null);
		}
	}
	
	/// <summary>
	/// Keeps the reward type and the over-mission list for SubmitMission. A mission that takes
	/// cookies opens the submit panel instead of submitting here; any other mission submits at
	/// once.
	/// </summary>
	private void ConfirmReward(string rewardType,int enjoyCoun,ArrayList arryOverMission)
	{
		submitType=rewardType;
		arrySubmitOverMissions=arryOverMission;
		if (baseMission.IsSummitCookies())
		{
			if (MissionSubmit.uiMissionSubmit==null)
			{
				GameObject theObj = NGUITools.AddChild(UiMission.uiMission.gameObject,prefebMissionSubmit);
				MissionSubmit missionSubmit=theObj.GetComponent<MissionSubmit>();
				missionSubmit.OpenGui(baseMission,"normal");
			}
		}
		else
		{
			SubmitMission(submitType);
		}
	}

	/// <summary>
	/// Runs at most once per panel build because of isRewarding. An already Rewarded mission sets
	/// the latch and does nothing else. The camera moves to the scene's level-up spot and a fade
	/// begins. The status is set to Rewarded before the exchange call. "special" uses arrySpecial
	/// with its own callback; "normal" passes the stored submitType; any other subtype is passed on
	/// as given.
	/// </summary>
	public void SubmitMission(string subType,int submitEnjoyCoun=0,ArrayList arryCookies=null)
	{
		if (!isRewarding)
		{
			isRewarding=true;
			if (subType==null) {subType=submitType;}
			
			if (baseMission.status!=BaseMission.MISSION_STATUS.Rewarded)
			{
				switch (UnityEngine.Application.loadedLevelName)
				{
					case "Room":
						UiRoom.uiRoom.GotoLevelUpPos("reward");
						break;
					case "Town":
						UiTown.uiTown.GotoLevelUpPos();
						break;
					case "MainRoom":
						UiMainRoom.uiMainRoom.GotoLevelUpPos();
						break;
				}
				UiLoading.Beginning("alpha");
				UiRoom.fromWhere=UiRoom.FromWhere.FromMission;
				baseMission.status=BaseMission.MISSION_STATUS.Rewarded;	
				int levelReward = 0;
				// Completing a "升級" mission at its end level grants the next level: at level 7
				// with levelEnd 7 the value is 8. In every other case it is 0.
				if (baseMission.pageName=="升級" && baseMission.levelEnd==Player.myPlayer.level)
				{
					levelReward=Player.myPlayer.level+1;
				}
				
				switch (subType)
				{
					case "normal":
						BaseParameters.ExchangeReward(submitType,levelReward,submitEnjoyCoun,baseMission.type,baseMission.id,baseMission.arryReward,arrySubmitOverMissions,OnCompletedEventReward,null,baseMission.arryRequire,arryCookies);
						break;
					case "special":
						BaseParameters.ExchangeReward(submitType,levelReward,submitEnjoyCoun,baseMission.type,baseMission.id,baseMission.arrySpecial,arrySubmitOverMissions,OnCompletedEventRewardSpecial,null,baseMission.arryRequire,arryCookies);
						break;
					default:
						BaseParameters.ExchangeReward(subType,levelReward,submitEnjoyCoun,baseMission.type,baseMission.id,baseMission.arryReward,arrySubmitOverMissions,OnCompletedEventReward,null,baseMission.arryRequire,arryCookies);
						break;
				}
			}
		}
	}

	/// <summary>
	/// Result code 1 ends the fade and continues to the completed banner, but only while UiMission
	/// exists. Any other code just ends the fade.
	/// </summary>
	void OnCompletedEventRewardSpecial(int resultCode,string resultScript)
	{
		switch (resultCode)
		{
			case 1:
				if (UiMission.uiMission!=null)
				{										
					UiLoading.Ending(ShowMissionCompletedSpecial);
				}		
				break;
			default:
				UiLoading.Ending();
				break;
		}
	}
	
	/// <summary>
	/// Shows the completion banner, then lists the special rewards.
	/// </summary>
	void ShowMissionCompletedSpecial()
	{
		UiMission.uiMission.ShowMissionCompleted(ShowMissionSpecial);
	}	
	

	/// <summary>
	/// Result code 1 ends the fade and moves on to the banner and the rewards; any other code just
	/// ends the fade.
	/// </summary>
	void OnCompletedEventReward(int resultCode,string resultScript)
	{
		switch (resultCode)
		{
			case 1:
				UiLoading.Ending(ShowMissionCompleted);
				break;
			default:
				UiLoading.Ending();
				break;
		}
	}	

	void ShowMissionCompleted()
	{
		if (UiMission.uiMission!=null)
		{
			UiMission.uiMission.ShowMissionCompleted(ShowMissionReward);
		}
	}

	/// <summary>
	/// "升級" missions show the level screen; others show the reward list. The menu's player info is
	/// refreshed only in the "Room" scene.
	/// </summary>
	void ShowMissionReward()
	{
		if (baseMission.pageName=="升級")
		{
			UiMission.uiMission.ShowLevel(1,baseMission.arryReward);
		}
		else
		{
			UiMission.uiMission.StartShowReward(1,baseMission.arryReward);
		}
		// "Town" and "MainRoom" do nothing here.
		switch (UnityEngine.Application.loadedLevelName)
		{
			case "Room":
				UiMainMenu.uiMenu.UpdatePlayerInfo();
				break;
			case "Town":
				break;
			case "MainRoom":
				break;
		}
	}

	void ShowMissionSpecial()
	{
		if (baseMission.pageName=="升級")
		{
			UiMission.uiMission.ShowLevel(1,baseMission.arrySpecial);
		}
		else
		{
			UiMission.uiMission.StartShowReward(1,baseMission.arrySpecial);
		}
		switch (UnityEngine.Application.loadedLevelName)
		{
			case "Room":
				UiMainMenu.uiMenu.UpdatePlayerInfo();
				break;
			case "Town":
				break;
			case "MainRoom":
				break;
		}
	}

	/// <summary>
	/// Acts only when the popup reports 1: starts the mission, saves "start", closes the panel and
	/// refreshes the icons.
	/// </summary>
	private void SelectedProgress(int sel)
	{
		if (sel==1)
		{
			baseMission.StartProgress();
			Save2DB.UpdateMissionProgress("start",baseMission);
			if (UiMission.uiMission!=null)
			{
				UiMission.uiMission.CloseGui();
			}
			
			UiMissionIcons.uiMissionIcons.UpdateIconsStatus();
		}
	}

	/// <summary>
	/// The level-up panel opens when missions are still missing or when coin payment is allowed;
	/// with nothing missing and no coin payment, the reward is claimed directly.
	/// </summary>
	private void CheckLevelUpMission(bool isCoin)
	{
		ArrayList arryMissions=BaseMission.GetLevelUpMissingMission();
		if (arryMissions!=null || isCoin)
		{
			GameObject theObj = NGUITools.AddChild(UiMission.uiMission.gameObject,prefebLevelUp);
			MissionLevelUp missionSubmit=theObj.GetComponent<MissionLevelUp>();
			missionSubmit.OpenGui(baseMission,arryMissions);
		}
		else
		{
			ConfirmReward("normal",0,null);
		}
	}

	/// <summary>
	/// Polls the mission timer once per physics step.
	/// </summary>
	void FixedUpdate()
	{
		UpdateMissionTime();
	}

	/// <summary>
	/// Only a Progressing mission with a timer and an end time is checked. Once the end time has
	/// passed, the mission is failed and the panel is rebuilt at once, which swaps its buttons for
	/// the failure ones.
	/// </summary>
	public void UpdateMissionTime()
	{
		if (baseMission!=null && 
			baseMission.status==BaseMission.MISSION_STATUS.Progressing && 
			baseMission.countMinute>0)
		{
			if (baseMission.countEndTime!=null)
			{
				// Subtracting a DateTime from the nullable end time gives a nullable TimeSpan; the
				// cast is safe because of the null check above.
				TimeSpan tt=(TimeSpan)(baseMission.countEndTime-DateTime.Now);
				if (tt.TotalSeconds<=0) 
				{
					//超過時間會停止計時 馬上結算		
					baseMission.FailProgress();
					CreateContent(baseMission);
				}
			}
		}
	}
	/// <summary>
	/// Closes the mission panel, pauses room event checks, and opens the store on its "Use" page
	/// with the player's masters.
	/// </summary>
	private void ClickGo2Item()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");

		UiMission.uiMission.CloseGui();
		UiRoom.isPauseEventCheck=true;
		if (UiStore.uiStore!=null)
		{
			UiStore.uiStore.OpenGui("Use",Player.myPlayer.arryMasters,null,string.Empty);
		}
	}

	/// <summary>
	/// Same pattern, opening the storage window.
	/// </summary>
	private void ClickGo2Storage()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiMission.uiMission.CloseGui();
		UiRoom.isPauseEventCheck=true;
		if (UiStorage.uiStorage!=null)
		{
			UiStorage.uiStorage.OpenGui();
		}
	}

	/// <summary>
	/// Same pattern, with a black fade before the ranking window opens.
	/// </summary>
	private void ClickGo2Massage()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiMission.uiMission.CloseGui();
		UiRoom.isPauseEventCheck=true;
		if (UiRank.uiRank!=null)
		{
			UiLoading.Beginning("black");
			UiRank.uiRank.OpenGui();
		}
	}

	/// <summary>
	/// Reads the article id from the button name, so "BtnUse_HelpTicket" gives "HelpTicket". Fills
	/// the popup text from the article; for "HelpTicket" it also fills in the help cooldown and
	/// bake-help times.
	/// </summary>
	private void ClickUseItem()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		string tmpStr=UIButton.current.name.Substring("BtnUse_".Length);	
		if (UiPopMsg.uiPopMsg!=null)
		{
			useArt=BaseArticle.GetBaseArticleById(tmpStr);
			if (useArt!=null)
			{
				string subject=AllTag.ItemMsgUseSubject.Replace("#name#",useArt.name);
				string content=AllTag.ItemMsgUseContent.Replace("#descript#",useArt.descript);
				if (useArt.id=="HelpTicket")
				{
					content=content.Replace("#helptime#",BaseParameters.coolDownMasterHelping.ToString());
					content=content.Replace("#cooktime#",BaseParameters.bakeHelpTime.ToString());
				}
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
				UiPopMsg.uiPopMsg.PopBuyAsk(subject,content,useArt.picture,AllTag.ButtonOK,AllTag.ButtonCancel,null,ConfirmUseItem);
			}
		}
	}

	/// <summary>
	/// Consumes one of the article and finishes in CompletedUseItem.
	/// </summary>
	private void ConfirmUseItem(int sel)
	{
		if (sel!=1){return;}
		BaseParameters.ConfrimedUse(useArt.type,useArt.id,-1,CompletedUseItem);
	}

	/// <summary>
	/// A help ticket refreshes the icons, closes the panel and starts the master help in the room.
	/// Any other article closes the panel, updates the master event and the mission progress, then
	/// refreshes the icons. The achievement count is refreshed afterwards.
	/// </summary>
	private void CompletedUseItem()
	{
		if (useArt!=null && useArt.id=="HelpTicket")
		{
			if (UiMissionIcons.uiMissionIcons!=null)
			{
				UiMissionIcons.uiMissionIcons.UpdateIconsStatus(true);
			}
			UiMission.uiMission.CloseGui();
			if (UiRoom.uiRoom!=null)
			{
				UiRoom.uiRoom.StartMasterHelp();
            }
		}
		else
		{
			UiMission.uiMission.CloseGui();
			UiRoom.UpdateMasterEvent();
			BaseMission.UpdateStatusProgress();
			if (UiMissionIcons.uiMissionIcons!=null)
			{
				UiMissionIcons.uiMissionIcons.UpdateIconsStatus(true);
			}
            if (UiQuickLaunch.uiQuickLaunch != null)
            {
                UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum(true);
            }
        }
        if (UiQuickLaunch.uiQuickLaunch != null)
        {
            UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum(true);
        }
    }

	/// <summary>
	/// Picks the "Normal"-state oven with the highest level; the strict &gt; keeps the first of any
	/// tie. Example: ovens at level 2 (Normal), 5 (busy) and 3 (Normal) give the level-3 one. With
	/// no idle oven the panel just closes.
	/// </summary>
	private void ClickGo2Bake()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		Oven theOven=null;
		int maxID=-1;
		if (Oven.arryOvens!=null)
		{
			for (int i=0;i<Oven.arryOvens.Count;i++)
			{
				Oven tmpOven=(Oven)Oven.arryOvens[i];
				if (tmpOven.getOvenState()=="Normal" && tmpOven.level>maxID)
				{
					theOven=tmpOven;
					maxID=tmpOven.level;
				}
			}
		}
		if (theOven==null)
		{
			UnityEngine.Debug.Log("沒有找到烤箱,關閉介面");
			UiMission.uiMission.CloseGui();
		}
		else
		{
			// The chosen oven becomes the current bake slot, and a "Recipe_<id>" button name
			// preselects that recipe once the fade finishes.
			UiBakeRoom.nowBakeIndex=theOven.ovenIndex;
            if (UIButton.current != null && UIButton.current.name.StartsWith("Recipe_"))
            {
                targetCookie = UIButton.current.name.Substring("Recipe_".Length);
            }
            else
            {
                targetCookie = string.Empty;
            }
            UiLoading.Beginning("alpha", OpenEwcipeList);
		}
	}

	/// <summary>
	/// Runs after the fade: closes the panel, logs an analytics event when the logger exists, and
	/// opens the recipe list at targetCookie, or at an empty id when no recipe was chosen.
	/// </summary>
	void OpenEwcipeList()
	{
		UiMission.uiMission.CloseGui();
		UnityEngine.Debug.Log("開起空的烤箱,要烤:"+targetCookie);
		if (EnjoyGAv3.enjoyGAv3!=null)
		{
			EnjoyGAv3.enjoyGAv3.LogEvent("OpenOven","Mission");
		}
		UiRecipeList.uiRecipeList.openGui(targetCookie);
	}

	/// <summary>
	/// Pauses room event checks, then starts the battle after the fade.
	/// </summary>
	void ClickGo2Battle()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiRoom.isPauseEventCheck=true;
		UiLoading.Beginning("alpha",UiMainMenu.uiMenu.GoBattle);
	}

	/// <summary>
	/// Switches the panel to any mission that unlocks a recipe; when none exists, a popup says so.
	/// </summary>
	void ClickGo2RecipeMissionAny()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		BaseMission tmpMission=BaseMission.GetUulockRecipeMission();
		if (tmpMission!=null)
		{
			UnityEngine.Debug.Log("前往任務...."+tmpMission.missionName);
			UiMission.uiMission.ChangeMission(tmpMission);
		}
        else
        {
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
            UiPopMsg.uiPopMsg.popUiMsg(AllTag.MissionNoRecipeSubject, AllTag.MissionNoRecipeContent, AllTag.ButtonOK, null, null, false);
        }
	}

	/// <summary>
	/// Row 0's locked-recipe button opens the unlock mission for the first requirement.
	/// </summary>
	void ClickGo2RecipeMission0()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		GotoRecipeMission(baseMission.arryRequire[0]);
	}

	/// <summary>
	/// Every locked-recipe row after the first is routed here and uses the second requirement.
	/// </summary>
	void ClickGo2RecipeMission1()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		GotoRecipeMission(baseMission.arryRequire[1]);
	}
	
	/// <summary>
	/// Switches the panel to the room mission when there is one; otherwise it only logs a warning.
	/// </summary>
	void ClickGo2HouseMission()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		BaseMission tmpMission=BaseMission.GetMyRoomMission();
		if (tmpMission!=null)
		{
			UiMission.uiMission.ChangeMission(tmpMission);
		}
		else
		{
			UnityEngine.Debug.LogWarning("找不到小屋任務");
		}
	}	

	/// <summary>
	/// Only type "x" is resolved through the page's required recipe id; any other type, including
	/// "x1" and "x2", is passed as the recipe id itself. When no unlock mission is found, the panel
	/// stays as it is and a warning is logged.
	/// </summary>
	void GotoRecipeMission(BaseMission.MissionRequire require)
	{
		BaseMission tmpMission=null;
		if (require.type=="x")
		{
			switch (baseMission.pageName)
			{
				case "客人":
					tmpMission=BaseMission.GetUulockRecipeMission(BaseMission.GuestMissionRequire.id);
					break;
				case "師傅":
					tmpMission=BaseMission.GetUulockRecipeMission(BaseMission.TasteMissionRequire.id);
					break;
			}
		}
		else
		{
			tmpMission=BaseMission.GetUulockRecipeMission(require.type);
		}
		if (tmpMission!=null)
		{
			UiMission.uiMission.ChangeMission(tmpMission);
		}
		else
		{
			UnityEngine.Debug.LogWarning("找不到解鎖任務...."+require.type);
		}
	}

	/// <summary>
	/// No sound or navigation, only an explanatory popup when the popup component exists.
	/// </summary>
	void ClickGo2NoMasterQuest()
	{
		if (UiPopMsg.uiPopMsg!=null)
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.MissionNoMasterQuestSubject,AllTag.MissionNoMasterQuestContent,AllTag.ButtonOK,null,null,false);
		}
	}

	/// <summary>
	/// Switches the panel to the current "師傅" mission.
	/// </summary>
	void ClickGo2TestMission()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		BaseMission tmpMission=BaseMission.GetMissionPageName("師傅");
		if (tmpMission!=null)
		{
			UiMission.uiMission.ChangeMission(tmpMission);
		}
		else
		{
			UnityEngine.Debug.LogWarning("找不到考驗任務...."+tmpMission);
		}
	}
	
	/// <summary>
	/// Switches the panel to the current "客人" mission.
	/// </summary>
	void ClickGo2GuestMission()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		BaseMission tmpMission=BaseMission.GetMissionPageName("客人");
		if (tmpMission!=null)
		{
			UiMission.uiMission.ChangeMission(tmpMission);
		}
		else
		{
			UnityEngine.Debug.LogWarning("找不到委託任務...."+tmpMission);
		}
	}

	/// <summary>
	/// Closes the panel and lets the room offer to accept a "師傅" mission.
	/// </summary>
	void ClickAcceptTestMission()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiMission.uiMission.CloseGui();
		UiRoom.uiRoom.PromptAcceptTest();
	}
	
	/// <summary>
	/// Closes the panel and lets the room offer to accept a "客人" mission.
	/// </summary>
	void ClickAcceptGuestMission()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiMission.uiMission.CloseGui();
		UiRoom.uiRoom.PromptAcceptGuest();
	}
	
	/// <summary>
	/// Closes the panel and lets the room prompt to unlock an oven.
	/// </summary>
	void ClickGo2OvenUnlock()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiMission.uiMission.CloseGui();
		UiRoom.uiRoom.PromptUnlockOven();
	}


	/// <summary>
	/// The level comes from the button name set in CreateContent, so "OvenLevel_3" gives 3. The
	/// text after the prefix must be numeric, or int.Parse throws.
	/// </summary>
	void ClickGo2OvenLevelUp()
	{
		int ovenLevel=int.Parse(UIButton.current.name.Substring("OvenLevel_".Length));
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiMission.uiMission.CloseGui();
		UiRoom.uiRoom.PromptLevelUpOven(ovenLevel);
	}

	//菜菜子的家
	void ClickBakeRoom()
	{
		// Goes to the bake room through the menu after a black fade.
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiLoading.Beginning("black",UiMenu.uiMenu.GoBakeRoom);
	}

	//小屋
	void ClickMyRoom()
	{
		// Sets the room owner to the player before loading, so the "MainRoom" scene opens the
		// player's own room and CreateContent then reports "MyRoom".
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiMainRoom.nowUid=Player.myPlayer.uid;
		UiMainRoom.fromWhere=UiRoom.FromWhere.FromOutside;
		UiLoading.Beginning("black",Global.GotoMainRoom);
	}

	/// <summary>
	/// Closes the panel and shows the room's arrow prompt for changing or eating a cookie.
	/// </summary>
	void ClickChangeCookie()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiMission.uiMission.CloseGui();
		UiMainRoom.uiMainRoom.ShowArrowChangeCookie();
	}

	/// <summary>
	/// After the fade, the friend window opens on its "FRIEND" page.
	/// </summary>
	void ClickVisit()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiLoading.Beginning("alpha",GotoVisitFriend);
	}

	void GotoVisitFriend()
	{
		UiMission.uiMission.CloseGui();
		if (UiFriend.uiFriend!=null)
		{
			UiFriend.uiFriend.openGui("FRIEND");
		}
	}

	/// <summary>
	/// Same as the visit path, but opens the friend window on its "RECOMMEND" page.
	/// </summary>
	void ClickGo2Friend()
	{
		UiLoading.Beginning("alpha",GotoInviteFriend);
	}
	
	void GotoInviteFriend()
	{
		UiMission.uiMission.CloseGui();
		if (UiFriend.uiFriend!=null)
		{
			UiFriend.uiFriend.openGui("RECOMMEND");
		}
	}

	/// <summary>
	/// Closes the panel, stops room control, and opens the dress window when it exists.
	/// </summary>
	void ClickDress()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

        UiMission.uiMission.CloseGui();
		if (UiDress.uiDress!=null)
		{
			UiMainRoom.uiMainRoom.StopControl(false);
			UiDress.uiDress.OpenGui();
		}
	}

	/// <summary>
	/// Closes the panel, stops room control, and opens the decoration window when it exists.
	/// </summary>
	void ClickDeco()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiMission.uiMission.CloseGui();
		if (UiDecoDemo.uiDecoDemo!=null)
		{
			UiMainRoom.uiMainRoom.StopControl(false);
			UiDecoDemo.uiDecoDemo.openGui();
		}
	}

	/// <summary>
	/// After a black fade, GotoBakeRoom enters the "Room" scene.
	/// </summary>
	void ClickGo2BackRoom()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiLoading.Beginning("black",GotoBakeRoom);
	}

	void GotoBakeRoom()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		Global.EntryContinue("Room");
	}

	/// <summary>
	/// After a black fade, loads the "PlayerHome" scene with going back allowed.
	/// </summary>
	void ClickChoiseMaster()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiLoading.Beginning("black",ChoiseMaster);
	}

	void ChoiseMaster()
	{
		UiPlayerHome.IsAllowBack=true;
		Global.EnjoyLoadLevel("PlayerHome");
	}

	/// <summary>
	/// OK on the "not enough gems" popup opens the store on its "AddGem" page.
	/// </summary>
	private void EntryStore(int sel)
	{
		if (sel==1)
		{
			UiStore.uiStore.OpenGui("AddGem",null,null,string.Empty);
		}
	}

	/// <summary>
	/// Closes the panel and asks the main menu to edit the player's profile.
	/// </summary>
	private void ClickEditPlayerInfo()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		UiMission.uiMission.CloseGui();
		if (UiMainMenu.uiMenu!=null)
		{
			UiMainMenu.uiMenu.PromptEditPlayerInfo();
		}
	}

	/// <summary>
	/// Travel to town is allowed only when isGotoTown is 1 and a "NewHomeQuest" article is held; in
	/// that case room event checks are resumed before the fade. Otherwise a popup explains that the
	/// function is not available yet.
	/// </summary>
	void ClickGo2Town()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");

		if (BaseParameters.isGotoTown==1 && Storage.GetStorageCount("ART","NewHomeQuest")>0)
		{
			UiLoading.Beginning("black",Global.GotoTown);
			UiRoom.isPauseEventCheck=false;
		}
		else
		{
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.PlayerHomeFunctionSubject,AllTag.PlayerHomeFunctionTown,AllTag.ButtonOK,null,null,false);
		}
	}
	
}
