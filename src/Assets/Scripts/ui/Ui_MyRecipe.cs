/*
 * Runs a recipe-browsing screen with one tab per story. openGui creates the screen and pauses
 * main-room control. setPageTag builds a tab for each story that owns a recipe in the player's
 * "HISTORYRECIPE" storage and opens the first. updatePage rebuilds rows of three cells per tab,
 * and setList fills them while recording each cell in arrayLists, whose order matches indexes into
 * nowRecipe. Clicking a filled cell passes that recipe to the main room and calls ClickClose,
 * which undoes openGui.
 */
using UnityEngine;
using System.Collections;

public class UiMyRecipe : MonoBehaviour
{
	/// <summary>
	/// Static handle set in Start, giving other code access to openGui and ClickClose.
	/// </summary>
	public static UiMyRecipe uiMyRecipe;
	public GameObject prefebMyRecipeMain;
	public GameObject prefebRecipePage;
	public GameObject prefebRecipeList;
	public GameObject prefebRecipeSel;

	private GameObject objMyRecipe;
	private ArrayList arrayPages;

	private ArrayList arrayLists;
	private ArrayList nowRecipe;
	private UIScrollView ScrollView;
	private GameObject Contents;

	private string nowPage;
	private int listHeight = 200;

	// Use this for initialization
	void Start ()
	{
		uiMyRecipe = this;
	}

	public void openGui()
	{
		if(UiMainRoom.uiMainRoom != null)
		{
			UiMainRoom.uiMainRoom.StopControl(true);
		}

		// The whole screen lives under objMyRecipe, so destroying it in ClickClose removes tabs
		// and rows together.
		objMyRecipe = NGUITools.AddChild(gameObject, prefebMyRecipeMain);

		UIPanel pagePanel = EnjoyGameObject.GetComponent<UIPanel>(objMyRecipe, "PagePanel");
		EnjoySubject subject = EnjoyGameObject.GetComponent<EnjoySubject>(pagePanel.gameObject, "EnjoySubject");
		subject.OpenGui(AllTag.MyRecipeSubject);

		UITexture pageTop = EnjoyGameObject.GetComponent<UITexture>(pagePanel.gameObject, "PageTop");
		pageTop.transform.localPosition = new Vector2(0, ScreenScale.screenHeight/2);

		UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(pagePanel.gameObject, "BtnClose");
		EventDelegate.Add(btnClose.onClick, ClickClose);
		EnjoyEscape.addEscapeEvent(ClickClose);

		ScrollView = EnjoyGameObject.GetComponent<UIScrollView>(pagePanel.gameObject, "Scroll View");
		Contents = EnjoyGameObject.getChildGameObject(ScrollView.gameObject, "Contents");
		// Contents starts one screen height below its rest position and the tween below slides it
		// up to zero over 0.5 seconds.
		Contents.transform.localPosition = new Vector3(0, -ScreenScale.screenHeight, 0);

		setPageTag();

		TweenPosition tp = TweenPosition.Begin(Contents, 0.5f, new Vector3(0, 0, 0));
		tp.method = UITweener.Method.EaseIn;

		// 設定UIPanel Clip範圍
		UIPanel scrollViewPanel = ScrollView.GetComponent<UIPanel>();
		if(scrollViewPanel != null)
		{
			float topHeight = 186;
			float listHeight = ScreenScale.screenHeight - topHeight;
			// The clip is centred 93 below the panel origin, half of the 186-pixel header, and
			// spans 640 wide by the height left under the header.
			scrollViewPanel.baseClipRegion = new Vector4(0, -topHeight*0.5f, 640, listHeight);
		}
	}

	void setPageTag()
	{
		ArrayList arryStorys = new ArrayList();
		ArrayList arryHisStorage = Storage.GetStrgByType("HISTORYRECIPE");

		for(int i = 0; i < arryHisStorage.Count; i++)
		{
			Storage storage = (Storage)arryHisStorage[i];

			// 濾掉預設配方（一開始就有的配方）
			if(storage.itemId == "X0001")
			{
				continue;
			}

			BaseRoleRecipe recipe = BaseRoleRecipe.getRecipeByID(((Storage)arryHisStorage[i]).itemId);
			// A story with several recipes still gets only one tab because of this IndexOf check.
			if(arryStorys.IndexOf(recipe.roleId) == -1)
			{
				arryStorys.Add(recipe.roleId);
			}
		}

		int baseX = -240;
		int baseY = ScreenScale.screenHeight / 2 - 146;

		UIPanel pagePanel = EnjoyGameObject.GetComponent<UIPanel>(objMyRecipe, "PagePanel");
		UIScrollView pageScrollView = EnjoyGameObject.GetComponent<UIScrollView>(objMyRecipe, "PageScrollView");
		pageScrollView.transform.localPosition = new Vector3(baseX, baseY , 0);
		// With four or fewer tabs the row fits in view, so the tab scroll component is removed and
		// the tabs stay fixed.
		if(arryStorys.Count <= 4 && pageScrollView != null)
		{
			NGUITools.Destroy(pageScrollView);
		}
		UIGrid pageContents = EnjoyGameObject.GetComponent<UIGrid>(pagePanel.gameObject, "pageContents");

		arrayPages = new ArrayList();
		for(int i = 0; i < arryStorys.Count; i++)
		{
			GameObject obj = NGUITools.AddChild(pageContents.gameObject, prefebRecipePage);
			TagPagePic bt = obj.GetComponent<TagPagePic>();

			bt.transform.localPosition = new Vector2(baseX, baseY);
			// The tab's GameObject name is the story id, and ClickPage reads it back from
			// UIButton.current.name to choose the page.
			bt.name = arryStorys[i].ToString();
			bt.OpenGui(arryStorys[i].ToString());
			arrayPages.Add(bt);

			UIButton btn = bt.GetComponent<UIButton>();
			EventDelegate.Add(btn.onClick, ClickPage);

			// Tabs are 145 pixels apart starting at x = -240, so four of them end at x = 195.
			baseX += 145;
		}
		if(arryStorys.Count > 0)
		{
			updatePage(arryStorys[0].ToString());
		}
	}
	// 更新料理頁面
	void updatePage(string pageName)
	{
		releaseList();
		arrayLists = new ArrayList();
		if(nowPage != pageName)
		{
			// Tab highlights are only refreshed when the page changes; ClickClose empties nowPage,
			// so the first tab is highlighted again on the next open.
			nowPage = pageName;
			for(int i = 0; i < arrayPages.Count; i++)
			{
				TagPagePic bt = (TagPagePic)arrayPages[i];
				bt.SetSelected(bt.name == nowPage);
			}
		}

		// 設定Scroll列表
		int listBaseY = -30;
		float topHeight = 186;
		float listHeight = ScreenScale.screenHeight - topHeight;

		// This is the minimum row count that fills the view. For example, a screen height of 1136
		// leaves 950, and floor((950 - 30) / 200) = 4 rows.
		int defaultShowNum = Mathf.FloorToInt((listHeight - 30) / this.listHeight);
		int showLine = 0;

		// 故事名稱
		UITexture textureTop = EnjoyGameObject.GetComponent<UITexture>(Contents, "TextureTop");
		textureTop.transform.localPosition = new Vector2(0, listBaseY);
		UILabel label = EnjoyGameObject.GetComponent<UILabel>(textureTop.gameObject, "LabelInfo");
		if(nowPage == "Active")
		{
			label.text = AllTag.RecipeAcitveSubject;
		}
		else
		{
			label.text = BaseStory.GetStoryById(nowPage).storyName;
		}

        // 資料
		nowRecipe = Player.myPlayer.getRecipesByStory(pageName);
		// Rows of three, rounded up: 5 recipes give 2 rows.
		int recipeLine = Mathf.CeilToInt(nowRecipe.Count / 3f);

		if(nowRecipe != null)
		{
			for(int i = 0; i < recipeLine; i++)
			{
				listBaseY = listBaseY - this.listHeight;
				GameObject objLine = NGUITools.AddChild(Contents, prefebRecipeList);
				objLine.transform.localPosition = new Vector2(0, listBaseY);
				setList(objLine, showLine);
				showLine++;
			}
		}
		// 無資料
		for(; showLine < defaultShowNum;showLine++)
		{
			GameObject line = NGUITools.AddChild(Contents, prefebRecipeList);
			listBaseY = listBaseY - this.listHeight;
			line.transform.localPosition = new Vector2(0, listBaseY);
			setList(line, showLine);
		}


		// 設定UIScrollView Enable
		if(ScrollView != null)
		{
			// Three or fewer rows fit without scrolling, so dragging is switched off.
			if(showLine <= 3)
			{
				ScrollView.enabled = false;
			}
			else
			{
				ScrollView.enabled = true;
			}
		}
		// 設定SpringPanel位置
		float minHeight = (listHeight - topHeight) * 0.5f;
		// Here listHeight is the local screen height minus the header, not the 200-pixel row
		// height. For 1136 the target is (950 - 186) * 0.5 = 382.
		ScrollView.GetComponent<SpringPanel>().target.y = minHeight;
		ScrollView.GetComponent<SpringPanel>().enabled = true;
	}
	// 設定料理列表
	void setList(GameObject obj, int listIndex)
	{
		string[] childName = {"itemList1", "itemList2", "itemList3"};
		// Cell indexes continue across rows (row 1 covers 3 to 5), and cells are added to
		// arrayLists in the same order. A cell's position in arrayLists is therefore its index in
		// nowRecipe, which clickList relies on.
		for(int index = listIndex * 3; index < (listIndex+1) * 3; index++)
		{
			GameObject item = obj.transform.Find(childName[index % 3]).gameObject;
			arrayLists.Add(item);

			UITexture texture = item.GetComponent<UITexture>();
			UISprite sprite= item.GetComponent<UISprite>();
			UILabel label = EnjoyGameObject.GetComponent<UILabel>(item, "LabelName");

			BaseRoleRecipe recipe = null;
			if(index < nowRecipe.Count)
			{
				recipe = (BaseRoleRecipe)nowRecipe[index];
			}

			if(recipe != null)
			{
				UIButton button = item.GetComponent<UIButton>();
				EventDelegate.Add(button.onClick, clickList);

				UITexture picDemo = EnjoyGameObject.GetComponent<UITexture>(item, "PictureDemo");
				picDemo.mainTexture = EnjoyAsset.GetTexture("Cookie", recipe.id);

				label.text = recipe.name;

				if(recipe != null)
				{
					// Filled cells keep the sprite for the group icon and drop the plain texture.
					// Group names outside the five cases leave the sprite unchanged.
					NGUITools.Destroy(texture);
					switch(recipe.group)
					{
					case "堅果":
						sprite.spriteName = "GroupNut";
						break;
					case "水果":
						sprite.spriteName = "GroupFruit";
						break;
					case "香料":
						sprite.spriteName = "GroupSpice";
						break;
					case "其他":
						sprite.spriteName = "GroupOthers";
						break;
					case "活動":
						sprite.spriteName = "GroupActive";
						break;
					}
				}
				else
				{
					NGUITools.Destroy(sprite);
				}

				// A marker is placed on the cell whose recipe id matches the player's shareCookie.
				if(Player.myPlayer.shareCookie == recipe.id)
				{
					GameObject select = NGUITools.AddChild(item, prefebRecipeSel);
					select.transform.localPosition = new Vector2(0, -8);
				}
			}
			else
			{
				label.text = string.Empty;
				NGUITools.Destroy(sprite);
			}
		}
	}

	void clickList()
	{
		// Only filled cells have this handler, so the index found here always points at an
		// existing recipe.
		int index = arrayLists.IndexOf(UIButton.current.gameObject);
		BaseRoleRecipe recipe = (BaseRoleRecipe)nowRecipe[index];
		UiMainRoom.uiMainRoom.setCookie(recipe.roleId, recipe.id);
		ClickClose();
	}

	void releaseList()
	{
		if(arrayLists != null)
		{
			for (int i = 0; i < arrayLists.Count; i++)
			{
				// Only the cell objects recorded by setList are destroyed here; the row objects
				// that hold them are not touched.
				NGUITools.Destroy((GameObject)arrayLists[i]);
			}
		}
		arrayLists = null;
	}

	void ClickPage()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true);
		updatePage(UIButton.current.name);
	}

	public void ClickClose()
	{
		EnjoyEscape.eventRemove();

		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1, null, true);
		nowPage = string.Empty;
		if(objMyRecipe != null)
		{
			NGUITools.Destroy(objMyRecipe);
		}
		if(UiMainRoom.uiMainRoom != null)
		{
			UiMainRoom.uiMainRoom.StopControl(false);
			UiMainRoom.uiMainRoom.RefreshCookie();
		}
		// Clears the room's pause flag when the screen closes.
		UiRoom.isPauseEventCheck = false;
	}
}
