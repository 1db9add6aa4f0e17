/*
 * Shows a top bar in another player's room, with that player's name and title and one friend
 * action button picked by the friend state; the room owner is UiMainRoom.nowUid. Start hides the
 * whole object when there is no local player or the room is the local player's own. Otherwise it
 * finds the buttons and calls updateBtnState. A click opens a confirm popup through UiPopMsg, and
 * the answer comes back to msgUpdateFriend. That handler checks the friend and invite limits,
 * sends the change through Save2DB, updates the local Friend data and refreshes this bar and
 * UiMenu. When the friend list is full but can still grow, the flow moves to buying storage in
 * ConfrimedAddStorage and, without enough currency, to the store.
 */
using UnityEngine;
using System.Collections;
using System;

public class UiRoomMenu : MonoBehaviour {

	/// <summary>
	/// Property ======================================================================.
	/// </summary>
	/// <summary>
	/// The ui room menu.
	/// </summary>
	public static UiRoomMenu uiRoomMenu;

	/// <summary>
	/// ArrayList.
	/// </summary>
	ArrayList arryAllBtn; //所有選單裡面會開啟的UI

	/// <summary>
	/// Holds the name, nickname and info labels that updateBtnState rewrites on each refresh.
	/// </summary>
	GameObject objPlayerInfo;
	UIButton btnFriendAdd;
	UIButton btnFriendRemove;
	UIButton btnFriendPending;
	UILabel labelNickName;
	/// <summary>
	/// Property ======================================================================.
	/// </summary>

	/// <summary>
	/// Raises the start event.
	/// </summary>
	void Start () {
		uiRoomMenu = this;

		// Nothing is shown in one's own room or before the player is loaded. The early return
		// leaves the button fields unset, and updateBtnState's activeInHierarchy check then
		// returns before touching them.
		if ((Player.myPlayer == null) || (UiMainRoom.nowUid == Player.myPlayer.uid)) {
			this.gameObject.SetActive(false);

			return;
		}

		UIPanel uiTopMenu = EnjoyGameObject.GetComponent<UIPanel>(this.gameObject, "UiTopMenu");
		// Places the bar relative to half the screen height, e.g. screenHeight 1280 gives y = 640
		// - 65 = 575.
		uiTopMenu.transform.localPosition = new Vector3(0, (ScreenScale.screenHeight/2) - 65, 0);
		objPlayerInfo = this.transform.Find("UiTopMenu/TexturePlayInfo").gameObject;

		btnFriendAdd = EnjoyGameObject.GetComponent<UIButton>(uiTopMenu.gameObject, "BtnFriendAdd");
		EventDelegate.Add(btnFriendAdd.onClick, ClickButton);
		btnFriendRemove = EnjoyGameObject.GetComponent<UIButton>(uiTopMenu.gameObject, "BtnFriendRemove");
		EventDelegate.Add(btnFriendRemove.onClick, ClickButton);
		btnFriendPending = EnjoyGameObject.GetComponent<UIButton>(uiTopMenu.gameObject, "BtnFriendPending");
		EventDelegate.Add(btnFriendPending.onClick, ClickButton);

		UIButton btnAll;
		// The same three buttons are also collected into arryAllBtn; every one routes to
		// ClickButton, which tells them apart by name.
		string[] arrayBtn = {"BtnFriendAdd", "BtnFriendRemove", "BtnFriendPending"};
		arryAllBtn = new ArrayList();
		for(int i1=0; i1<arrayBtn.Length; i1++) {
			btnAll = EnjoyGameObject.GetComponent<UIButton>(uiTopMenu.gameObject, arrayBtn[i1]);
			arryAllBtn.Add(btnAll);
			EventDelegate.Add(btnAll.onClick, ClickButton);
		}

		// Runs last so the buttons and objPlayerInfo are found before it toggles or reads them.
		updateBtnState();
	}

	/// <summary>
	/// Rewrites the labels and shows at most one friend button for the current room owner; Start
	/// calls it first, and msgUpdateFriend calls it again after each friend change.
	/// </summary>
	public void updateBtnState() {
		if (!this.gameObject.activeInHierarchy)
		{
			return;
		}

		// The full info line is cleared on every refresh.
		EnjoyGameObject.GetComponent<UILabel>(objPlayerInfo, "LabelFullInfo").text = String.Empty;

		UILabel labelName = EnjoyGameObject.GetComponent<UILabel>(objPlayerInfo, "LabelName");
		UILabel labelNickName = EnjoyGameObject.GetComponent<UILabel>(objPlayerInfo, "LabelNickName");

		// Own room: shows the player's title, and the name is built from the RankMassagePlayerName
		// template by replacing #first# and #last#.
		if (UiMainRoom.nowUid == Player.myPlayer.uid) {
			labelNickName.text = "("+BasePlayerTitle.GetPlayerTitleById(Player.myPlayer.playerTitle, true)+")";

			string msg = AllTag.RankMassagePlayerName;
			msg = msg.Replace("#first#", Member.myMember.firstname);
			msg = msg.Replace("#last#", Member.myMember.lastname);
			labelName.text = msg;
		} else {
			// Other room: the owner is looked up by uid in the local friend data.
			Friend friend = Friend.getFriendByID(UiMainRoom.nowUid);
			labelNickName.text = "("+BasePlayerTitle.GetPlayerTitleById(friend.playerTitle, true)+")";

			// All three buttons are hidden first, so a state outside the cases below leaves none
			// visible.
			btnFriendAdd.gameObject.SetActive(false);
			btnFriendRemove.gameObject.SetActive(false);
			btnFriendPending.gameObject.SetActive(false);

			// FRIEND or INVITE offers removal, RECOMMEND, REMOVE or SEARCH offer adding, and
			// PENDING offers the pending reply.
			switch(friend.state) {
			case "FRIEND":
			case "INVITE":
				btnFriendRemove.gameObject.SetActive(true);
				break;
			case "RECOMMEND":
			case "REMOVE":
			case "SEARCH":
				btnFriendAdd.gameObject.SetActive(true);
				break;
			case "PENDING":
				btnFriendPending.gameObject.SetActive(true);
				break;
			}

			// Name is shown as last name, a space, then first name.
			labelName.text = friend.lastname+" "+friend.firstname;
		}
	}

	/// <summary>
	/// Reads the pressed button from UIButton.current. The action depends only on the friend state,
	/// not on which of the three names matched, because updateBtnState leaves at most one button
	/// visible.
	/// </summary>
	void ClickButton() {
		string btnName = UIButton.current.name;
		switch(btnName) {
		case "BtnFriendAdd":
		case "BtnFriendRemove":
		case "BtnFriendPending":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0);

			Friend friend = Friend.getFriendByID(UiMainRoom.nowUid);
			// Each state gets its own confirm text, with #name# replaced by last name joined
			// directly to first name; the answer goes to msgUpdateFriend.
			switch(friend.state) {
			case "PENDING":
				if (UiPopMsg.uiPopMsg != null) {
					// Only PENDING puts the reject-friend label as the second choice, which
					// msgUpdateFriend handles as sel 2.
					UiPopMsg.uiPopMsg.popUiMsg(String.Empty, AllTag.FriendMsgAccept.Replace("#name#", friend.lastname+friend.firstname), AllTag.ButtonOK, AllTag.ButtonRejectFriend+",Green", msgUpdateFriend, false, true, null);
				}
				break;
			case "INVITE":
				if (UiPopMsg.uiPopMsg != null) {
					UiPopMsg.uiPopMsg.popUiMsg(String.Empty, AllTag.FriendMsgCancelInvite.Replace("#name#", friend.lastname+friend.firstname), AllTag.ButtonOK, AllTag.ButtonCancel, msgUpdateFriend, false, false, null);
				}
				break;
			case "FRIEND":
				if (UiPopMsg.uiPopMsg != null) {
					UiPopMsg.uiPopMsg.popUiMsg(String.Empty, AllTag.FriendMsgCancel.Replace("#name#", friend.lastname+friend.firstname), AllTag.ButtonOK, AllTag.ButtonCancel, msgUpdateFriend, false, false, null);
				}
				break;
			case "RECOMMEND":
			case "REMOVE":
			case "SEARCH":
				if (UiPopMsg.uiPopMsg != null) {
					UiPopMsg.uiPopMsg.popUiMsg(String.Empty, AllTag.FriendMsgInvite.Replace("#name#", friend.lastname+friend.firstname), AllTag.ButtonOK, AllTag.ButtonCancel, msgUpdateFriend, false, false, null);
				}
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Popup answer handler: sel 1 answers the OK choice, sel 2 the second button. isUpdate turns
	/// true only when a change is sent to Save2DB, and only then are the local data and both menus
	/// refreshed.
	/// </summary>
	void msgUpdateFriend(int sel) {
		Friend friend = Friend.getFriendByID(UiMainRoom.nowUid);
		bool isUpdate = false;
		if (sel == 1) {
			int cntFriend = 0;
			switch(friend.state) {
			case "PENDING":
				cntFriend = Friend.getFriendCntByType("FRIEND");
				// Friend count at or over the limit, e.g. 50 friends with a maximum of 50. If the
				// limit cannot grow, a notice is shown; otherwise buying StorageFriends is offered
				// and the accept is not sent.
				if (cntFriend >= BaseParameters.GetMaxFriends()) {
					if (BaseParameters.isFriendFull()) {
						UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject, AllTag.ItemExtendFriendFull, AllTag.ButtonOK, null, null, false, false, null);
						return;
					} else {
						BaseStoreItem it = BaseStoreItem.getItemByTypeTypeId("ART", "StorageFriends");
						string s = AllTag.ItemMsgBuyContent;
						s = s.Replace("#name#", it.name);
						UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ItemMsgBuySubject, s, it.picture, it.currency+"_"+it.price, AllTag.ButtonCancel, null, ConfrimedAddStorage, 0f);
					}
				} else {
					isUpdate = true;

					Save2DB.updateFriend("friendAdd", friend.uid);
				}
				break;
			case "RECOMMEND":
			case "REMOVE":
			case "SEARCH":
				cntFriend = Friend.getFriendCntByType("FRIEND");
				if (cntFriend >= BaseParameters.GetMaxFriends()) {
					if (BaseParameters.isFriendFull()) {
						UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject, AllTag.ItemExtendFriendFull, AllTag.ButtonOK, null, null, false, false, null);
						return;
					} else {
						BaseStoreItem it = BaseStoreItem.getItemByTypeTypeId("ART", "StorageFriends");
						string s = AllTag.ItemMsgBuyContent;
						s = s.Replace("#name#", it.name);
						UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ItemMsgBuySubject, s, it.picture, it.currency+"_"+it.price, AllTag.ButtonCancel, null, ConfrimedAddStorage, 0f);
					}
				} else {
					int cntInvite = Friend.getFriendCntByType("INVITE");
					// Outgoing invites have their own cap, maxInvite, which also fills #num# in
					// the notice.
					if (cntInvite >= BaseParameters.maxInvite) {
						if (UiPopMsg.uiPopMsg != null) {
							UiPopMsg.uiPopMsg.popUiMsg(String.Empty, AllTag.FriendMsgInviteFull.Replace("#num#", (BaseParameters.maxInvite).ToString()), AllTag.ButtonOK, null, null, false, false, null);
						}
						return;
					} else {
						isUpdate = true;

						Save2DB.updateFriend("friendAdd", friend.uid);
					}
				}
				break;
			case "FRIEND":
				isUpdate = true;

				Save2DB.updateFriend("friendRemove", friend.uid);
				break;
			case "INVITE":
				isUpdate = true;

				Save2DB.updateFriend("friendCancelInvite", friend.uid);
				break;
			}

			if (isUpdate) {
				// Updates the local entry for this uid after the Save2DB call.
				Friend.updateFriend(friend.uid);
			}
		} else if (sel == 2) {
			switch(friend.state) {
			case "PENDING":
				isUpdate = true;

				// Rejecting a pending request drops the friend locally before the server is told.
				Friend.removeFriend(friend.uid);
				Save2DB.updateFriend("pendingRemove", friend.uid);
				break;
			}
		}

		if (isUpdate) {
			// UiMenu's button state is refreshed too when that menu exists.
			updateBtnState();

			if (UiMenu.uiMenu != null) {
				UiMenu.uiMenu.updateBtnState();
			}
		}
	}

	/// <summary>
	/// Buys the StorageFriends item offered from msgUpdateFriend. A Coin price is checked against
	/// gameCoin and a Gem price against enjoyCoin; any other currency does nothing. With enough
	/// funds, CaculateBuyResult applies the purchase and SaveStore records it; otherwise a popup
	/// offers the store through entryStore.
	/// </summary>
	void ConfrimedAddStorage(int sel) {
		if (sel == 1) {// confirm
			BaseStoreItem item = BaseStoreItem.getItemByTypeTypeId("ART", "StorageFriends");

			if (item != null) {
				switch(item.currency) {
				case "Coin":
					if (Player.myPlayer.gameCoin >= item.price) {
						StoreItem.CaculateBuyResult(item, 0);

						Save2DB.SaveStore("Storage", "tradeOk", 0, null, new BaseStoreItem[] { item } );
					} else {
						if (UiPopMsg.uiPopMsg != null) {
							UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoCoinSubject, AllTag.ItemMsgNoCoinContent, AllTag.ButtonOK, AllTag.ButtonCancel, entryStore, true, false, null);
						}
					}
					break;
				case "Gem":
					if (Player.myPlayer.enjoyCoin >= item.price) {
						StoreItem.CaculateBuyResult(item, 0);

						Save2DB.SaveStore("Storage", "tradeOk", 0, null, new BaseStoreItem[] { item } );
					} else {
						if (UiPopMsg.uiPopMsg != null) {
							UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent, AllTag.ButtonOK, AllTag.ButtonCancel, entryStore, true, false, null);
						}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// OK on the not-enough-funds popup opens the store on its AddGem page.
	/// </summary>
	void entryStore(int sel) {
		if (sel == 1) {
			UiStore.uiStore.OpenGui("AddGem", null, null, String.Empty);
		}
	}

	/// <summary>
	/// Closes the store window when one exists.
	/// </summary>
	void updateAfterStore() {
		if (UiStore.uiStore != null) {
			UiStore.uiStore.ClickClose();
		}
	}

	/// <summary>
	/// Opens the friend window on its FRIEND list if that window exists.
	/// </summary>
	void GotoFriend() {
		if (UiFriend.uiFriend != null) {
			UiFriend.uiFriend.openGui("FRIEND");
		}
	}
}
