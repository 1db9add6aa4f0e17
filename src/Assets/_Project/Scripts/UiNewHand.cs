/*
 * Runs scripted tutorial sequences that are read from XML story files and carried out one command
 * at a time. The static Check methods choose the first script whose "ART" storage count is zero or
 * less, create this UI under the room and load that script's XML. The XML comes from Resources, or
 * from an asset bundle when it is not bundled locally. GotoLabel selects a label's child nodes,
 * and UpdateCommand runs the node at the shared cursor; the Talk, Arrow and Wait commands advance
 * by calling NextCommand back. Moving past the last node runs Command_EndEvent, which records
 * completion, clears all static state and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class UiNewHand : MonoBehaviour {

	/// <summary>
	/// A non-null value means a tutorial object exists, and the Check methods then report a
	/// tutorial as pending.
	/// </summary>
	public static UiNewHand uiNewHand;
	public static NewHandTalk talkFrame;
	public static NewHandArrow arrow;
	public static string NowScriptName;
	public static bool isWaitingForLoading;		//下一個新手指引輸入等待中, startup完成後開始指引
	public static bool isAllowMoving = false;		//開放街道跳轉
	public GameObject prefabArrow;
	public GameObject prefabTalk;

	/// <summary>
	/// The parsed document, the current label's nodes and the cursor are static, so they outlive
	/// the instance that loaded them.
	/// </summary>
	private static XmlDocument xmlDoc;
	private static XmlNodeList nodeList;
	private static int commandIndex;

	private string fileName;

//--	unity 內建 event ------------------------------------------------
	private void Start () {

	}

	private void Update () {

	}

	//-- public

	public static void RebuildNewHand (GameObject room, GameObject prefab) {
		GameObject uiObj = NGUITools.AddChild (room, prefab);

		// Screens wider than 640 keep scale 1 and narrower ones shrink proportionally, so a width
		// of 480 gives 0.75.
		float baseScale = 1f;
		if (ScreenScale.screenWidth > 640) {

		}else{
			baseScale = ScreenScale.screenWidth/640f;
		}
		uiObj.transform.localScale = new Vector3 (baseScale, baseScale, 1f);

		uiObj.name = "UiNewHand";
		uiNewHand = uiObj.GetComponent <UiNewHand > ();
		// No XML is loaded here; the call resumes from the static cursor and nodes of the
		// previously loaded script, or ends at once if none is loaded.
		uiNewHand.NextCommand();
	}

	public static bool CheckNewHand (GameObject room, GameObject prefab) {
		string[] arryNewHand = new string[]{"NewHand_01","NewHand_02","NewHand_03"};

		// Scripts are checked in array order and only the first unfinished one is handled: if
		// NewHand_01 has count 1 and NewHand_02 has 0, NewHand_02 is chosen.
		for (int i=0; i<arryNewHand.Length; i++) {
			int count = Storage.GetStorageCount ("ART", arryNewHand[i]);
			if (count <= 0) {

				if (uiNewHand != null) {		//剛收到Tutorial時就呼叫此function, 因此會有空物件, 需等待
					UiRoom.isPauseEventCheck = true;
					return true;
				}

				if (Save2DB.enjoySave2DB != null) {
					UiRoom.isPauseEventCheck = true;
					isWaitingForLoading = false;
					NowScriptName = arryNewHand[i];
					GameObject uiObj = NGUITools.AddChild (room, prefab);
					uiObj.name = "UiNewHand";
					uiNewHand = uiObj.GetComponent <UiNewHand > ();

					uiNewHand.LoadNewHandXml(arryNewHand[i]);
				}
				// Returns true even when Save2DB is absent and nothing was created, so the caller
				// still treats a tutorial as pending.
				return true;
			}
		}
		return false;
	}

	//--劇情轉換子物種
	public static void CheckSubspeciesNewHand (GameObject room, GameObject prefab) {
		// Unlike the other Check methods, this one starts NewHand_04 without checking storage.
		if (Save2DB.enjoySave2DB != null) {
			UiRoom.isPauseEventCheck = true;
			isWaitingForLoading = false;
			NowScriptName = "NewHand_04";
			GameObject uiObj = NGUITools.AddChild (room, prefab);
			uiObj.name = "UiNewHand";
			uiNewHand = uiObj.GetComponent <UiNewHand > ();
			
			uiNewHand.LoadNewHandXml("NewHand_04");
		}
	}

	public static bool CheckTownNewHand (GameObject room, GameObject prefab) {
		string[] arryNewHand = new string[]{"NewHand_05","NewHand_06"};
		for (int i=0; i<arryNewHand.Length; i++) {
			int count = Storage.GetStorageCount ("ART", arryNewHand[i]);
			if (count <= 0) {
				if (uiNewHand != null) {		//剛收到Tutorial時就呼叫此function, 因此會有空物件, 需等待
					UiRoom.isPauseEventCheck = true;
					return true;
				}

				if (Save2DB.enjoySave2DB != null) {
					UiRoom.isPauseEventCheck = true;
					isAllowMoving = false;
					isWaitingForLoading = false;
					NowScriptName = arryNewHand[i];
					GameObject uiObj = NGUITools.AddChild (room, prefab);
					uiObj.name = "UiNewHand";
					uiNewHand = uiObj.GetComponent <UiNewHand > ();
					
					uiNewHand.LoadNewHandXml(arryNewHand[i]);
				}
				return true;
			}
		}
		isAllowMoving = false;
		return false;
	}

	//--
	public void LoadNewHandXml (string fileName) {
		this.fileName = fileName;

		// When the script is not in Resources, the bundle is downloaded and loading continues in
		// CompletedStoryXml, which reads the fileName saved above.
		string assetName = "dao/StartUp/Story/" + fileName;
		TextAsset textAsset = Resources.Load (assetName) as TextAsset;
		if (textAsset == null) {
			EnjoyAsset.AddAsset(fileName,"Story",true,1);
			UiLoading.loading.LoadAssetBundle (false, CompletedStoryXml);
		} else {
			xmlDoc = new XmlDocument ();
			xmlDoc.LoadXml (textAsset.text);
			
			GotoLabel ("LabelStart");
		}
	}

	private void CompletedStoryXml () {
		TextAsset textAsset = EnjoyAsset.GetTextAsset("Story",null,fileName);
		// If the asset is still unavailable, nothing further runs and the sequence does not start.
		if (textAsset != null) {
			xmlDoc = new XmlDocument ();
			xmlDoc.LoadXml (textAsset.text);
			
			GotoLabel ("LabelStart");
		}
	}

	public void GotoLabel (string labelName) {
		// The XML must have a BaseEvent element containing the named label; the commands are that
		// label's child nodes.
		nodeList = xmlDoc.SelectSingleNode ("BaseEvent").SelectSingleNode (labelName).ChildNodes;
		//--
		commandIndex = 0;
		UpdateCommand ();
	}
	
	private void UpdateCommand () {
		// An out-of-range cursor ends the event, so finishing the last command completes the
		// script.
		if (xmlDoc != null && nodeList != null && commandIndex >= 0 && commandIndex < nodeList.Count) {
			XmlNode xmlNode = nodeList.Item (commandIndex);
			if (xmlNode != null) {
				ParseCommand (xmlNode);		//- UpdateCommand -
			} else {
				Command_EndEvent ();		//- UpdateCommand -
			}
		} else {
			Command_EndEvent ();			//- UpdateCommand -
		}
	}

	//--
	private void ParseCommand (XmlNode commandNode) {
		// Nodes not named Command, and ids outside this switch, call nothing, so the cursor does
		// not move past them.
		if (commandNode.Name == "Command") {
			Hashtable hash = UiTalk.Xml2HashTable (commandNode.Attributes);
			string commandId = hash ["id"] as string;
			switch (commandId) {
			case "Talk":
				if (talkFrame == null) {
					GameObject chatObj = NGUITools.AddChild (gameObject, prefabTalk);
					talkFrame = chatObj.GetComponent <NewHandTalk > ();
				} else {
					// A reused talk frame gets a short pop from 1.05 to 1 over 0.3 seconds.
					TweenScale scaleGui = TweenScale.Begin (talkFrame.gameObject, 0.3f, new Vector3 (1, 1, 1));
					scaleGui.from = new Vector3(1.05f,1.05f,1f);
				}
				talkFrame.gameObject.SetActive(true);

				string msg = commandNode.InnerText.Replace ("\\n","\n");		//XML 「\n」會被轉換成「\\n」
				talkFrame.OpenGui (hash, msg, NextCommand);

				break;
			case "Arrow":
				if (talkFrame != null) {
					talkFrame.gameObject.SetActive (false);
				}

				if (arrow == null) {
					GameObject chatObj = NGUITools.AddChild (gameObject, prefabArrow);
					arrow = chatObj.GetComponent <NewHandArrow > ();
				}
				arrow.gameObject.SetActive (true);
				arrow.OpenGui (hash, NextCommand);

				break;
			case "Wait":
				// The time is in milliseconds, so "1500" waits 1.5 seconds; int.Parse throws if
				// the attribute is missing or not a number.
				StartCoroutine(Command_WaitForNext (int.Parse (hash ["time"] as string)));

				break;
			case "GAV3":
				if(EnjoyGAv3.enjoyGAv3 != null){
					EnjoyGAv3.enjoyGAv3.LogEvent("NewHand", hash ["action"] as string, string.Empty, 1);
				}
				NextCommand();
				break;
			}
		}
	}

	public void NextCommand () {
		commandIndex ++;
		UpdateCommand ();
	}

	public void Command_EndEvent () {
		// In town, NewHand_06 is saved as a reward before UiTown's callback runs; other scripts
		// call that callback directly with a success result and save nothing.
		if (UiTown.uiTown != null) {

			if (NowScriptName == "NewHand_06") {
				RewardObject rewardObject = new RewardObject();
				rewardObject.PushRewardItem("ART","NewHand_06",1,null,"add",false);
				Save2DB.SaveRewardObject ("NewHand", false, rewardObject.arryItems, UiTown.uiTown.CompletedNewHand, true, null);
			}else{
				UiTown.uiTown.CompletedNewHand(1,"SUCCESS");		//偷吃步
			}
		} else if (NowScriptName != null) {
			// Adding one "ART" item named after the script makes its storage count positive, so
			// the Check methods skip it from then on.
			RewardObject rewardObject = new RewardObject();
			rewardObject.PushRewardItem("ART",NowScriptName,1,null,"add",false);
			Save2DB.SaveRewardObject ("NewHand", false, rewardObject.arryItems, null, false, null);
			// While an arrow exists, event checks remain paused.
			if (arrow == null) UiRoom.isPauseEventCheck = false;		//沒有箭頭開啟的視窗, 交還控制
		}

		isAllowMoving = false;

		NowScriptName = null;
		isWaitingForLoading = false;
		talkFrame = null;
		arrow = null;

		if (uiNewHand != null) {
			NGUITools.Destroy(uiNewHand.gameObject);
			uiNewHand = null;
		}
	}

	private IEnumerator Command_WaitForNext (int time) {
		yield return new WaitForSeconds(time/1000f);
		NextCommand ();
	}

	//--
	public string GetMasterPic () {
		// Role03 is the default; only NewHand_04 picks a picture by the player's storyId, and
		// unlisted ids keep the default.
		string resourcePic = "Ui/Tutorial/UI_New_Role03";
		if (Player.myPlayer != null && fileName == "NewHand_04") {
			switch (Player.myPlayer.storyId) {
			case "Role01":
				resourcePic = "Ui/Tutorial/UI_New_Role01";
				break;
			case "Role02":
				resourcePic = "Ui/Tutorial/UI_New_Role02";
				break;
			case "Role04":
				resourcePic = "Ui/Tutorial/UI_New_Role04";
				break;
			}
		}
		return resourcePic;
	}
}
