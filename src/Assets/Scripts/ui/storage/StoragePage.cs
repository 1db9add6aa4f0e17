/*
 * A tab in the storage screen whose look depends on the page name passed to OpenGui. The name
 * selects a label tab (all, sub, material group), a star-count tab, or else a cookie id whose
 * picture is shown. SetSelected then switches the tab between its active and idle styles.
 */
using UnityEngine;
using System;

[AddComponentMenu("Enjoy Cookie/ui/storage/Storage Page")]
public class StoragePage : MonoBehaviour {
	UITexture Selected;
	UILabel LabelAll;
	BoxCollider box;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OpenGui( string pageName)
	{
		// Renames the GameObject to the page name.
		name = pageName;
		// The lookups run once; OpenGui must run before SetSelected, which uses both.
		if( Selected==null)
		{
			Selected = EnjoyGameObject.GetComponent<UITexture>(gameObject, "Selected");
			box = GetComponent<BoxCollider>();
		}
		
		
		Selected.gameObject.SetActive (false);
		if( pageName =="PageAll" ){
			LabelAll = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelAll");
			LabelAll.text = AllTag.StoragePageAll;
		}else if( pageName =="PageSub" ){
			LabelAll = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelAll");
			LabelAll.text = AllTag.StoragePageSubspecies;
		}else if( pageName.StartsWith("PageStar") ){
			// "PageStar1" gives 1, so the loop removes Star2 and Star3; "PageStar3" removes none.
			int star = int.Parse( pageName.Substring("PageStar".Length));
			UITexture[] star3 = new UITexture[3];
			star3[0] = EnjoyGameObject.GetComponent<UITexture>(gameObject, "Star1");
			star3[1] = EnjoyGameObject.GetComponent<UITexture>(gameObject, "Star2");
			star3[2] = EnjoyGameObject.GetComponent<UITexture>(gameObject, "Star3");
			for(int i=star; i<3; i++)
			{
				NGUITools.Destroy( star3[i].gameObject);
			}
		}else if( pageName.StartsWith("PageMaterial") ){
			int groupId = int.Parse( pageName.Substring("PageMaterial".Length));
			LabelAll = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelAll");
			LabelAll.text = AllTag.GetGroupNameById( groupId);
		}else{
			string cookieId = pageName;
			UITexture tex = EnjoyGameObject.GetComponent<UITexture>( gameObject, "Cookie");
			tex.mainTexture = EnjoyAsset.GetTexture( "Cookie", cookieId);
		}
	}

	public void SetSelected(bool isSelected)
	{
		if( isSelected)
		{
			Selected.gameObject.SetActive( true);
			// Turning the collider off keeps the active tab from being clicked again.
			box.enabled = false;
			// Star and cookie tabs never look up LabelAll, so it stays unset for them.
			if( LabelAll!=null)
			{
				LabelAll.fontSize = 30;
				LabelAll.color = Color.white;
				LabelAll.transform.localPosition = new Vector3(0,-10,0);
			}
		}else{
			Selected.gameObject.SetActive( false);
			box.enabled = true;
			if( LabelAll!=null)
			{
				LabelAll.fontSize = 26;
				LabelAll.color = new Color( 0.32f, 0.27f, 0.13f);
				LabelAll.transform.localPosition = new Vector3(0,-15,0);
			}
		}
	}
}
