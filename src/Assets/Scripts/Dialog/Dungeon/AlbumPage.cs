/*
 * Switches an album page tab between its selected and unselected looks.
 */
using UnityEngine;
using P31RestKit;
using pbGeneric;
using pb = global::Proto;

public class AlbumPage : MonoBehaviour {

	private UITexture Selected;
	private UILabel LabelPageName;
	
	void Start () {
	}
	
	void Update () {
	}
	public void SetSelected(bool isSelected)
	{
		// The child texture and label are looked up by name on the first call only and cached for
		// later calls.
		if (Selected == null) {
			Selected = EnjoyGameObject.GetComponent<UITexture> (this.gameObject, "Selected");
			LabelPageName = EnjoyGameObject.GetComponent<UILabel> (this.gameObject, "LabelPageName");
		}
				// Selected shows the highlight and uses a larger white label raised to y -10.
				// Unselected hides the highlight and uses a smaller brown label at y -15.
				if (isSelected) {
						Selected.enabled = true;
						LabelPageName.fontSize = 30;
						LabelPageName.color = Color.white;
						LabelPageName.transform.localPosition = new Vector3 (0, -10, 0);
				} else {
						Selected.enabled = false;
						LabelPageName.fontSize = 26;
						LabelPageName.color = new Color (0.32f, 0.27f, 0.13f);
						LabelPageName.transform.localPosition = new Vector3 (0, -15, 0);		
				}
	}
}
