/*
 * A selectable cookie cell in the storage list that shows the cookie's picture, star rating and
 * sell price. Clicking it toggles a highlight and reports the change to the shared UiStorage.
 */
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/storage/Storage Cookie")]
public class StorageCookie : MonoBehaviour {
	public string cookieId;    //cid//
	public int star; 	 //食谱星级//
	UISprite Selected;
	
	void Start()
	{
		UIButton btn = GetComponent<UIButton>();
		EventDelegate.Add(btn.onClick, ClickCookie);
		Selected = EnjoyGameObject.GetComponent<UISprite>( gameObject, "Selected");
		Selected.gameObject.SetActive(false);
	}

	void Update()
	{
		
	}

	public void OpenGui( BaseRecipe recipe, string cookieId, int star)
	{
		this.cookieId = cookieId;
		this.star = star;
		// Sub recipes keep the base coin value.
		int coin = recipe.getCoin;

		UITexture tex = EnjoyGameObject.GetComponent<UITexture>( gameObject, "Picture");
		tex.mainTexture = EnjoyAsset.GetTexture("Cookie", cookieId);
		MissionStar ms = EnjoyGameObject.GetComponent<MissionStar>(gameObject, "MissionStar");
		UITexture tex_happycookie = EnjoyGameObject.GetComponent<UITexture>(gameObject, "HappyCookie");
		if(  !recipe.isSubRecipe()){
			// Adds 10% per star, truncated: base 15 with 1 star gives 15 + (int)1.5 = 16; base 100
			// with 3 stars gives 130.
			coin = recipe.getCoin + (int)( ((float)recipe.getCoin )* (float)star *0.1f);
			if ( ms != null ) ms.OpenGui( star );
			tex_happycookie.gameObject.SetActive( false);
		}else { //下位饼干//
			if(  ms != null ) ms.gameObject.SetActive( false);	
			tex_happycookie.gameObject.SetActive( true);
		}

		//cn//
		UILabel cookieCN = EnjoyGameObject.GetComponent<UILabel>( gameObject, "LabelSellCoin");
		cookieCN.text = coin.ToString();
	}
	
	void ClickCookie()
	{
		EnjoySound.AddSound( EnjoySound.SoundType.SoundUi , "SP_UI_Generic_button" ,1, null, true, 0f);
		SetSelected( !IsSelected());
	}

	public bool IsSelected()
	{
		// The highlight's active flag is the only selection state; before Start finds it, this
		// reports false.
		if( Selected!= null) return Selected.gameObject.activeSelf;
		return false;
	}

	public void SetSelected( bool isSel)
	{
		// UiStorage is told only on a real change, so repeated calls with the same value do not
		// count a cookie twice.
		if( isSel != IsSelected())
		{
			UiStorage.uiStorage.SelecteCookie( isSel, cookieId, star);
			Selected.gameObject.SetActive( isSel);
		}
	}

}
