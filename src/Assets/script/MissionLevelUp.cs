/*
 * Popup that lists the unfinished missions blocking a level-up and lets the player pay to skip
 * them. OpenGui prices the skip from the store's MissionFinish ticket. ClickLevelUp checks funds,
 * deducts them and marks the listed missions Rewarded. It then closes itself and, if the mission
 * window still shows the same mission, submits it as a paid or plain level-up.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 升級任務: 列出升級前還沒完成的任務, 付費(每個任務一張任務完成券的價格)略過後升級
/// </summary>
[AddComponentMenu("Enjoy Cookie/ui/mission/Mission Level Up")]
public class MissionLevelUp : MonoBehaviour {

	private BaseMission baseMission;
	private ArrayList arryOverMissions;
	private string currency = "Gem";
	private int price = 0;

	public void OpenGui(BaseMission bm, ArrayList arryMissions)
	{
		baseMission = bm;
		arryOverMissions = arryMissions;

		//要略過的任務數: 沒完成的任務, 加上升級任務本身還沒達成
		int overCount = (arryMissions != null) ? arryMissions.Count : 0;
		if (bm.progressShow < bm.progressTotal)
		{
			overCount++;
		}
		BaseStoreItem finishItem = BaseStoreItem.getItemByTypeTypeId("ART", "MissionFinish", 1);
		if (finishItem != null)
		{
			currency = finishItem.currency;
			price = finishItem.price * overCount;
		}

		UILabel LabelSubject = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelSubject");
		if (LabelSubject != null)
		{
			LabelSubject.text = AllTag.MissionMsgLeveUpSubject;
		}
		string content = AllTag.MissionMsgLeveUpContent;
		if (arryMissions != null)
		{
			for (int i = 0; i < arryMissions.Count; i++)
			{
				content += "\n" + ((BaseMission)arryMissions[i]).missionName;
			}
		}
		UILabel LabelContent = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelContent");
		if (LabelContent != null)
		{
			LabelContent.text = content;
		}
		UILabel LabelPrice = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelPrice");
		if (LabelPrice != null)
		{
			LabelPrice.text = price.ToString();
		}

		UIButton BtnLevelUp = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnLevelUp");
		if (BtnLevelUp != null)
		{
			EventDelegate.Add(BtnLevelUp.onClick, ClickLevelUp);
			UILabel LabelInfo = EnjoyGameObject.GetComponent<UILabel>(BtnLevelUp.gameObject, "LabelInfo");
			if (LabelInfo != null)
			{
				LabelInfo.text = AllTag.MissionButtonLevelUp;
			}
		}
		UIButton BtnClose = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnClose");
		if (BtnClose != null)
		{
			EventDelegate.Add(BtnClose.onClick, ClickClose);
		}
		// This escape handler is removed in ClickLevelUp and in ClickClose before the window is
		// destroyed. The not-enough branch leaves it in place, because the window stays open.
		EnjoyEscape.addEscapeEvent(ClickClose);
	}

	void ClickLevelUp()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
		// A zero price skips both the funds check and the deduction.
		if (price > 0 && !Player.myPlayer.IsEnoughPrice(currency, price))
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
			// EntryStore opens the gem store when the popup reports sel 1.
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent, AllTag.ButtonOK, AllTag.ButtonCancel, EntryStore, true);
			return;
		}
		EnjoyEscape.eventRemove();
		if (price > 0)
		{
			Player.myPlayer.UpdatePlayerCoin(currency, -price);
		}
		//略過的任務標為已領獎
		if (arryOverMissions != null)
		{
			for (int i = 0; i < arryOverMissions.Count; i++)
			{
				BaseMission bm = (BaseMission)arryOverMissions[i];
				bm.status = BaseMission.MISSION_STATUS.Rewarded;
			}
		}
		NGUITools.Destroy(gameObject);
		// MissionContent.baseMission is compared after the destroy call. The submit happens only
		// when the mission window still shows the mission this popup was opened for.
		if (UiMission.uiMission != null && UiMission.uiMission.missionContent != null && MissionContent.baseMission == baseMission)
		{
			if (price > 0)
			{
				UiMission.uiMission.missionContent.SubmitMission("MissionFinish_Gem", -price);
			}
			else
			{
				UiMission.uiMission.missionContent.SubmitMission("levelUp");
			}
		}
	}

	private void EntryStore(int sel)
	{
		if (sel == 1 && UiStore.uiStore != null)
		{
			UiStore.uiStore.OpenGui("AddGem", null, null, string.Empty);
		}
	}

	void ClickClose()
	{
		EnjoyEscape.eventRemove();
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
		NGUITools.Destroy(gameObject);
	}
}
