/*
 * Starts room story events and keeps the running one in the static roleEvent until its reward is
 * shown. HappenMasterEvent looks up the event by id, records it in BaseEvent's playing fields,
 * logs the start through Save2DB and opens the story through UiTalk. Events whose time begins with
 * 閒聊 are free; all others cost action points. StartShowEventReward later hands that event's
 * rewards to UiMission and clears it.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Sample Studio/ui/Ui Room Role Event")]
public class UiRoomRoleEvent : MonoBehaviour {

	/// <summary>
	/// Event most recently started; StartShowEventReward clears it after showing its reward.
	/// </summary>
	public static BaseEvent roleEvent;

	GameObject background;
	EnjoyParameters.OnCompletedWithIntager callback;

	// Update is called once per frame
	void Update () {

	}

	public static UiRoomRoleEvent roomRoleEvent = null;

	void Start() {
		roomRoleEvent = this;
	}

	/// <summary>
	/// Button names serve as event ids. The popup is closed and event checking resumed before the
	/// event starts.
	/// </summary>
	void ClickEvent() {
		ClickClose();

		UiRoom.isPauseEventCheck = false;
		
		HappenMasterEvent(UIButton.current.name);
	}
	
	void ClickClose() {
		if (background != null) {
			NGUITools.Destroy(background);
		}
		background = null;

		UiRoom.isPauseEventCheck = false;
	}

	/// <summary>
	/// Pops the GUI.
	/// </summary>
	/// <param name="arryEvents">Arry events.</param>
	public static void PopGui(ArrayList arryEvents) {
		if (roomRoleEvent != null)
			roomRoleEvent.SendMessage("OpenGui", arryEvents);
	}

	/// <summary>
	/// Happens the master event.
	/// </summary>
	/// <param name="eventid">Eventid.</param>
	public static void HappenMasterEvent(string eventid) {
		BaseEvent e = BaseEvent.GetEventById(eventid, null);
		if (e != null) {
			if (e.time.StartsWith("閒聊")) {
				UiRoom.fromWhere = UiRoom.FromWhere.FromTalk;
				if (UiTalk.uiTalk != null) {
					UiTalk.uiTalk.Command_EndEvent();
				}
				roleEvent = e;

				UiRoom.SaveMainRolePos(false);

				//讓其他地方紀錄劇情的ID號碼用
				BaseEvent.PlayingEventId = e.id;
				// -1 marks that no choice has been made yet; both fields are set before PlayEvent
				// reads them.
				BaseEvent.PlayingEventSelection = -1;

				UiTalk.AffetrTalkLove = 0;

				Save2DB.PlayEvent(BaseEvent.PlayingEventId, BaseEvent.PlayingEventSelection, "start", 0, null);
				UiTalk.CallStory(true, Player.myPlayer.storyId+"/"+Global.StoryPath+"/"+e.id, null, Player.myPlayer.storyId, e.id, e.eventVer);
			} else {
				// The cost is deducted before the story opens, e.g. 5 points and a cost of 3 leave
				// 2.
				if (Player.myPlayer.actionPoint >= BaseParameters.actionPointStory) {
					UiRoom.fromWhere = UiRoom.FromWhere.FromTalk;

					Player.myPlayer.AddActionPoint(-BaseParameters.actionPointStory, true);
					roleEvent = e;

					UiRoom.SaveMainRolePos(false);
					
					//讓其他地方紀錄劇情的ID號碼用
					BaseEvent.PlayingEventId = e.id;
					BaseEvent.PlayingEventSelection = -1;
					
					UiTalk.AffetrTalkLove = 0;
					
					Save2DB.PlayEvent(BaseEvent.PlayingEventId, BaseEvent.PlayingEventSelection, "start", 0, null);
					UiTalk.CallStory(true, Player.myPlayer.storyId+"/"+Global.StoryPath+"/"+e.id, null, Player.myPlayer.storyId, e.id, e.eventVer);
				} else {
					if (UiPopMsg.uiPopMsg != null) {
						// Without enough points, ConfirmUseItem handles the answer.
						UiPopMsg.uiPopMsg.popUiMsg(AllTag.MasterMsgNoApSubject, AllTag.MasterMsgNoApContent, AllTag.ButtonOK, AllTag.ButtonCancel, ConfirmUseItem, false, false, null);
					}
				}
			}
		} else {
			Debug.LogWarning("PopEventList找不到事件"+eventid);
		}
	}
	
	/// <summary>
	/// sel 1 opens the store in Use mode with the player's masters; sel 2 resumes event checking.
	/// </summary>
	static void ConfirmUseItem(int sel) {
		switch(sel) {
		case 1:
			UiStore.uiStore.OpenGui("Use", Player.myPlayer.arryMasters, null, string.Empty);
			break;
		case 2:
			UiRoom.isPauseEventCheck = false;
			break;
		}
	}

	/// <summary>
	/// Starts the show event reward.
	/// </summary>
	public static void StartShowEventReward() {
		if ((UiMission.uiMission != null) && (roleEvent != null)) {
			Debug.Log("開始顯示事件獎勵StartShowEventReward");
			// roleEvent is cleared right after, so each reward is shown only once.
			UiMission.uiMission.StartShowReward(1, roleEvent.arryReward, false);
			roleEvent = null;
		}
	}
}
