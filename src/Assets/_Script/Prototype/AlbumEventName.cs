/*
 * One album row, which is either a chapter entry (baseEvent null) or a single story event. OpenGui
 * serves main-story rows and OpenGuiEvent serves gacha-event rows. Both pass the counts and open
 * state to SetItem, which fills the labels and wires the click only for opened rows. Clicking a
 * chapter asks UiAlbum to list its events. Clicking an event replays its story and returns to the
 * album through UiAlbum.CompletedTalk.
 */
using UnityEngine;

/// <summary>
/// 相簿的章節項目 (baseEvent為null, 點擊列出劇情) 或劇情項目 (點擊重看劇情)
/// </summary>
public class AlbumEventName : MonoBehaviour {
	private string id;				//章節項目: storyId; 劇情項目: 事件id
	private string chapter;
	private BaseEvent baseEvent;
	private bool isActive;			//活動(轉蛋)的劇情

	/// <summary>
	/// 主線: 章節或劇情
	/// </summary>
	public void OpenGui(int index, string id, string chapter, BaseEvent baseEvent)
	{
		isActive = false;
		int opened = 0;
		int total = 0;
		bool isOpened = true;
		// For a chapter row, opened and total count its events; for an event row, only whether it
		// is unlocked matters.
		if (baseEvent == null)
		{
			opened = Album.GetEventOpened(id, chapter);
			total = BaseEvent.SummaryChapterEvents(id, chapter, Album.arryAllEvents);
		}
		else
		{
			isOpened = Album.isEventOpened(baseEvent.storyId, baseEvent.id);
		}
		SetItem(index, id, chapter, baseEvent, opened, total, isOpened);
		if (baseEvent != null)
		{
			Album album = Album.GetAlbumById(baseEvent.storyId, baseEvent.id);
			// Status 1 marks an album entry the player has not yet viewed, and such an entry gets
			// the new icon.
			if (album != null && album.status == 1)
			{
				AddNewIcon(UiAlbum.uiAlbum != null ? UiAlbum.uiAlbum.prefebNewIcon : null);
			}
		}
	}

	/// <summary>
	/// 活動: 章節或劇情, countNum: 已開啟的劇情數
	/// </summary>
	public void OpenGuiEvent(int index, string id, string chapter, BaseEvent baseEvent, GameObject prefebNewIcon, int countNum)
	{
		isActive = true;
		int total = 0;
		if (baseEvent == null)
		{
			total = BaseGacha.SummaryChapterEvents(id, chapter);
		}
		// Gacha rows are always treated as opened, and the caller supplies the opened count.
		SetItem(index, id, chapter, baseEvent, countNum, total, true);
		Album album = (baseEvent != null) ? Album.GetAlbumByEventId(baseEvent.id) : null;
		if (album != null && album.status == 1)
		{
			AddNewIcon(prefebNewIcon);
		}
	}

	private void SetItem(int index, string id, string chapter, BaseEvent baseEvent, int opened, int total, bool isOpened)
	{
		this.id = id;
		this.chapter = chapter;
		this.baseEvent = baseEvent;
		name = "AlbumEventName_" + index;

		UILabel LabelName = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelName");
		UILabel LabelCount = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelCount");
		if (baseEvent == null)
		{
			if (LabelName != null) LabelName.text = chapter;
			if (LabelCount != null) LabelCount.text = opened + "/" + total;
		}
		else
		{
			if (LabelName != null)
			{
				// Locked events show "???". An opened event with sn "1-2" and storyName "Tea"
				// shows "1-2 Tea"; an empty sn adds no prefix.
				LabelName.text = isOpened ? ((baseEvent.sn != null && baseEvent.sn.Length > 0 ? baseEvent.sn + " " : string.Empty) + baseEvent.storyName) : "???";
			}
			if (LabelCount != null) LabelCount.text = string.Empty;
		}

		UIButton button = GetComponent<UIButton>();
		// Locked rows get no click handler, so they cannot be replayed.
		if (button != null && isOpened)
		{
			EventDelegate.Add(button.onClick, ClickItem);
		}
	}

	private void AddNewIcon(GameObject prefebNewIcon)
	{
		if (prefebNewIcon != null)
		{
			GameObject itemIcon = NGUITools.AddChild(gameObject, prefebNewIcon);
			itemIcon.name = "NewNum";
			itemIcon.transform.localPosition = new Vector3(250, 30, 0);
		}
	}

	void ClickItem()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
		if (baseEvent == null)
		{
			UiAlbum.uiAlbum.CreateEventList(id, chapter);
			return;
		}
		//重看劇情, 看完回到相簿 (UiAlbum.CompletedTalk)
		Album album = Album.GetAlbumByEventId(baseEvent.id);
		if (album != null && album.status == 1)
		{
			// Replaying a new entry moves its status from 1 to 10, so the status-1 check for the
			// new icon no longer matches it.
			album.status = 10;
		}
		UiAlbum.playEvent = baseEvent;
		UiAlbum.preLeveName = Application.loadedLevelName;
		string storyFile;
		// Gacha stories load from "Gacha/Story/<id>", and main stories load from
		// "<storyId>/<Global.StoryPath>/<id>".
		if (isActive)
		{
			storyFile = "Gacha/Story/" + baseEvent.id;
		}
		else
		{
			storyFile = baseEvent.storyId + "/" + Global.StoryPath + "/" + baseEvent.id;
		}
		UiTalk.CallStory(true, storyFile, UiAlbum.CompletedTalk, baseEvent.storyId, baseEvent.id, baseEvent.eventVer);
	}
}
