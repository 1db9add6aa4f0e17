/*
 * Delivery window for missions that require cookies. OpenGui walks the mission's RECIPE and
 * SUBSPECIES requirements. For each one, SelectCookies picks stock from COOKIE storage into
 * arryCookies, lowest allowed star first, and isEnough becomes false if any requirement falls
 * short. The picks are laid out as cookie icons. ClickButton hands the selection to the mission
 * window's SubmitMission, or shows a warning when stock is short. The static uiMissionSubmit
 * points at the live window and is cleared on close or destroy.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 繳交甜點的任務: 從庫存選出要繳交的甜點(星等低的先), 按下交貨後完成任務
/// </summary>
[AddComponentMenu("Enjoy Cookie/ui/mission/Mission Submit")]
public class MissionSubmit : MonoBehaviour {
	public static MissionSubmit uiMissionSubmit;

	public GameObject prefebCookie;		//甜點 (MissionCookie)

	private string submitType;
	private ArrayList arryCookies;		//BaseParameters.CookieSummary
	private bool isEnough;

	void Awake()
	{
		uiMissionSubmit = this;
	}

	void OnDestroy()
	{
		if (uiMissionSubmit == this)
		{
			uiMissionSubmit = null;
		}
	}

	public void OpenGui(BaseMission bm, string type)
	{
		submitType = type;
		arryCookies = new ArrayList();
		isEnough = true;

		if (bm.arryRequire != null)
		{
			for (int i = 0; i < bm.arryRequire.Length; i++)
			{
				BaseMission.MissionRequire require = bm.arryRequire[i];
				if (require.rule == "RECIPE" || require.rule == "SUBSPECIES")
				{
					string recipeId = bm.GetRequireType(require);
					int star = 0;
					// The requirement id is read as the minimum star; text that does not parse
					// leaves 0.
					int.TryParse(bm.GetRequireId(require), out star);
					// For SUBSPECIES on a base recipe, ids of the form "<recipeId>-..." also
					// count. If recipeId is itself a subspecies, only exact matches count.
					bool isSubOfRecipe = (require.rule == "SUBSPECIES" && !BaseRecipe.isSubspecies(recipeId));
					if (SelectCookies(recipeId, star, isSubOfRecipe, require.requireValue) < require.requireValue)
					{
						isEnough = false;
					}
				}
			}
		}

		UILabel LabelSubject = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelSubject");
		if (LabelSubject != null)
		{
			LabelSubject.text = AllTag.MissionSubmitSelected;
		}
		UIButton BtnSubmit = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnSubmit");
		if (BtnSubmit != null)
		{
			BtnSubmit.name = "BtnSubmit";
			EventDelegate.Add(BtnSubmit.onClick, ClickButton);
			UILabel LabelSubmit = EnjoyGameObject.GetComponent<UILabel>(BtnSubmit.gameObject, "LabelInfo");
			if (LabelSubmit != null)
			{
				LabelSubmit.text = AllTag.MissionButtonSubmit;
			}
		}
		UIButton BtnClose = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnClose");
		if (BtnClose != null)
		{
			EventDelegate.Add(BtnClose.onClick, ClickClose);
		}
		EnjoyEscape.addEscapeEvent(ClickClose);

		//要繳交的甜點
		for (int i = 0; i < arryCookies.Count; i++)
		{
			BaseParameters.CookieSummary summary = (BaseParameters.CookieSummary)arryCookies[i];
			if (prefebCookie != null)
			{
				GameObject obj = NGUITools.AddChild(gameObject, prefebCookie);
				// Icons sit four per row, 120 apart across and 130 apart down, so index 5 lands at
				// (-60, -70).
				obj.transform.localPosition = new Vector3(-180 + (i % 4) * 120, 60 - (i / 4) * 130, 0);
				obj.GetComponent<MissionCookie>().OpenGui(summary.cookieId, summary.star);
				UILabel LabelCnt = EnjoyGameObject.GetComponent<UILabel>(obj, "LabelCnt");
				if (LabelCnt != null)
				{
					LabelCnt.text = "x" + summary.count;
				}
			}
		}
	}

	//庫存中選出甜點, 傳回選到的數量
	private int SelectCookies(string recipeId, int star, bool isSubOfRecipe, int need)
	{
		int selected = 0;
		ArrayList arryStrg = Storage.GetStrgByType("COOKIE");
		// Stars are tried from the minimum up to 3, so lower-star cookies are used first, and the
		// loop stops once need is met.
		for (int s = star; s <= 3 && selected < need; s++)
		{
			for (int i = 0; i < arryStrg.Count && selected < need; i++)
			{
				Storage st = (Storage)arryStrg[i];
				// Storage ids look like "<cookieId>_<star>"; an id without "_" gets star 0.
				string[] arryItem = st.itemId.Split('_');
				int cookieStar = 0;
				if (arryItem.Length > 1)
				{
					int.TryParse(arryItem[1], out cookieStar);
				}
				bool isRecipe = arryItem[0] == recipeId || (isSubOfRecipe && arryItem[0].StartsWith(recipeId + "-"));
				if (!isRecipe || cookieStar != s)
				{
					continue;
				}
				// Amounts already picked for earlier requirements are subtracted, so the same
				// stock is not counted twice. Example: need 5 from star 1, with 3 one-star and 4
				// two-star cookies in stock, yields entries of 3 at star 1 and 2 at star 2.
				int count = st.itemCount - GetSelectedCount(arryItem[0], cookieStar);
				if (count > need - selected)
				{
					count = need - selected;
				}
				if (count > 0)
				{
					BaseParameters.CookieSummary summary = new BaseParameters.CookieSummary();
					summary.cookieId = arryItem[0];
					summary.star = cookieStar;
					summary.count = count;
					arryCookies.Add(summary);
					selected += count;
				}
			}
		}
		return selected;
	}

	private int GetSelectedCount(string cookieId, int star)
	{
		int count = 0;
		for (int i = 0; i < arryCookies.Count; i++)
		{
			BaseParameters.CookieSummary summary = (BaseParameters.CookieSummary)arryCookies[i];
			if (summary.cookieId == cookieId && summary.star == star)
			{
				count += summary.count;
			}
		}
		return count;
	}

	/// <summary>
	/// 交貨
	/// </summary>
	public void ClickButton()
	{
		if (!isEnough)
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.MissionMsgNoCookieSubject, AllTag.MissionMsgNoCookieContent, AllTag.ButtonOK, null, null, false);
			return;
		}
		EnjoyEscape.eventRemove();
		// The selection is kept in a local and passed to SubmitMission after the window is
		// destroyed and the static is cleared.
		ArrayList arrySubmit = arryCookies;
		NGUITools.Destroy(gameObject);
		uiMissionSubmit = null;
		if (UiMission.uiMission != null && UiMission.uiMission.missionContent != null)
		{
			UiMission.uiMission.missionContent.SubmitMission(submitType, 0, arrySubmit);
		}
	}

	void ClickClose()
	{
		EnjoyEscape.eventRemove();
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
		NGUITools.Destroy(gameObject);
		uiMissionSubmit = null;
	}
}
