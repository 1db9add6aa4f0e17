/*
 * Shows a role's mood as a number and as a clipped bar that follows the role on screen, and
 * handles taps on the mood icon. OpenGui must run first: it stores the role, derives roleid, finds
 * the child widgets and wires the click. A tap reports that mood is full, offers mood items from
 * storage, or offers the store. Each popup sets UiRoom.isPauseEventCheck, and its callback clears
 * it.
 */
using UnityEngine;
using System.Collections;

public class MasterMood: MonoBehaviour {
	private RoleSD rolesd;
	private UIPanel PanelProgress;
	private UILabel LabelMood;
	private string roleid;
	/// <summary>
	/// Bar width at a mood of 100; the bar scales linearly from it.
	/// </summary>
	private float totalLeng = 278.0f;
	// Use this for initialization
	public void OpenGui(RoleSD role){
		rolesd = role;
		// Drops the last two characters of the id, e.g. "abc01" becomes "abc"; an id shorter than
		// two characters throws here.
		roleid = role.roleId.Substring(0,role.roleId.Length - 2);
		LabelMood = EnjoyGameObject.GetComponent<UILabel> (gameObject, "LabelMood");
		PanelProgress = EnjoyGameObject.GetComponent<UIPanel>(gameObject,"ProgressFront");
		RefreshMood ();
		// x is scaled by 100 and y by 6 from the role's local position; Update repeats this every
		// frame so the bar tracks the role.
		this.transform.localPosition = new Vector3 (rolesd.transform.localPosition.x * 100, rolesd.transform.localPosition.y * 6f, 0f);
		UIButton btn = EnjoyGameObject.GetComponent<UIButton> (gameObject, "MoodIcon");
		if (btn != null) {
			EventDelegate.Add(btn.onClick, ClickFillMood);
		}
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (rolesd != null) {
			this.transform.localPosition = new Vector3 (rolesd.transform.localPosition.x * 100f, rolesd.transform.localPosition.y * 6f, 0f);
		}
	}
	public void RefreshMood(){
		int songCount = Storage.GetStorageCount ("MOOD", roleid);
		// A stored count of zero or less is shown as the town's initial mood.
		if (songCount <= 0) {
			songCount = BaseParameters.townInitalMood;
		}
		float progressLeng = 1f;
		if (songCount > 0) {
			// Example: a mood of 50 gives 50 * 278 / 100 = 139 units wide. The 1f default survives
			// only if the initial mood is also not positive.
			progressLeng = songCount * totalLeng / 100f;
		}
		if(LabelMood != null){
			LabelMood.text = songCount.ToString();
		}
		if(PanelProgress != null){
			PanelProgress.baseClipRegion = new Vector4(0f, 0f, progressLeng, 50f);
		}
		
	}

	void ClickFillMood(){
		int songCount = Storage.GetStorageCount ("MOOD", roleid);
		if (songCount <= 0) {
			songCount = BaseParameters.townInitalMood;
		}
		// Uses the same fallback as RefreshMood, so any mood at or above the initial value counts
		// as full and no item is offered.
		if (songCount >= BaseParameters.townInitalMood) {
			UiRoom.isPauseEventCheck = true;
            string personName = string.Empty;
            BaseRole role = BaseRole.GetRoleById(roleid);
            if (role != null)
            {
                personName = role.title;
            }
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
            UiPopMsg.uiPopMsg.popUiMsg(AllTag.MeetingMsgFullMoodSubject.Replace("#name#", personName), AllTag.MeetingMsgFullMoodContent, AllTag.ButtonOK, null, ConfrimFullMood, false, false, null);
		} else {
			ArrayList useArt = Storage.GetArtByType("MOOD");
			if(useArt != null && useArt.Count > 0){
				// If the use dialog is absent, the tap does nothing and the pause flag stays
				// unset.
				if(UiUseMsg.uiUseMsg != null){
					UiRoom.isPauseEventCheck = true;
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
					UiUseMsg.uiUseMsg.PopUseAsk(AllTag.ItemMsgUse, useArt,AllTag.ItemButtonUse, AllTag.ButtonCancel, ConfrimUseMood,roleid);
				}
			}else{
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
				UiRoom.isPauseEventCheck = true;
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.MeetingMsgNoMoodSubject, AllTag.MeetingMsgNoMoodContent, AllTag.ButtonOK, AllTag.ButtonCancel, EntryStoreMood, false, false, null);
			}
		}
	}
	void EntryStoreMood (int sel){
		if(sel == 1){
			if(UiStore.uiStore != null){
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
				// RefreshMood is passed as the store's callback so the bar updates after a
				// purchase.
				UiStore.uiStore.OpenGui("MOOD", Player.myPlayer.arryMasters,RefreshMood,string.Empty);
			}
		}
		UiRoom.isPauseEventCheck = false;
	}

	void ConfrimUseMood(int sel){
		if (sel == 1) {
			// Refreshes first, then reads the new count for the mood effect shown on the town.
			RefreshMood();
			if(UiTown.uiTown != null){
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SPMini_SFX_CakePrince_rose", 1, null, true, 0f);
				int songCount = Storage.GetStorageCount ("MOOD", roleid);
				UiTown.uiTown.AddMyRoleEffect("mood_" + roleid, songCount, false);
			}
		}
		UiRoom.isPauseEventCheck = false;
	}
	void ConfrimFullMood(int sel){
		UiRoom.isPauseEventCheck = false;
	}
}
