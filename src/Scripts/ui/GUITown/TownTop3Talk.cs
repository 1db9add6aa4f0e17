/*
 * Runs a small XML dialogue script for a town character. CallStoryEvent loads the script from
 * Resources, or from the asset store if that fails, and starts at LabelStart. GotoLabel takes the
 * child nodes of one label under BaseEvent and runs them in order. Each command either calls
 * NextCommand at once or passes it as the completion callback of a fade, bubble or pause, so the
 * index advances only when that step is done. Running past the last node invokes the end callback,
 * and DestoryTalk clears the state and the bubble.
 */
using UnityEngine;
using System.Collections;
using System.Xml;	//引用XML函式庫
using System.Collections.Generic;

public class TownTop3Talk: MonoBehaviour
{
	public static TownTop3Talk top3Talk;
	public GameObject prefabBubbleTalk;
	
	private XmlDocument xmlDoc;
	private XmlNodeList nodeList;
	private static Dictionary<string , int> rj;
	private static Dictionary<string , int> rk;
	/// <summary>
	/// The position within nodeList; GotoLabel resets it to 0 and NextCommand advances it.
	/// </summary>
	private int commandIndex;
	
	private string labelName;
	private BubbleTalk bubbleTalk;
	private GameObject roomFront;
	private TownTop3 top3;
	private EnjoyParameters.OnCompleted callBackAfterEvent;

	void Awake()
	{
		top3Talk = this;
	}
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void CallStoryEvent(TownTop3 top3, GameObject roomFront, EnjoyParameters.OnCompleted back)
	{
        this.callBackAfterEvent = back;
		this.top3 = top3;
		this.roomFront = roomFront;
		this.labelName = "LabelStart";
		// With no script name, only a warning is logged and the end callback is not invoked.
		if(top3.talkScript != null && top3.talkScript.Length > 0)
		{
			BoxCollider box = gameObject.GetComponent<BoxCollider>();
			if(box != null)
				box.enabled = true;

			string file = "dao/Town/" + top3.talkScript;
			TextAsset dataText = Resources.Load( file ) as TextAsset;
			if(dataText == null)
				dataText = EnjoyAsset.GetTextAsset("Story" , null , top3.talkScript);
			
			if(dataText != null)
			{
				xmlDoc = new XmlDocument();
				// StartLabel runs before the asset is unloaded. Commands run synchronously up to
				// the first one that waits, and the parsed document no longer needs the asset.
				xmlDoc.LoadXml(dataText.text);
				StartLabel();
				Resources.UnloadAsset(dataText);
			}
		}
		else
		{
			Debug.LogWarning("參數數量錯誤");
		}
		
	}
	
	/// <summary>
	/// Reloads the script from the asset store only, and shows a loading screen first when the Town
	/// scene is active.
	/// </summary>
	private void CompletedStoryXml()
	{

		TextAsset dataText = null;
		if(dataText == null)
		{
			if(Application.loadedLevelName == "Town")
			{
				UiLoading.Beginning("none" , null);
			}
			dataText = EnjoyAsset.GetTextAsset("Story" , null , top3.talkScript);
		}

		if(dataText != null)
        {
            xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(dataText.text);
            Resources.UnloadAsset(dataText);
        }
	}
	
	public void StartLabel( )
	{
		GotoLabel(labelName);
	}
	
	public void GotoLabel(string label)
	{
		// The label must name a direct child of the BaseEvent root; if either is missing,
		// SelectSingleNode returns null and this line throws.
		nodeList = xmlDoc.SelectSingleNode("BaseEvent").SelectSingleNode(label).ChildNodes;
		commandIndex = 0;
		UpdateCommand();
	}
	
	private void UpdateCommand()
	{
		// An index past the end, or no document or node list, ends the event. This is how every
		// script finishes.
		if(xmlDoc != null && nodeList != null && commandIndex >= 0 && commandIndex < nodeList.Count)
		{
			XmlNode nodeCommand = nodeList.Item(commandIndex);
			if(nodeCommand != null)
			{
				ParseCommand(nodeCommand);
			}
			else
			{
				Command_EndEvent();
			}
		}
		else
		{
			Command_EndEvent();
		}
	}
	
	private void ParseCommand(XmlNode commandNode)
	{
		if(commandNode.Name == "Command")
		{
			// A command's attributes become a table, and its "id" attribute selects the case.
			Hashtable commandTable = UiTalk.Xml2HashTable(commandNode.Attributes);
			string command=commandTable["id"] as string;
			switch(command)
			{
			case "Music":
				// A missing or empty track stops the music instead of changing it.
				if(commandTable["track"] != null)
				{
					string bgm = (string)commandTable["track"];
					if(bgm.Length > 0)
					{
						EnjoyMusic.SetMusic("story" , commandTable["track"] as string , true);
                    }
					else
					{
						EnjoyMusic.StopMusic();
					}
				}
				else
				{
					EnjoyMusic.StopMusic();
				}
				NextCommand();
				break;
			case "MusicVolume":
				// The fade calls NextCommand itself, so this case does not advance directly.
				EnjoyMusic.FadeVolume((int.Parse(commandTable[ "wait"]as string)==1), int.Parse(commandTable["time"]as string) , int.Parse(commandTable["volume"]as string) , NextCommand);
				break;
			case "Sound":
				// In turbo mode sound commands are skipped entirely, but the script still
				// advances.
				if(Global.isTalkTurbo == false)
				{
					string sound = commandTable["track"] as string;
					if(sound == null || sound.Length == 0)
					{
						EnjoySound.StopSounds(EnjoySound.SoundType.SoundStory , null);
					}
					else
					{
						if(commandTable["repeat"] != null)
						{
							int repeat = int.Parse(commandTable["repeat"] as string);
							// repeat=1 passes -1 as the play count instead of 1; any other value,
							// or no repeat, plays once.
							if(repeat == 1)
							{
								EnjoySound.AddSound(EnjoySound.SoundType.SoundStory , sound , -1 , null , true , 0);
							}
							else
							{
								EnjoySound.AddSound(EnjoySound.SoundType.SoundStory , sound , 1 , null , true , 0);
							}
						}
						else
						{
							EnjoySound.AddSound(EnjoySound.SoundType.SoundStory , sound , 1 , null , true , 0);
						}
					}
				}
				NextCommand();
				break;
			case "Switch":
				Command_Switch(commandTable["varName"] as string , commandNode.ChildNodes);
				break;
			case "GotoNode":
				GotoLabel(commandTable["goto"] as string);
				break;
			// CheckEvent does not advance, so the script stays on this command until NextCommand
			// is called from outside.
			case "CheckEvent":
				break;
			// EndEvent only advances; the event actually ends when the index runs out of nodes.
			case "EndEvent":
				NextCommand();
				break;
			case "Pause":
				int delayTime = int.Parse(commandTable["time"]as string);
				
				if(Global.isTalkTurbo == true)
				{
					// Turbo halves the pause, for example 1000 ms becomes 500 ms.
					delayTime /= 2;
				}
				
				StartCoroutine (Command_WaitForNext(delayTime));
				break;
				
			case "EnableSD":
				NextCommand();
				break;
			case "BubbleTalk":
				// Literal backslash-n pairs in the text become real line breaks. The bubble is
				// created under roomFront on first use and then reused.
				string s = commandNode.InnerText.Replace("\\n" , "\n");
				if(bubbleTalk == null)
				{
					GameObject obj = NGUITools.AddChild(roomFront , prefabBubbleTalk);
					bubbleTalk = obj.GetComponent<BubbleTalk>();
				}
				
				if(top3 != null)
				{
					// A "Player" role places the bubble at the player's coordinates; any other
					// role uses the master's.
					if(commandTable["role"] as string == "Player")
					{
						bubbleTalk.OpenGui(top3.playerX , top3.playerY , s , top3.GetTownHello(), top3.hello , NextCommand);
					}
					else
					{
						bubbleTalk.OpenGui(top3.masterX , top3.masterY , s , top3.GetTownHello(), top3.hello , NextCommand);
					}
				}
				else
				{
					bubbleTalk.OpenGui(0 , 0 , s , null , null , NextCommand);
				}
				break;
				
			case "PlayerHello":
				if(bubbleTalk == null)
				{
					GameObject obj = NGUITools.AddChild(roomFront , prefabBubbleTalk);
					bubbleTalk = obj.GetComponent<BubbleTalk>();
				}
				
				string role = commandTable["role"] as string;
				// The role attribute must match a scene object that carries RoleSD, since both
				// lookups are used without checks.
				GameObject roleObj = GameObject.Find(role);
				RoleSD roleSd = roleObj.GetComponent<RoleSD>();
				bubbleTalk.OpenGui( role , BaseTalk.TalkContent(roleSd.roleId , "Hello") , NextCommand);
				break;
			}
            // Synchronous commands have already chained into later commands by this point, so
            // clearing affects only this command's table.
            commandTable.Clear();
            commandTable = null;
		}
		else
		{
			Debug.LogWarning("命令錯誤：commandNode.Name=" + commandNode.Name);
		}
	}
	
	public void NextCommand()
	{
		commandIndex ++;
		UpdateCommand();
	}
	
	/// <summary>
	/// Reads one value chosen by varName, where unknown names read an ART storage count, then scans
	/// the child nodes. The first Range whose inclusive min..max contains the value jumps to its
	/// goto, and a Default is used only if no Range matches. With neither, the script moves to the
	/// next command. For example, 55 against Range 0-50 and Range 51-100 takes the second.
	/// </summary>
	private void Command_Switch(string varName , XmlNodeList nodeList)
	{
		if(Player.myPlayer != null)
		{
			int orgVar = 0;
			if(varName == "心跳數")
				orgVar = UiTouchLive2d.getTouchScore();
			else if(varName == "總心跳")
				orgVar = RankMassage.getMyScore() + UiTouchLive2d.getTouchScore();
			else if(varName == "慢點")
				orgVar = UiTouchLive2d.totalSlowTimes;
			else if(varName == "滿花")
				orgVar = UiTouchLive2d.totalFullTimes;
			else if(varName == "熟練度")
				orgVar = Player.myPlayer.exp;
			else if(varName == "親密度")
				orgVar = Storage.GetStorageCount("ITEM" , "Love");
			else if(varName == "心情")
			{
				// Random.Range(1, 1000) yields 1..999, so the roll after % 101 falls in 0..100. It
				// is compared with the stored mood, or the default when none is stored; a roll of
				// 85 against a mood of 70 gives 1.
				int mood = UnityEngine.Random.Range ( 1 , 1000 ) % 101;

				int moodItem = Storage.GetStorageCount ( "MOOD" , UiTown.clickRoleId );
				if(moodItem == 0)
				{
					moodItem = BaseParameters.townInitalMood;
				}
				if(mood > moodItem)
				{
					orgVar = 1;
				}
				else
				{
					orgVar = 0;
				}
			}
			else if(varName == "Coin")
				orgVar = Player.myPlayer.gameCoin;
			else if(varName == "Gem")
				orgVar = Player.myPlayer.enjoyCoin;
			else if(varName == "等級")
				orgVar = Player.myPlayer.level;
			else
			{
				if(varName == "亂數")
				{
					// Random.Range(1, 304) yields 1..303, so the result after % 101 is 0..100.
					int random = Random.Range ( 1 , 304 ) % 101;
					Debug.Log("取得亂數=" + random);
					orgVar = random;
				}
				else
				{
					orgVar = Storage.GetStorageCount("ART", varName);

				}
				
			}
			
			string defaultGoTo = null;
			
			bool isCase = false;
			
			for(int i = 0 ; i < nodeList.Count ; i++)
			{
				XmlNode node = nodeList[i];
				Hashtable nodeTable = UiTalk.Xml2HashTable(node.Attributes);
				if(node.Name == "Range")
				{
					int minValue = int.Parse (nodeTable["min"] as string);
					int maxValue = int.Parse (nodeTable["max"] as string);
					if(orgVar >= minValue && orgVar <= maxValue)
					{
						isCase = true;
						GotoLabel(nodeTable["goto"] as string);
						break;
					}
				}
				else if(node.Name == "Default")
				{
					defaultGoTo = nodeTable["goto"] as string;
				}
			}
			
			if(isCase == false)
			{
				if(defaultGoTo != null)
					GotoLabel(defaultGoTo);
				else
					NextCommand();
			}
		}
		else
		{
			Debug.LogWarning("沒有玩家參數，請從Main進入遊戲");
		}
	}

	IEnumerator Command_WaitForNext(int time)
	{
		yield return new WaitForSeconds(time / 1000f);
		NextCommand();
	}
	
	/// <summary>
	/// This is called every time the script runs past its last node, so the callback fires once per
	/// finished run.
	/// </summary>
	public void Command_EndEvent()
	{
        if (this.callBackAfterEvent != null)
        {
            this.callBackAfterEvent();
        }
	}
	
	/// <summary>
	/// Drops the parsed script and destroys the bubble, so the next CallStoryEvent starts fresh and
	/// creates a new bubble.
	/// </summary>
	public void DestoryTalk()
	{
		xmlDoc = null;
		nodeList = null;
		commandIndex=0;
		top3 = null;
		if(bubbleTalk != null)
		{
			NGUITools.Destroy (bubbleTalk.gameObject);
			bubbleTalk = null;
		}
	}
}
