/*
 * A selectable cookie cell for the submit screen that shows picture, stars and the recipe score.
 * Clicks toggle the highlight and report it to UiStorageSubmit. A new selection is refused once
 * that screen reports it is full.
 */
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/storage/Storage Cookie")]
public class StorageSubmit : MonoBehaviour {
	public string cookieId;    //cid//
	public int star; 	 //食谱星级//
	UISprite Selected;
	
	// Use this for initialization
	void Start () {
		UIButton btn = GetComponent<UIButton>();
		EventDelegate.Add(btn.onClick, ClickCookie);
		Selected = EnjoyGameObject.GetComponent<UISprite>( gameObject, "Selected");
		Selected.gameObject.SetActive(false);
	}

	public void OpenGui( BaseRecipeSubmit recipe, string cookieId, int star)
	{
		this.cookieId = cookieId;
		this.star = star;
		// Unlike the storage cell, the shown value is the score as given, with no star bonus.
		int score = recipe.score;

		UITexture tex = EnjoyGameObject.GetComponent<UITexture>( gameObject, "Picture");
		tex.mainTexture = EnjoyAsset.GetTexture("Cookie", cookieId);
		MissionStar ms = EnjoyGameObject.GetComponent<MissionStar>(gameObject, "MissionStar");
		UITexture tex_happycookie = EnjoyGameObject.GetComponent<UITexture>(gameObject, "HappyCookie");
		if(  !recipe.isSubRecipe()){
			if( ms!=null ) ms.OpenGui( star);
			tex_happycookie.gameObject.SetActive( false);
		}else { //下位饼干//
			if(  ms!= null ) ms.gameObject.SetActive( false);
			tex_happycookie.gameObject.SetActive( true);
		}
		//cn//
		UILabel cookieCN = EnjoyGameObject.GetComponent<UILabel>( gameObject, "LabelSellCoin");
		cookieCN.text = score.ToString();
	}
	
	void ClickCookie()
	{
		EnjoySound.AddSound( EnjoySound.SoundType.SoundUi , "SP_UI_Generic_button" ,1, null, true, 0f);
		// Only new selections are blocked when full; deselecting always passes.
		if (UiStorageSubmit.uiStorageSubmit != null && (!IsSelected()) && UiStorageSubmit.uiStorageSubmit.checkIsFull()==true) return;
		SetSelected( !IsSelected());
	}

	public bool IsSelected()
	{
		if( Selected!= null) return Selected.gameObject.activeSelf;
		return false;
	}

	public void SetSelected( bool isSel)
	{
		// UiStorageSubmit hears only real changes, so its count stays in step with the highlights.
		if( isSel != IsSelected())
		{
			UiStorageSubmit.uiStorageSubmit.SelecteCookie( isSel, cookieId, star);
			Selected.gameObject.SetActive( isSel);
		}
	}
}
