/*
 * Drives one dialogue choice button. SetSelection fills its text, SetGoToLabel stores its id,
 * target label and love value, and AddButtonEvent wires the click. A click highlights the button,
 * asks UiTalk to disable every choice, and may record the choice for the playing event. After one
 * second it has UiTalk destroy the choices and jump to the stored label.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Enjoy Cookie/ui/talk/Talk Selection")]
public class TalkSelection : MonoBehaviour
{
	private int selectionId;
	private string gotoLabel;
	private UITexture txtSelect;
	private UILabel labelSelection;
	private int love;
	
	void Start ()
	{
		txtSelect = EnjoyGameObject.GetComponent<UITexture>( gameObject, "TalkSelect");
		if( txtSelect != null )
		{
			txtSelect.enabled = false;
		}
	}
	
	void Update ()
	{
	}
	
	/// <summary>
	/// This must run before the click, because the delayed jump uses gotoLabel and the saved record
	/// uses selectionId and love.
	/// </summary>
	public void SetGoToLabel(int i , string labelName , int love)
	{
		selectionId = i;
		gotoLabel = labelName;
		this.love = love;
	}
	
	public void SetSelection(string text)
	{
		labelSelection = EnjoyGameObject.GetComponent<UILabel>( gameObject, "LabelSelection");
		if( labelSelection != null)
		{
			labelSelection.text = text;
		}
	}
	
	void ClickSelection()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Generic_button" , 1 , null , true , 0 );
		
		UIButton normal = EnjoyGameObject.GetComponent<UIButton>( gameObject, "TalkNormal");
		if( normal != null)
        {
            normal.enabled = false;
		}
		
		UITexture select = EnjoyGameObject.GetComponent<UITexture>( gameObject, "TalkSelect");
		if( select != null)
        {
            select.enabled = true;
		}
		
		UITexture back = EnjoyGameObject.GetComponent<UITexture>( gameObject, "TalkNormal");
		if( back != null)
        {
            back.enabled = true;
		}
		
		// labelSelection is assigned only in SetSelection, so the highlight depends on that call
		// having run first.
		labelSelection.color = Color.yellow;
		
		if( select != null)
        {
            select.enabled = true;
		}
		
		UiTalk.uiTalk.DisableSelection();
	
		// The choice is saved only when no album event is set, the story, event and playing ids
		// are present, and this id differs from the stored selection. Clicking the same choice
		// again therefore saves nothing.
		if(UiAlbum.playEvent == null && 
			UiTalk.storyId != null && 
			UiTalk.eventId != null &&
			BaseEvent.PlayingEventId != null &&
			BaseEvent.PlayingEventId.Length > 0 &&
			BaseEvent.PlayingEventSelection != selectionId)
		{
			BaseEvent.PlayingEventSelection = selectionId;
			UiTalk.AffetrTalkLove = love;
			
			Album album = Album.GetAlbumByEventId(BaseEvent.PlayingEventId);
			if(album != null)
            {
                album.selections = BaseEvent.PlayingEventSelection;
            }

			Save2DB.PlayEvent(BaseEvent.PlayingEventId, BaseEvent.PlayingEventSelection , "choice" , love , null);
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Generic_button" , 1 , null , true , 0 );

		}
		// The 1000 ms becomes one second in the coroutine, which leaves the highlight visible
		// before the choices are removed.
		StartCoroutine (WaitForGotoLabel(1000));
	}
	
	/// <summary>
	/// Turns off the button's collider so it stops taking clicks. If the "TalkNormal" button is not
	/// found, btn is null and the GetComponent call throws.
	/// </summary>
	public void DisableButton()
	{
		UIButton btn = EnjoyGameObject.GetComponent<UIButton>( gameObject, "TalkNormal");
		BoxCollider box = btn.GetComponent<BoxCollider>();
		if(box != null)
			box.enabled = false;
	}
	
	IEnumerator WaitForGotoLabel(int time)
	{
        yield return new WaitForSeconds ( time / 1000f);
		UiTalk.uiTalk.DestroySelection();
        UiTalk.uiTalk.GotoLabel(gotoLabel);
	}
	
	public void AddButtonEvent()
	{
		UIButton btn = EnjoyGameObject.GetComponent<UIButton>( gameObject, "TalkNormal");
		if( btn != null)
		{
			// The true argument registers the handler as one-shot, so it is removed after its
			// first call.
			EventDelegate.Add (btn.onClick, ClickSelection, true);
		}
	}
}
