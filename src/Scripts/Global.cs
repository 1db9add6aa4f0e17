/*
 * Holds app-wide static settings and drives scene switching and story loading. A story is entered
 * through GotoPlayHome, ConfirmEntryStory or EntryStoryById, which call LoadStory; LoadStory parks
 * its arguments in the go* fields and starts an asset-bundle load whose callback is LoadStoryData.
 * LoadStoryData loads each missing XML table and calls Save2DB.LoadStory, and its completedSrory
 * callback passes gotoRoom to EntryContinue to choose a scene or an event. ReleaseStoryData nulls
 * the static story tables so the next LoadStoryData reloads them. EnjoyLoadLevel is the routine
 * these methods use to change scenes, adding extra scenes and music as needed.
 */
using System.Collections;

using System;
using UnityEngine;

public class Global
	{

		public static string os="android";
		public static string platform="google";
		public static string sessionId=string.Empty;
    public static bool isReleased = true;
		public static bool isLocal=false;
		public static SystemLanguage Language=SystemLanguage.Chinese;
		public static bool isTalkAuto=false;
		public static bool isTalkTurbo=false;
		public static string StoryPath="Story";
		/// <summary>
		/// Nulls each story-scoped static table so that the null checks in LoadStoryData reload it
		/// for the next story. With isLogout true, story storage is left alone, and account-wide
		/// data is dropped as well: town, friends, storages, player, member and loaded bundles.
		/// </summary>
		public static void ReleaseStoryData(bool isLogout=false){
			if(BaseAI.arryMasterAI!=null){
				BaseAI.arryMasterAI.Clear();
				BaseAI.arryMasterAI=null;
			}
			if(BaseEvent.arryEvents!=null){
				BaseEvent.arryEvents.Clear();
				BaseEvent.arryEvents=null;
			}
		// These three end every call as new empty objects, while the tables below end as null.
		BaseMission.TasteMissionRequire=null;
		BaseMission.GuestMissionRequire=null;
		BaseMission.TreatMissionRequire=null;
		BaseMission.TasteMissionRequire = new BaseMission.MissionRequire();
		BaseMission.GuestMissionRequire = new BaseMission.MissionRequire();
		BaseMission.TreatMissionRequire = new BaseMission.MissionRequire();
			if(BaseMission.arryMissions!=null){
				BaseMission.arryMissions.Clear();
				BaseMission.arryMissions=null;
			}
			if(BaseRecipe.arryRecipe!=null){
				BaseRecipe.arryRecipe.Clear();
				BaseRecipe.arryRecipe=null;
			}
			// This table is only set to null and is not cleared first.
			BaseRecipeSubmit.arryRecipe=null;
			if(Oven.arryOvens!=null){
				Oven.arryOvens.Clear();
				Oven.arryOvens=null;
			}
			if(BaseItems.arryItems!=null){
				BaseItems.arryItems.Clear();
				BaseItems.arryItems=null;
			}
			// Story storage is wiped only on a story switch; on logout the whole
			// Storage.arryStorages table is dropped further down instead.
			if(!isLogout){
				Storage.ClearStoryStorage();
			}
		// Guarded because Player.myPlayer is null after an earlier logout.
		if(Player.myPlayer!=null){
			Player.myPlayer.storyId=string.Empty;
			Player.myPlayer.arryCoolDown=null;
		}
			if(isLogout){
					if(BaseTownHouse.arryHouses!=null){
						BaseTownHouse.arryHouses.Clear();
						BaseTownHouse.arryHouses=null;
					}
				if(BaseTownEvent.arryTownEvents!=null){
					BaseTownEvent.arryTownEvents.Clear();
					BaseTownEvent.arryTownEvents=null;
				}
				if(BaseTownEvent.arryInviteEvents!=null){
					BaseTownEvent.arryInviteEvents.Clear();
					BaseTownEvent.arryInviteEvents=null;
				}
				Player.myPlayer=null;
				Member.myMember=null;
				if(EnjoyAsset.arryAssets!=null){
					// Each bundle is unloaded with true, which also destroys objects loaded from
					// it. An exception on one entry is logged and the loop moves on to the
					// remaining entries.
					for(int i=0;i<EnjoyAsset.arryAssets.Count;i++){
						try{
							EnjoyAsset tempAsset=EnjoyAsset.arryAssets[i] as EnjoyAsset;
							if(tempAsset.bundle!=null){
								tempAsset.bundle.Unload(true);
								tempAsset.bundle=null;
							}
						}catch(Exception e){
							Debug.Log(e.ToString());
						}
					}
					EnjoyAsset.arryAssets.Clear();
					EnjoyAsset.arryAssets=null;
				}
				if(PlayerStory.arryPlayingStories!=null){
					PlayerStory.arryPlayingStories.Clear();
					PlayerStory.arryPlayingStories=null;
				}
				if(Storage.arryStorages!=null){
					Storage.arryStorages.Clear();
					Storage.arryStorages=null;
				}
				if(Friend.arryFriends!=null){
					Friend.arryFriends.Clear();
					Friend.arryFriends=null;
				}
				if(Visitor.arryVisitors!=null){
					Visitor.arryVisitors.Clear();
					Visitor.arryVisitors=null;
				}
				if(BaseMission.arryMembersMissions!=null){
					BaseMission.arryMembersMissions.Clear();
					BaseMission.arryMembersMissions=null;
				}
				if(BaseAchieve.arryAchieve!=null){
					BaseAchieve.arryAchieve.Clear();
					BaseAchieve.arryAchieve=null;
				}
				if(MessageGift.arryMessages!=null){
					MessageGift.arryMessages.Clear();
					MessageGift.arryMessages=null;
				}
				if(BaseStoreItem.arryStoreItems!=null){
					BaseStoreItem.arryStoreItems.Clear();
					BaseStoreItem.arryStoreItems=null;
				}
				if(BaseAdBanner.arryBanners!=null){
					BaseAdBanner.arryBanners.Clear();
					BaseAdBanner.arryBanners=null;
				}
			}
		}
		/// <summary>
		/// Chooses the start scene from two storage flags. With no ART/StartUp count, it restarts
		/// the StartUp story as new. With StartUp set but no StartUpEnding, it resumes StartUp
		/// unless a main story is already the current one. With both flags set, it goes straight to
		/// PlayerNormal.
		/// </summary>
		public static void GotoPlayHome(){
			if(Storage.GetStorageCount("ART","StartUp")<=0){
				if(Player.myPlayer==null)
					return;
				PlayerStory.DeleteStory(Player.myPlayer.storyId);
				Player.myPlayer.storyId="StartUp";
				Player.myPlayer.arryCoolDown=null;
				PlayerStory.AddStory(Player.myPlayer.storyId);
				BaseStory story=BaseStory.GetStoryById(Player.myPlayer.storyId);
				if(story!=null){
					// The flag is set before loading, so the next call takes the StartUpEnding
					// branch instead of starting StartUp as new again.
					Storage.AddStorage("ART","StartUp",1);
					LoadStory("new",story.id,string.Empty,0,0,"Room");
				}else
					Debug.LogWarning("缺BaseStory");
				return;
			}else if(Storage.GetStorageCount("ART","StartUpEnding")<=0){
				if(Player.myPlayer!=null){
					if(BaseStory.IsMainStory(Player.myPlayer.storyId)){
						//已抽新主線
						EnjoyLoadLevel("PlayerNormal");
					}else{
						PlayerStory.DeleteStory(Player.myPlayer.storyId);
						ReleaseStoryData();
						// ReleaseStoryData blanks storyId, so it must be set again after the
						// release.
						Player.myPlayer.storyId="StartUp";
						LoadStory("continue",Player.myPlayer.storyId,string.Empty,0,0,"Room");
					}
				}
			}else{
				EnjoyLoadLevel("PlayerNormal");
			}
		}
		/// <summary>
		/// Popup callback in which only sel 1 acts. Switches to askStoyId, which EntryStoryById
		/// stores. If an ART/ChangeMaster item is held, LoadStory gets currency ChangeMaster and
		/// price 1. Otherwise the store price of that item is taken from enjoyCoin locally, and
		/// that item's currency and price are passed on.
		/// </summary>
		private static void ConfirmEntryStory(int sel){
			if(sel==1){//Yes
				int level=0;
				if(Player.myPlayer==null)
					return;
				level=Player.myPlayer.level;
				PlayerStory.DeleteStory(Player.myPlayer.storyId);
				ReleaseStoryData();
				Player.myPlayer.storyId=askStoyId;
				EnjoyMusic.SetMusic("main",Player.myPlayer.storyId,true);
				if(Storage.GetStorageCount("ART","ChangeMaster")>0){
					LoadStory("new",Player.myPlayer.storyId,"ChangeMaster",1,level,"Room");
				}else{
					BaseStoreItem tempBaseStore=BaseStoreItem.getItemByTypeTypeId("ART","ChangeMaster",1);
					switch(tempBaseStore.currency){
					case "Gem":
						Player.myPlayer.enjoyCoin-=tempBaseStore.price;
						break;
					case "Coin":
						Player.myPlayer.enjoyCoin-=tempBaseStore.price;
						break;
					}
					LoadStory("new",Player.myPlayer.storyId,tempBaseStore.currency,tempBaseStore.price,level,"Room");
				}
			}
		}
		/// <summary>
		/// Popup callback: selection 1 opens the AddGem store page if the store UI exists, and any
		/// other selection does nothing.
		/// </summary>
		private static void ConfirmAddGem(int sel){
			switch(sel){
			case 1:
				if(UiStore.uiStore!=null){
					UiStore.uiStore.OpenGui("AddGem");
				}
				break;
			}
		}
		public static void GotoMainRoom(){
			// Set before the load so the main room can read where the player came from.
			UiMainRoom.fromWhere=UiRoom.FromWhere.FromOutside;
			EnjoyLoadLevel("MainRoom");
		}
		public static void GotoTown(){
			EnjoyLoadLevel("Town");
		}
		/// <summary>
		/// Used as the refreshFriend callback or called directly. resultCode and descript are
		/// ignored, so the scene loads whatever the refresh returned.
		/// </summary>
		private static void AfterFriendTown(int resultCode,string descript){
			Application.LoadLevel("Town");
			// RoleSD is added only while RoleShot.roleShot is null, which avoids loading a second
			// copy.
			if(RoleShot.roleShot==null){
				Application.LoadLevelAdditive("RoleSD");
			}
			EnjoyMusic.SetMusic("main","SP_BGM_Female_lead",true);
		}
		private static void AfterFriendMainRoom(int resultCode,string descript){
			Application.LoadLevel("MainRoom");
			if(RoleShot.roleShot==null){
				Application.LoadLevelAdditive("RoleSD");
			}
			EnjoyMusic.SetMusic("main","SP_BGM_Female_lead",true);
		}
		/// <summary>
		/// Before every switch, releases temporary assets and clears the click-particle reference.
		/// Town and MainRoom first refresh friends when no RECOMMEND friend is cached, and then
		/// load from the callback. Room and PlayerNormal run EnjoySystemGC and add RoleSD. Talk and
		/// Live2D add TalkLive2D, and any other name just loads.
		/// </summary>
		public static void EnjoyLoadLevel(string leveName){
			EnjoyAsset.ReleaseTemporaryAsset();
			Debug.Log("EnjoyLoadLevel."+leveName);
			UiClickParticle.uiClickParticle=null;
			switch(leveName){
			case "Town":
				if(Friend.getFriendCntByType("RECOMMEND")==0){
					Save2DB.refreshFriend("InitLoad",AfterFriendTown);
				}else
					AfterFriendTown(1,"SUCCESS");
				break;
			case "MainRoom":
				if(Friend.getFriendCntByType("RECOMMEND")==0){
					Save2DB.refreshFriend("InitLoad",AfterFriendMainRoom);
				}else
					AfterFriendMainRoom(1,"SUCCESS");
				break;
			case "Room":
				Application.LoadLevel(leveName);
				Save2DB.EnjoySystemGC();
				// Requires a non-null Player.myPlayer; the music is keyed by the current storyId.
				EnjoyMusic.SetMusic("main",Player.myPlayer.storyId,true);
				if(RoleShot.roleShot==null){
					Application.LoadLevelAdditive("RoleSD");
				}
				break;
			case "PlayerNormal":
				Application.LoadLevel(leveName);
				Save2DB.EnjoySystemGC();
				if(RoleShot.roleShot==null){
					Application.LoadLevelAdditive("RoleSD");
				}
				break;
			case "Talk":
			case "Live2D":
				Application.LoadLevel(leveName);
				if(RoleBig.roleBig==null){
					Application.LoadLevelAdditive("TalkLive2D");
				}
				break;
				default:
				Application.LoadLevel(leveName);
				break;
			}
		}
		public static void RateUs(){
			Application.OpenURL("market://details?id=tw.com.selrevia.enjoy010");
		}
		//===========================================
		private static string goAct;
		/// <summary>
		/// These fields are set by LoadStory and read by LoadStoryData, which runs later as a
		/// parameterless bundle callback.
		/// </summary>
		private static string goStoryId;
		private static string goCurrency;
		private static int goPrice=0;
		private static int goLevel=0;
		/// <summary>
		/// Written by EntryStoryById and read by ConfirmEntryStory.
		/// </summary>
		private static string askStoyId;
		/// <summary>
		/// The scene that EntryContinue opens. EntryStoryById keeps the earlier value when roomName
		/// is null, and every LoadStory call overwrites it.
		/// </summary>
		private static string gotoRoom;
		/// <summary>
		/// act is "new" or "continue" in the calls shown; LoadStoryData registers a PlayerStory
		/// only for "new".
		/// </summary>
		public static void LoadStory(string act,string storyId,string currency,int price,int level,string roomName){
			goAct=act;
			goStoryId=storyId;
			goCurrency=currency;
			goPrice=price;
			gotoRoom=roomName;
			goLevel=level;
			// Bundle list path example: storyId StartUp gives pathAsset +
			// "BundleWithMusicStartUp.xml".
			UiLoading.loading.LoadAssetBundle(true,BaseParameters.pathAsset+"BundleWithMusic"+storyId+".xml",LoadStoryData,false,-200);
		}
		/// <summary>
		/// Does nothing unless the player already has a PlayerStory for storyId. If that story's
		/// events are loaded, it only switches storyId and continues. Otherwise it deletes the
		/// current story record, releases the tables and reloads through LoadStory.
		/// </summary>
		public static void EntryStoryById(string storyId,string roomName=null){
			askStoyId=storyId;
			PlayerStory playingStory=PlayerStory.GetStory(storyId);
			if(roomName!=null)
				gotoRoom=roomName;
			if(playingStory!=null){
				if(BaseEvent.isLoadedStoryEevents(storyId)){
					EnjoyMusic.SetMusic("main",storyId,true);
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Door_chime",1);
					Debug.Log("已載入主線資料....."+storyId);
					Player.myPlayer.storyId=storyId;
					EntryContinue(gotoRoom);
				}else{
				if(Player.myPlayer!=null){
					PlayerStory.DeleteStory(Player.myPlayer.storyId);
				}
				EnjoyMusic.SetMusic("main",storyId,true);
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Door_chime",1);
				ReleaseStoryData();
				Player.myPlayer.storyId=storyId;
				// LoadStory sets gotoRoom to "Room" here, replacing any roomName passed to this
				// call.
				LoadStory("continue",storyId,string.Empty,0,0,"Room");
				}
			}
		}
		/// <summary>
		/// Each table is loaded only while its static is null, so tables kept from earlier are
		/// reused. A fresh events load also drops recipes so they reload for goStoryId, and
		/// Japanese uses the _jp events file. It then sets storyId, registers new stories and calls
		/// Save2DB with completedSrory.
		/// </summary>
		public static void LoadStoryData(){
			if(BaseEvent.arryEvents==null){
				BaseEvent.arryEvents=new ArrayList();
				if(Language==SystemLanguage.Japanese)
					BaseEvent.LoadXml(BaseEvent.arryEvents,goStoryId,"dao/"+goStoryId+"/BaseEvents_jp");
				else
					BaseEvent.LoadXml(BaseEvent.arryEvents,goStoryId,"dao/"+goStoryId+"/BaseEvents");
				if(BaseRecipe.arryRecipe!=null){
					BaseRecipe.arryRecipe.Clear();
					BaseRecipe.arryRecipe=null;
				}
			}
			if(BaseRecipe.arryRecipe==null){
				BaseRecipe.LoadXml(goStoryId,"dao/BaseRecipe"+goStoryId);
				BaseRecipe.LoadGachaXml();
        
			}
        // The submit table uses a _01 suffix, for example StartUp gives key StartUp_01 and file
        // dao/BaseRecipeStartUp_01.
        if (BaseRecipeSubmit.arryRecipe == null)
        {
            BaseRecipeSubmit.LoadXml(goStoryId + "_01", "dao/BaseRecipe" + goStoryId + "_01");
            BaseRecipeSubmit.LoadGachaXml();
        }
			// ReleaseStoryData never clears this table, so it is loaded once and shared across
			// stories.
			if(BaseBillboardRequire.arryQuestion==null){
				BaseBillboardRequire.LoadXml("dao/BaseBillboardRequire");
			}
			if(BaseItems.arryItems==null){
				BaseItems.LoadXml(goStoryId,"dao/"+goStoryId+"/BaseItems");
			}
			if(BaseAI.arryMasterAI==null){
				BaseAI.LoadXml(goStoryId,"dao/"+goStoryId+"/BaseAI");
			}
			if(BaseMission.arryMissions==null){
				BaseMission.LoadXml(goStoryId,"dao/"+goStoryId+"/BaseMissions");
				BaseMission.LoadActiveXml("dao/Gacha/BaseGachaMissions");
			}
			Player.myPlayer.storyId=goStoryId;
			if(goAct=="new")
				PlayerStory.AddStory(goStoryId);
			Save2DB.LoadStory(goAct,goStoryId,goCurrency,goPrice,goLevel,completedSrory);
		}
		/// <summary>
		/// resultCode 1 continues into gotoRoom. Any other code shows error 1002 when the popup UI
		/// exists and does not change scene.
		/// </summary>
		private static void completedSrory(int resultCode,string resultScript){
				switch(resultCode){
				case 1://完成
					EntryContinue(gotoRoom);
					break;
				default:
					if(UiPopMsg.uiPopMsg!=null){
						UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError,"Error No.1002",AllTag.ButtonOK,null,null,true,false);
					}
					break;
				}
		}
		/// <summary>
		/// PlayerNormal clears the event-check pause and loads the scene. Room, MainRoom and Town
		/// first resume BaseEvent.PlayingEventId if it is set, and do nothing if that id no longer
		/// resolves. Without a playing event, Room looks for a timed event, sets its storage state
		/// to 2 and starts it through the reward exchange. Unlisted names do nothing.
		/// </summary>
		public static void EntryContinue(string room){
			switch(room){
			case "PlayerNormal"://直接進劇情
			UiRoom.isPauseEventCheck=false;
			EnjoyLoadLevel("PlayerNormal");
			break;
			case "Room":
				if(BaseEvent.PlayingEventId!=null && BaseEvent.PlayingEventId.Length>0){
					UiRoomRoleEvent.roleEvent=BaseEvent.GetEventById(BaseEvent.PlayingEventId);
					if(UiRoomRoleEvent.roleEvent!=null)
						PlayingEvent();
				}else{
					BaseEvent tempEvent=BaseEvent.CheckEventByTime("回家");
					if(tempEvent!=null){
						Storage.SetStorage("EVENT",tempEvent.id,2);
						UiRoomRoleEvent.roleEvent=tempEvent;
						BaseParameters.ExchangeReward("EVENT",0,0,tempEvent.type,tempEvent.id,tempEvent.arryReward,null,OnCompletedEventReward);
						Member.myMember.loginSpan=0;
					}else{
						UiRoomRoleEvent.roleEvent=null;
						EnjoyLoadLevel("Room");
					}
				}
				break;
			case "MainRoom":
				if(BaseEvent.PlayingEventId!=null && BaseEvent.PlayingEventId.Length>0){
					UiRoomRoleEvent.roleEvent=BaseEvent.GetEventById(BaseEvent.PlayingEventId);
					if(UiRoomRoleEvent.roleEvent!=null)
						PlayingEvent();
				}else
					GotoMainRoom();
				break;
			case "Town":
				if(BaseEvent.PlayingEventId!=null && BaseEvent.PlayingEventId.Length>0){
					UiRoomRoleEvent.roleEvent=BaseEvent.GetEventById(BaseEvent.PlayingEventId);
					if(UiRoomRoleEvent.roleEvent!=null)
						PlayingEvent();
				}else
					GotoTown();
				break;
			}
		}
		/// <summary>
		/// Talk path example: storyId StartUp, StoryPath Story and event E1 give StartUp/Story/E1.
		/// </summary>
		private static void PlayingEvent(){
			UiRoom.fromWhere=UiRoom.FromWhere.FromOutside;
			UiTalk.CallStory(true,Player.myPlayer.storyId+"/"+StoryPath+"/"+UiRoomRoleEvent.roleEvent.id,null,
					Player.myPlayer.storyId,UiRoomRoleEvent.roleEvent.id ,UiRoomRoleEvent.roleEvent.eventVer);
		}
		/// <summary>
		/// Reward callback that does not check resultCode. It records the event as playing with
		/// selection -1 and reports "start" before opening the talk. Unlike PlayingEvent, it passes
		/// the event's own storyId.
		/// </summary>
		public static void OnCompletedEventReward(int resultCode,string resultScript){
			UiRoom.fromWhere=UiRoom.FromWhere.FromOutside;
			if(UiRoomRoleEvent.roleEvent!=null){
				BaseEvent.PlayingEventId=UiRoomRoleEvent.roleEvent.id;
				BaseEvent.PlayingEventSelection=-1;
				UiTalk.AffetrTalkLove=0;
				Save2DB.PlayEvent(BaseEvent.PlayingEventId,BaseEvent.PlayingEventSelection ,"start" ,0,null);
				UiTalk.CallStory(true,Player.myPlayer.storyId+"/"+StoryPath+"/"+UiRoomRoleEvent.roleEvent.id,null,
					UiRoomRoleEvent.roleEvent.storyId,UiRoomRoleEvent.roleEvent.id ,UiRoomRoleEvent.roleEvent.eventVer);
			}
		}
}
