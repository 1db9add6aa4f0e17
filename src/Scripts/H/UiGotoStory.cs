/*
 * Debug panel that jumps straight into a chosen story entry and its dialogue. PopGui forwards to
 * the instance registered in Start, and OpenGui builds the panel from the prefab and wires its
 * buttons. CloseExcute saves the typed story name, turns its prefix into a folder, and starts the
 * story through UiTalk with CompleteTalk as the finish callback, which loads the Room level.
 * CloseClose tears the panel down, and gotoStory holds the open panel between these calls.
 */
using UnityEngine;

/// <summary>
/// 8.19, 直接跳到劇情指定的進場及對白.
/// </summary>
[AddComponentMenu("Enjoy Cookie/ui/Ui Goto Story")]
public class UiGotoStory : MonoBehaviour
{
	/// <summary>
	/// Set in Start; until then PopGui does nothing.
	/// </summary>
	public static GameObject uiGotoStory;
	
	public GameObject prefebGotoStory;		// UiGotoStory.

	/// <summary>
	/// Panel instance created by OpenGui and null while closed; CloseExcute looks up LabelStory
	/// inside it.
	/// </summary>
	GameObject gotoStory;

	//--- Main Code ----------------------

	// Use this for initialization.
	void Start()
	{
		uiGotoStory = gameObject;
	}

	// Update is called once per frame.
	void Update () {}

	/// <summary>
	/// Reached only through SendMessage from PopGui. Three buttons share CloseExcute, which tells
	/// them apart by UIButton.current.name, while BtnClose only closes.
	/// </summary>
	void OpenGui()
	{
		gotoStory = NGUITools.AddChild(gameObject, prefebGotoStory);

		// 註冊事件=======
		UIButton btnExcute = EnjoyGameObject.GetComponent<UIButton>(gotoStory, "BtnExcute");
		EventDelegate.Add(btnExcute.onClick,CloseExcute);

		UIButton btnChat = EnjoyGameObject.GetComponent<UIButton>(gotoStory, "BtnChat");
		EventDelegate.Add(btnChat.onClick,CloseExcute);

		UIButton btnFullPath = EnjoyGameObject.GetComponent<UIButton>(gotoStory, "BtnFullPath");
		EventDelegate.Add(btnFullPath.onClick,CloseExcute);

		UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(gotoStory, "BtnClose");
		EventDelegate.Add(btnClose.onClick,CloseClose);

		// 首次開啟 值設定.
		UILabel labelStory = EnjoyGameObject.GetComponent<UILabel>(gotoStory, "LabelStory");
		// CloseExcute stores the last story name in PlayerPrefs and it is restored here; an empty
		// value leaves the prefab's own text.
		string tempStory = PlayerPrefs.GetString("LabelStory");
		if (tempStory != null && tempStory.Length > 0)
		{
			labelStory.text = tempStory;

			UIInput uiInputStory = labelStory.GetComponent<UIInput>();
			if (uiInputStory != null) uiInputStory.value = tempStory;
		}

		// 顯示鏡頭數量.
		UILabel labelDebug = EnjoyGameObject.GetComponent<UILabel>(gotoStory, "LabelDebug");
		// Debug readout of how many cameras are currently enabled.
		labelDebug.text = "鏡頭數量:" + Camera.allCameras.Length;
	}

	void CloseClose()
	{
		// The flag is cleared even when no panel is open.
		UiRoom.isPauseEventCheck = false;

		if (gotoStory != null)
		{
			NGUITools.Destroy(gotoStory);
		}

		gotoStory = null;
	}

	void CloseExcute()
	{
		UILabel labelStory = EnjoyGameObject.GetComponent<UILabel>(gotoStory, "LabelStory");
		if (labelStory != null)
		{
			// The text is saved before the player check, so it is remembered even when no player
			// exists and no story runs.
			PlayerPrefs.SetString("LabelStory", labelStory.text);

			if (Player.myPlayer != null)
			{
				string tempStory = labelStory.text;

				// The prefix picks the folder and the first match wins. For example, "Master2_01"
				// sent with BtnExcute becomes "Role02/" + Global.StoryPath + "/Master2_01". MyRoom
				// gets no StoryPath, and an unmatched name falls into "Common/".
				if (tempStory.StartsWith("MyRoom"))
				{
					tempStory = "MyRoom/";
				}
				else if (tempStory.StartsWith("Master1"))
				{
					tempStory = "Role01/" + Global.StoryPath + "/";		
				}
				else if (tempStory.StartsWith("Master2"))
				{
					tempStory = "Role02/" + Global.StoryPath + "/";		
				}
				else if (tempStory.StartsWith("Master3"))
				{
					tempStory = "Role03/" + Global.StoryPath + "/";		
				}
				else if (tempStory.StartsWith("Master4"))
				{
					tempStory = "Role04/" + Global.StoryPath + "/";		
				}
				else if (tempStory.StartsWith("Master9"))
				{
					tempStory = "Role09/" + Global.StoryPath + "/";		
				}
				else if (tempStory.StartsWith("Start"))
				{
					tempStory = "StartUp/" + Global.StoryPath + "/";	
				}
				else
				{
					tempStory = "Common/";
				}

				//------------------------------------
				switch ( UIButton.current.name )
				{
					case "BtnFullPath": 
						{
							UiRoom.fromWhere = UiRoom.FromWhere.FromTalk;
							UiRoom.SaveMainRolePos(false);

							UiTalk.CallStory(true, labelStory.text, CompleteTalk);
						}
						break;

					case "BtnChat": 
						{
							if( UiTalk.uiTalk != null )
								UiTalk.uiTalk.Command_EndEvent();

							UiTalk.CallStory(false, labelStory.text, CompleteTalk);

							CloseClose();
						}
						break;

					default: 
						{
							UiRoom.fromWhere = UiRoom.FromWhere.FromTalk;
							UiRoom.SaveMainRolePos(false);
							
							UiTalk.CallStory(true, tempStory + labelStory.text, CompleteTalk);
						}
						break;
				}

			}


		}
	}

	//--- Method -------------------------

	public static void PopGui()
	{
		if (uiGotoStory != null)
			uiGotoStory.SendMessage("OpenGui");
	}

	#region 結束事件

	/// <summary>
	/// Finish callback for every story started here: it clears the album's pending event and loads
	/// Room.
	/// </summary>
	static void CompleteTalk()
	{
		UiAlbum.playEvent = null;

		Global.EnjoyLoadLevel("Room");
	}

	#endregion 結束事件
}
