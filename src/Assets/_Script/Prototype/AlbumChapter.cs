/*
 * Shows the chapter title above the album's event list. When there are several chapters, previous
 * and next buttons ask UiAlbum to rebuild the list from the remembered story and chapter, with a
 * step of -1 or +1.
 */
using UnityEngine;

/// <summary>
/// 劇情列表上方的章節名稱, 有多個章節時可切換上一章/下一章
/// </summary>
public class AlbumChapter : MonoBehaviour {
	private string storyId;
	private string chapter;

	public void OpenGui(string storyId, string chapter, bool isMultiChapter, string pageNow)
	{
		// storyId and chapter are kept so that the click handlers can pass them back to
		// UiAlbum.CreateEventList.
		this.storyId = storyId;
		this.chapter = chapter;

		UILabel LabelChapter = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelChapter");
		if (LabelChapter != null)
		{
			LabelChapter.text = chapter;
		}

		UIButton BtnPrev = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnPrev");
		UIButton BtnNext = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnNext");
		if (BtnPrev != null)
		{
			BtnPrev.gameObject.SetActive(isMultiChapter);
			EventDelegate.Add(BtnPrev.onClick, ClickPrev);
		}
		if (BtnNext != null)
		{
			BtnNext.gameObject.SetActive(isMultiChapter);
			EventDelegate.Add(BtnNext.onClick, ClickNext);
		}
	}

	void ClickPrev()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
		UiAlbum.uiAlbum.CreateEventList(storyId, chapter, -1);
	}

	void ClickNext()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
		UiAlbum.uiAlbum.CreateEventList(storyId, chapter, 1);
	}
}
