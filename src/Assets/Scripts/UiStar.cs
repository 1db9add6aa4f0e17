/*
 * Shows a rating of up to three stars, using child sprites found by name for the background, star
 * and temporary star in each slot. Each show method resets the slots with its own init first.
 * showPraise keeps the backgrounds and draws a fraction by clipping the partial star's panel.
 * showStar deletes the backgrounds and panels and centres whole stars.
 */
using UnityEngine;

public class UiStar : MonoBehaviour {

	string[] starBg = {"TextureStarBg1","TextureStarBg2","TextureStarBg3"};
	string[] starName = {"TextureStar1","TextureStar2","TextureStar3"};
	string[] starTempName = {"TextureTempStar1","TextureTempStar2","TextureTempStar3"};

	void Start () {
		
	}
	
	/// <summary>
	/// Places slots at x = (i-1)*size*1.1, so size 100 gives -110, 0 and 110. isRadian raises the
	/// middle slot by size/8 (integer division, so 100 gives 12). Star sprites are cleared and
	/// temporary stars destroyed.
	/// </summary>
	private void initStar(int size, bool isRadian) {
		
		UISprite yt = null;
		float heightGap = size/8;
		float height = size*0.8f;
		
		
		for (int i = 0; i < starBg.Length; i++) {
			yt = EnjoyGameObject.GetComponent<UISprite>(gameObject,starBg[i]);
			if( yt != null ) {
				if(i==1 && isRadian) {
					yt.transform.localPosition = new Vector2((i-1)*size*1.1f,heightGap);
				}else {
					yt.transform.localPosition = new Vector2((i-1)*size*1.1f,0);
				}
				yt.width=size;
				yt.height=(int)height;
			}
		}
		for (int i = 0; i < starName.Length; i++) {
			yt = EnjoyGameObject.GetComponent<UISprite>(gameObject,starName[i]);
			if(i==1 && isRadian) {
				yt.transform.localPosition = new Vector2((i-1)*size*1.1f,-height*0.5f+heightGap);
			}else {
				yt.transform.localPosition = new Vector2((i-1)*size*1.1f,-height*0.5f);
			}
			yt.width=size;
			yt.height=(int)height;
			yt.spriteName=string.Empty;
		}
		
		for (int i = 0; i < starTempName.Length; i++) {
			yt = EnjoyGameObject.GetComponent<UISprite>(gameObject,starTempName[i]);
			if( yt != null ) {
				NGUITools.Destroy(yt.gameObject);
			}
		}
	}

	/// <summary>
	/// Example with starCnt 2.5 and size 100: height is 80, stars 0 and 1 show full with clips
	/// 100x160, and star 2 shows "UI_ScoreGrowup" clipped to 0.5*160 = 80 high.
	/// </summary>
	public void showPraise(float starCnt, int size, bool isRadian = false) {
		initStar(size,isRadian);
		
		UISprite yt = null;
		UIPanel p = null;
		
		float height = size*0.8f;
		for (int i = 0; i < Mathf.Floor(starCnt); i++) {
			yt = EnjoyGameObject.GetComponent<UISprite>(gameObject,starName[i]);
			yt.spriteName="UI_Score";
			p = EnjoyGameObject.GetComponent<UIPanel>(gameObject,starName[i]);
			p.baseClipRegion = new Vector4(0f,0f,size,height*2);
		}
		
		if(starCnt - Mathf.Floor(starCnt)>0) {
			yt = EnjoyGameObject.GetComponent<UISprite>(gameObject,starName[Mathf.FloorToInt(starCnt)]);
			yt.spriteName="UI_ScoreGrowup";
			p = EnjoyGameObject.GetComponent<UIPanel>(gameObject,starName[Mathf.FloorToInt(starCnt)]);
			p.baseClipRegion = new Vector4(0f,0f,size,(starCnt - Mathf.Floor(starCnt))*height*2);
		}
	}
	
	/// <summary>
	/// Removes the backgrounds and each star's UIPanel, so clipping set by showPraise no longer
	/// applies.
	/// </summary>
	private void initIntStar(int size) {
		
		UISprite yt = null;
		
		float height = size*0.8f;
		
		for (int i = 0; i < starBg.Length; i++) {
			yt = EnjoyGameObject.GetComponent<UISprite>(gameObject,starBg[i]);
			NGUITools.Destroy(yt.gameObject);
		}
		
		for (int i = 0; i < starName.Length; i++) {
			yt = EnjoyGameObject.GetComponent<UISprite>(gameObject,starName[i]);
			yt.width=size;
			yt.height=(int)height;
			yt.spriteName=string.Empty;
			NGUITools.Destroy(EnjoyGameObject.GetComponent<UIPanel>(gameObject,starName[i]));
		}
		
		for (int i = 0; i < starTempName.Length; i++) {
			yt = EnjoyGameObject.GetComponent<UISprite>(gameObject,starTempName[i]);
			if( yt != null ) {
				NGUITools.Destroy(yt.gameObject);
			}
		}
	}
	
	/// <summary>
	/// startPos centres the row: 1 star gives 0, 2 give -size/2 (integer division), 3 give -size,
	/// and other counts keep 0. Three stars of size 100 sit at -110, 0 and 110.
	/// </summary>
	public void showStar(int starCnt, int size, bool isRadian = false) {
		initIntStar(size);
		
		UISprite yt = null;
		
		float startPos = 0;
		float heightGap = size/8;
		float height = size*0.8f;
		switch(starCnt){
		case 1:
			startPos = 0;
			break;
		case 2:
			startPos = -size/2;
			break;
		case 3:
			startPos = -size;
			break;
		}
		
		for (int i = 0; i < starCnt; i++) {
			yt = EnjoyGameObject.GetComponent<UISprite>(gameObject,starName[i]);
			if(i==1 && isRadian && starCnt==3) {
				yt.transform.localPosition = new Vector2((startPos+size*i)*1.1f,-height*0.5f+heightGap);
			}else {
				yt.transform.localPosition = new Vector2((startPos+size*i)*1.1f,-height*0.5f);
			}
			yt.spriteName="UI_Score";
		}
	}
}
