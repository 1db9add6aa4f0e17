/*
 * Heading above the album's chapter list and event list, using the same title and picture rules as
 * a story row. The back button is shown and wired only for the event list, and it sends UiAlbum
 * back to the chapter list of the kept storyId.
 */
using UnityEngine;

/// <summary>
/// 相簿的故事標題: 章節列表與劇情列表的上方; 劇情列表時可返回章節列表
/// </summary>
public class AlbumStorySubject : MonoBehaviour {
	private string storyId;
	private bool isEventList;

	public void OpenGui(bool isEventList, string storyId, string pageNow)
	{
		this.storyId = storyId;
		this.isEventList = isEventList;

		UILabel LabelSubject = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelSubject");
		if (LabelSubject != null)
		{
			BaseRole role = BaseRole.GetRoleById(storyId);
			if (role != null)
			{
				LabelSubject.text = AllTag.RankMassagePlayerName.Replace("#first#", role.firstname).Replace("#last#", role.familyname);
			}
			else
			{
				LabelSubject.text = storyId;
			}
		}
		UITexture TextureStory = EnjoyGameObject.GetComponent<UITexture>(gameObject, "TextureStory");
		if (TextureStory != null)
		{
			TextureStory.mainTexture = Resources.Load("Ui/Album/" + storyId) as Texture2D;
		}

		UIButton BtnBack = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnBack");
		if (BtnBack != null)
		{
			BtnBack.gameObject.SetActive(isEventList);
			if (isEventList)
			{
				EventDelegate.Add(BtnBack.onClick, ClicBack);
			}
		}
	}

	/// <summary>
	/// 返回章節列表
	/// </summary>
	public void ClicBack()
	{
		// This method is public, so it checks that the heading is in event-list mode before going
		// back.
		if (!isEventList)
		{
			return;
		}
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1);
		if (UiAlbum.uiAlbum != null)
		{
			UiAlbum.uiAlbum.CreateChapterName(storyId);
		}
	}
}
