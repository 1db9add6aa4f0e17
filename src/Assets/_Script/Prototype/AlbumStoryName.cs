/*
 * One album row per story. It builds the title from the role's names, or falls back to the raw
 * storyId, and loads Ui/Album/<storyId> as the picture. It shows an opened/total count and adds a
 * new icon when Album reports unseen entries. A click asks UiAlbum to list the story's chapters.
 */
using UnityEngine;

/// <summary>
/// 相簿的故事(師傅)項目: 名稱, 已開啟的劇情數, 新的圖示; 點擊列出章節
/// </summary>
public class AlbumStoryName : MonoBehaviour {
	private string storyId;

	public void OpenGui(int index, string storyId, string pageType, GameObject prefebNewIcon)
	{
		this.storyId = storyId;
		name = "AlbumStoryName_" + index;

		UILabel LabelName = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelName");
		if (LabelName != null)
		{
			BaseRole role = BaseRole.GetRoleById(storyId);
			if (role != null)
			{
				// RankMassagePlayerName is a template whose #first# and #last# are replaced with
				// the role's first name and family name.
				LabelName.text = AllTag.RankMassagePlayerName.Replace("#first#", role.firstname).Replace("#last#", role.familyname);
			}
			else
			{
				LabelName.text = storyId;
			}
		}
		UITexture TextureStory = EnjoyGameObject.GetComponent<UITexture>(gameObject, "TextureStory");
		if (TextureStory != null)
		{
			TextureStory.mainTexture = Resources.Load("Ui/Album/" + storyId) as Texture2D;
		}

		//已開啟/全部
		int opened = 0;
		int total = 0;
		// For "main", total counts every album event with this storyId. For "active", storyId is
		// matched against each gacha event's chapter, and an event counts as opened when EPISODE
		// storage holds it. Any other pageType leaves the count at 0/0.
		switch (pageType)
		{
			case "main":
				opened = Album.SummaryEventsByStory(storyId);
				if (Album.arryAllEvents != null)
				{
					for (int i = 0; i < Album.arryAllEvents.Count; i++)
					{
						if (((BaseEvent)Album.arryAllEvents[i]).storyId == storyId) total++;
					}
				}
				break;
			case "active":
				if (BaseGacha.arryEvents != null)
				{
					for (int i = 0; i < BaseGacha.arryEvents.Count; i++)
					{
						BaseEvent item = (BaseEvent)BaseGacha.arryEvents[i];
						if (item.chapter == storyId)
						{
							total++;
							if (Storage.GetStorageCount("EPISODE", item.id) > 0) opened++;
						}
					}
				}
				break;
		}
		UILabel LabelCount = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelCount");
		if (LabelCount != null)
		{
			LabelCount.text = opened + "/" + total;
		}

		if (prefebNewIcon != null && Album.HasNewAlbumByStory(storyId))
		{
			GameObject itemIcon = NGUITools.AddChild(gameObject, prefebNewIcon);
			itemIcon.name = "NewNum";
			itemIcon.transform.localPosition = new Vector3(250, 40, 0);
		}

		UIButton button = GetComponent<UIButton>();
		if (button != null)
		{
			EventDelegate.Add(button.onClick, ClickStory);
		}
	}

	void ClickStory()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
		if (UiAlbum.uiAlbum != null)
		{
			UiAlbum.uiAlbum.CreateChapterName(storyId);
		}
	}
}
