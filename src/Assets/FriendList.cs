/*
 * Fills one friend-list row from a Friend record and handles its two buttons. OpenGui stores the
 * record in friendInfo, fills the row's labels, icons and avatar, and hooks clickList to the row
 * and clickListBtn to its action button. The row click visits the friend's room. The action button
 * opens a state-specific popup whose answer returns to msgUpdateFriend, which saves the change
 * with Save2DB, updates Friend, and refreshes UiFriend and UiRoomMenu. OpenGui must run before
 * either click, since the handlers read friendInfo.
 */
using UnityEngine;

public class FriendList : MonoBehaviour {
	
	/// <summary>
	/// Set only by OpenGui; clickList checks it for null, while the popup handlers rely on OpenGui
	/// having run.
	/// </summary>
	Friend friendInfo = null;

	// Use this for initialization
	void Start () {
	
	}
	
	public void OpenGui(Friend info)
	{
		friendInfo = info;
		
		UIButton ui_button = gameObject.GetComponent<UIButton>();
		EventDelegate.Add(ui_button.onClick,clickList);
		
		// The row shows last name, a space, then first name; the popup messages join the same two
		// fields with no space.
		UILabel userName = EnjoyGameObject.GetComponent<UILabel>(gameObject,"LabelName");
		userName.text = info.lastname + " " + info.firstname;
		
		UILabel userDesc = EnjoyGameObject.GetComponent<UILabel>(gameObject,"LabelDescript");
		UILabel userTitle = EnjoyGameObject.GetComponent<UILabel>(gameObject,"LabelPlayerTitle");
		
		userDesc.text = Friend.getFriendLoginTimeByID(info.uid);
		userTitle.text = BasePlayerTitle.GetPlayerTitleById(info.playerTitle, true);
		
		UIButton btnVisit = EnjoyGameObject.GetComponent<UIButton>(gameObject,"BtnVisit");
		UILabel btnVisitLabel = EnjoyGameObject.GetComponent<UILabel>(btnVisit.gameObject,"LabelVisit");
		
		UITexture visitType = EnjoyGameObject.GetComponent<UITexture>(gameObject,"TextureVisitType");
		// Icon priority is visited first, then dessert, then empty. The dessert icon needs both a
		// positive rest count and a non-empty cookie id, so a visited friend with shareCookieRest
		// 3 still shows the eaten icon.
		if(Visitor.isVisited(info.uid))
		{
			visitType.mainTexture = Resources.Load("Ui/Icon/UI_Friend_Eaten") as Texture2D;
		}
		else if(info.shareCookieRest > 0 && info.shareCookie != string.Empty)
		{
			visitType.mainTexture = Resources.Load("Ui/Icon/UI_Friend_Dessert") as Texture2D;
		}
		else
		{
			visitType.mainTexture = Resources.Load("Ui/Icon/UI_Friend_Empty") as Texture2D;
		}
		
		// A FRIEND row shows both popup choices joined by a slash; a state not listed keeps
		// whatever label text the row already had.
		switch(info.state)
		{
		case "FRIEND":
			btnVisitLabel.text = AllTag.ButtonVisit + "/" + AllTag.ButtonCancelInvite;
			break;
		case "INVITE":
			btnVisitLabel.text = AllTag.ButtonCancel;
			break;
		case "RECOMMEND":
			btnVisitLabel.text = AllTag.ButtonInviteFriend;
			break;
		case "PENDING":
			btnVisitLabel.text = AllTag.ButtonReply;
			break;
			
		}
		
		EventDelegate.Add(btnVisit.onClick,clickListBtn);
		
		UITexture userCookie = EnjoyGameObject.GetComponent<UITexture>(gameObject,"CookieDemo");
		userCookie.mainTexture = EnjoyAsset.GetTexture("Cookie",info.shareCookie);
		
		UISprite cookieTyle = EnjoyGameObject.GetComponent<UISprite>(gameObject,"TextureCookieType");
		// Cleared first, so a missing recipe or an unmatched group leaves no group sprite.
		cookieTyle.spriteName = string.Empty;
		
		BaseRoleRecipe recipeInfo = BaseRoleRecipe.getRecipeByID(info.shareCookie);
		if(recipeInfo != null)
		{
			// Each of the five recipe group names maps to one sprite; any other group keeps the
			// empty name.
			switch(recipeInfo.group)
			{
			case "堅果":
				cookieTyle.spriteName = "GroupNut";
				break;
			case "水果":
				cookieTyle.spriteName = "GroupFruit";
				break;
			case "香料":
				cookieTyle.spriteName = "GroupSpice";
				break;
			case "其他":
				cookieTyle.spriteName = "GroupOthers";
				break;
			case "活動":
				cookieTyle.spriteName = "GroupActive";
				break;
			}
		}
		
		// The avatar is found at the path objInfo/PlayerDemo and drawn from the friend's uid and
		// dress list.
		GameObject objInfo = transform.Find("objInfo").gameObject;
		PlayerDemo playerDemo = objInfo.transform.Find("PlayerDemo").GetComponent<PlayerDemo>();
		playerDemo.OpenGui(friendInfo.uid,friendInfo.arrayDresses);
	}
	
	void clickList()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");
		
		if(friendInfo != null)
		{
			UiFriend.visitRoom(friendInfo.uid);
		}
	}
	
	void clickListBtn()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");
		
		// Each state opens a popup with its own message, with #name# replaced, and two button
		// texts; every branch sends the choice to msgUpdateFriend.
		if(friendInfo.state == "FRIEND")
		{
			if(UiPopMsg.uiPopMsg != null)
			{
				UiPopMsg.uiPopMsg.popUiMsg(string.Empty,
				                           AllTag.FriendMsgInviteOrCancel.Replace("#name#",friendInfo.lastname + friendInfo.firstname),
				                           AllTag.ButtonVisit,
				                           AllTag.ButtonCancelInvite + ",Green",
				                           msgUpdateFriend);
			}
		}
		else if(friendInfo.state == "INVITE")
		{
			if(UiPopMsg.uiPopMsg != null)
			{
				UiPopMsg.uiPopMsg.popUiMsg(string.Empty,
				                           AllTag.FriendMsgCancelInvite.Replace("#name#",friendInfo.lastname + friendInfo.firstname),
				                           AllTag.ButtonVisit,
				                           AllTag.ButtonCancelInvite + ",Green",
				                           msgUpdateFriend);
			}
		}
		else if(friendInfo.state == "RECOMMEND")
		{
			if(UiPopMsg.uiPopMsg != null)
			{
				UiPopMsg.uiPopMsg.popUiMsg(string.Empty,
				                           AllTag.FriendMsgInvite.Replace("#name#",friendInfo.lastname + friendInfo.firstname),
				                           AllTag.ButtonVisit,
				                           AllTag.ButtonInviteFriend + ",Green",
				                           msgUpdateFriend);
			}
		}
		else if(friendInfo.state == "PENDING")
		{
			if(UiPopMsg.uiPopMsg != null)
			{
				UiPopMsg.uiPopMsg.popUiMsg(string.Empty,
				                           AllTag.FriendMsgAccept.Replace("#name#",friendInfo.lastname + friendInfo.firstname),
				                           AllTag.ButtonBeFriend,
				                           AllTag.ButtonRejectFriend + ",Green",
				                           msgUpdateFriend);
			}
		}
	}
	
	/// <summary>
	/// Only choices 1 and 2 change anything; any other value just refreshes the room menu at the
	/// end.
	/// </summary>
	public void msgUpdateFriend(int sel)
	{
		if(sel == 1)
		{
			if(UiFriend.uiFriend != null)
				UiFriend.uiFriend.nowPage = string.Empty;
			
			switch(friendInfo.state)
			{
			// Accepting a request first checks the friend cap. For example, with a maximum of 50
			// and 50 current friends, the storage offer appears and loading ends. Otherwise the
			// add is saved, the local record is updated and the page is rebuilt.
			case "PENDING":
				UiLoading.Beginning();
				
				int cnt = Friend.getFriendCntByType("FRIEND");
				if(cnt >= BaseParameters.GetMaxFriends())
				{
					msgFriendExtend();
					UiLoading.Ending();
				}
				else
				{
					Save2DB.updateFriend("friendAdd",friendInfo.uid);
					Friend.updateFriend(friendInfo.uid);
					
					if(UiFriend.uiFriend != null)
					{
						UiFriend.uiFriend.updateSubjectInfo();
						UiFriend.uiFriend.showPage(false);
					}
				}
				break;
			// For every state other than PENDING, choice 1 visits the room.
			default:
				if(friendInfo != null)
				{
					UiFriend.visitRoom(friendInfo.uid);
				}
				break;
			}
			
		}
		else if(sel==2)
		{
			if(UiFriend.uiFriend != null)
				UiFriend.uiFriend.nowPage = string.Empty;
			
			// Loading starts before every branch; only the branches blocked by a cap end it here.
			UiLoading.Beginning();
			
			switch(friendInfo.state)
			{
			case "FRIEND":
				Save2DB.updateFriend("friendRemove",friendInfo.uid);
				Friend.updateFriend(friendInfo.uid);
				
				if(UiFriend.uiFriend != null)
				{
					UiFriend.uiFriend.updateSubjectInfo();
				}
				break;
			case "RECOMMEND":
				// An invite checks two caps in order, friends first and then open invites. With
				// maxInvite 10 and 10 open invites, the full message shows with #num# set to 10.
				int cnt = Friend.getFriendCntByType("FRIEND");
				if(cnt >= BaseParameters.GetMaxFriends())
				{
					msgFriendExtend();
					UiLoading.Ending();
				}
				else
				{
					int cntInvite = Friend.getFriendCntByType("INVITE");
					if(cntInvite >= BaseParameters.maxInvite)
					{
						UiLoading.Ending();
						
						if(UiPopMsg.uiPopMsg != null)
						{
							UiPopMsg.uiPopMsg.popUiMsg(string.Empty,
							                           AllTag.FriendMsgInviteFull.Replace("#num#",BaseParameters.maxInvite.ToString()),
							                           AllTag.ButtonOK);
						}
					}
					else
					{
						Save2DB.updateFriend("friendAdd",friendInfo.uid);
						Friend.updateFriend(friendInfo.uid);
					}
				}
				break;
			case "INVITE":
				Save2DB.updateFriend("friendCancelInvite",friendInfo.uid);
				Friend.updateFriend(friendInfo.uid);
				break;
			// Rejecting a request drops the local record with removeFriend, where the other
			// branches update it.
			case "PENDING":
				Save2DB.updateFriend("pendingRemove",friendInfo.uid);
				Friend.removeFriend(friendInfo.uid);
				break;
			}
			
			// The page is rebuilt after every choice-2 branch, including the ones blocked by a
			// cap.
			if(UiFriend.uiFriend != null)
				UiFriend.uiFriend.showPage(false);
			
		}
		
		// Runs for any sel value.
		if(UiRoomMenu.uiRoomMenu != null)
		{
			UiRoomMenu.uiRoomMenu.updateBtnState();
		}
	}
	
	void msgFriendExtend()
	{
		// If the friend-storage store item is not found, nothing is shown.
		BaseStoreItem storeItem = BaseStoreItem.getItemByTypeTypeId("ART","StorageFriends");
		if(storeItem != null)
		{
			string title = AllTag.ItemMsgFriendFull;
			
			// When storage can't grow further, only a notice appears; otherwise a buy prompt with
			// the item name, picture, a currency_price string and a cancel button sends its answer
			// to ConfrimedAddStorage.
			if(BaseParameters.isFriendFull())
			{
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject,
				                           AllTag.ItemExtendFriendFull,
				                           AllTag.ButtonOK);
			}
			else
			{
				string content = AllTag.ItemMsgBuyContent;
				content = content.Replace("#name#",storeItem.name);
				
				UiPopMsg.uiPopMsg.PopBuyAsk(title,content,storeItem.picture,
					storeItem.currency + "_" + storeItem.price,
				                            AllTag.ButtonCancel,null,
				                            ConfrimedAddStorage);
			}
		}
	}
	
	/// <summary>
	/// Passes the purchase choice on to UiFriend; it is dropped when no UiFriend exists.
	/// </summary>
	void ConfrimedAddStorage(int sel)
	{
		if(UiFriend.uiFriend != null)
		{
			UiFriend.uiFriend.ConfrimedAddStorage(sel);
		}
	}
}
