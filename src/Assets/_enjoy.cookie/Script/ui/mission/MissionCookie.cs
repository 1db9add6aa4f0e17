/*
 * Fills a cookie card from a cookie id and star count: it stores both values and loads the cookie
 * texture into the Picture child. When BaseRecipe.isSubspecies accepts the id, it hides the
 * MissionStar child and shows HappyCookie; otherwise it passes the star count to MissionStar and
 * hides HappyCookie.
 */
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/mission/Mission Cookie")]
public class MissionCookie : MonoBehaviour
{
	public string	cookieId;
	public int	star = 0;


	UIPanel		PanelCookies;

	void Start()
	{
	}

	void Update()
	{
	}

	public void OpenGui(string cookieId, int star)
	{
		Debug.Log("cookieId="+ cookieId + ",star=" + star);
		
		this.cookieId = cookieId;
		this.star = star;

		UITexture picture = EnjoyGameObject.GetComponent<UITexture>(gameObject, "Picture");
		picture.mainTexture = EnjoyAsset.GetTexture("Cookie", cookieId);

		MissionStar missionStar = EnjoyGameObject.GetComponent<MissionStar>(gameObject, "MissionStar");
		UITexture pHappyCookie = EnjoyGameObject.GetComponent<UITexture>(gameObject, "HappyCookie");
		if (BaseRecipe.isSubspecies(cookieId)) {
			if (missionStar != null) {
				missionStar.gameObject.SetActive(false);
			}
			pHappyCookie.gameObject.SetActive(true);
		} else {
			if (missionStar != null) {
				missionStar.OpenGui(star);
			}
			pHappyCookie.gameObject.SetActive(false);
		}
	}
}
