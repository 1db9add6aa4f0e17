/*
 * Runs an XML-scripted story scene one command at a time. CallStory stores the story name, the
 * start label and an end callback in static fields, then either loads the "Talk" scene behind a
 * loading screen or calls CallStoryEvent on the live instance. CallStoryEvent clears earlier story
 * objects and loads the script from Resources under "dao/" or from a downloaded story asset.
 * CheckGackground can first queue every background, music and sound the script names, and then
 * StartLabel jumps to "LabelStart". UpdateCommand reads the node at commandIndex and ParseCommand
 * runs it; each handler calls NextCommand directly or passes it as a callback, so the script moves
 * on asynchronously. When the index runs past the current label, Command_EndEvent reports the
 * event, and CompletedReportEnding tears everything down and either runs the callback or loads a
 * scene chosen from storyId or the event's stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Xml.Serialization;

[AddComponentMenu("Enjoy Cookie/ui/Ui Talk")]
public class UiTalk : MonoBehaviour {
	/// <summary>
	/// Read by CompletedReportEnding when no callback is set: "Town" and "MyRoom" pick a scene, and
	/// any other value falls back to the event's stage.
	/// </summary>
	public static string storyId;
	/// <summary>
	/// Looked up by CompletedReportEnding to find the event's stage; ConfromMasterGift overwrites
	/// it with the invite event id before the invite story is run.
	/// </summary>
	public static string eventId;
	public static string clickRoleId;
	public static int AffetrTalkLove;
		
	/// <summary>
	/// Set in Awake and cleared at the end of a story in the "Talk" scene; CallStory with
	/// isCloseMenu false calls through it, so an instance must already exist.
	/// </summary>
	public static UiTalk uiTalk = null;
	/// <summary>
	/// Auto and turbo are switched off for every new story, and ver is later used as the version
	/// when the story bundle has to be downloaded.
	/// </summary>
	public static void CallStory(bool isCloseMenu, string storyName, EnjoyParameters.OnCompleted back, string storyId = null, string eventId = null, int ver = 0) {
		Global.isTalkAuto = false;
		Global.isTalkTurbo = false;
		
		UiTalk.storyId = storyId;
		UiTalk.eventId = eventId;
		callBackAfterEvent = back;
		
		// The start label is fixed, so every script needs a child element named LabelStart under
		// its BaseEvent root.
		string labelName = "LabelStart";
		
		UiTalk.storyName = storyName;
		UiTalk.labelName = labelName;
		UiTalk.eventVer = ver;
		// Starts the talk log empty so lines from a previous story are not kept.
		TalkLogs.szTalkLogs = string.Empty;
		
		// With isCloseMenu true, room event checks are paused and the screen fades to black before
		// GotoTalkScene runs; the story itself is not started from here.
		if(isCloseMenu) {
			UiRoom.isPauseEventCheck = true;
            UiLoading.Beginning("black", GotoTalkScene);
		} else {
			// Runs in the current scene; passing false skips the screen-mode and live-texture
			// setup, and a locally found script starts at its label at once unless the scene is
			// "Live2D".
			uiTalk.CallStoryEvent(false);
		}
	}
	
	/// <summary>
	/// Releases the current room before loading the "Talk" scene and clears the room reference
	/// afterwards.
	/// </summary>
	private static void GotoTalkScene() {
        if (UiRoom.uiRoom != null) {
            UiRoom.uiRoom.ReleaseRoom();
        }
        Global.EnjoyLoadLevel("Talk");
        UiRoom.uiRoom = null;
    }
	
	public GameObject prefabTalkFrame;
	public GameObject prefabSelection;
	public GameObject prefabBackground;
	public GameObject prefabLight;
	public GameObject prefabPlaceName;
	public GameObject prefabLiveRoleTexture;
	public GameObject prefabBubbleTalk;
	public GameObject prefabTheather;
    public GameObject prefabNewHand;
	
	/// <summary>
	/// xmlDoc holds the parsed script and nodeList the children of the label now running; a
	/// commandIndex of -1 marks that no script is running.
	/// </summary>
	private XmlDocument xmlDoc;
	private XmlNodeList nodeList;
	
	private int commandIndex;
	//成員項目	
	private TalkFrame talkFrame;
	private TalkBackground talkBackground;
	private TalkLight talkLight;
	/// <summary>
	/// The TweenPosition on "Main Camera" drives Shake; Awake disables it until a shake starts.
	/// </summary>
	private TweenPosition tweenShake;
	private GameObject roomFront;
	private GameObject LiveRoleTexture;
	
	private UIButton BtnContinue;
	/// <summary>
	/// scaleFrame and FrameY are computed when the first Talk creates the frame; EmptyTalk reuses
	/// them to slide the frame off screen, and the next Talk uses FrameY to bring it back.
	/// </summary>
	private float scaleFrame;
    private int FrameY;
	private TweenColor tweenColorRole;
	private TweenPosition tweenPositionTalk;
    private BubbleTalk bubbleTalk;
	private GameObject LiveCameraRender;
    /// <summary>
    /// Set by the storage-submit callback and read by the Switch variable "總分".
    /// </summary>
    public static int billbardScore = 0;
    /// <summary>
    /// These static fields outlive a scene load, so values set by CallStory are still there when
    /// the new scene's instance starts the story.
    /// </summary>
    private static string storyName;
	private static string labelName;
	private static int eventVer;
	private static EnjoyParameters.OnCompleted callBackAfterEvent;
	
	/// <summary>
	/// The collider stays disabled here and is enabled only while a story is running; Awake also
	/// hides the continue button and the live camera render.
	/// </summary>
	void Awake() {
		EnjoyEscape.arrayEscapeClear();
		uiTalk = this;
		BoxCollider collider = this.gameObject.GetComponent<BoxCollider>();
		if(collider != null) {
            collider.enabled = false;
        }
        
        tweenShake = GameObject.Find("Main Camera").GetComponent<TweenPosition>();
        if(tweenShake != null) {
            tweenShake.enabled = false;
        }
        
        BtnContinue = EnjoyGameObject.GetComponent<UIButton>(gameObject,"BtnContinue");
        BtnContinue.gameObject.SetActive(false);
        LiveCameraRender = GameObject.Find("Camera Render");
        if(LiveCameraRender != null) {
        	LiveCameraRender.SetActive(false);
        }
	}
	
	/// <summary>
	/// Clears the previous script position and destroys every talk object first, so calling it
	/// again restarts cleanly.
	/// </summary>
	public void CallStoryEvent(bool isClose = true) {
		xmlDoc = null;
		nodeList = null;
		commandIndex = -1;
		
		DestoryTalkCompants();
		
		// roomFront becomes the parent for bubble talks; its name depends on the scene.
		switch(Application.loadedLevelName) {
            case "MainRoom":
                roomFront = GameObject.Find("RoomFront");
                break;
            default:
                roomFront = GameObject.Find("03_RoomFront");
                break;
        }
		
		if(storyName != null && labelName != null) {
			// A full open sets the screen mode and adds a hidden live-role texture 1.2 units below
			// centre; LiveRole commands later show it.
			if(isClose) {
				UiRoom.isPauseEventCheck = true;
				ScreenScale.SetScreenMode();
				if(LiveCameraRender != null) {
					LiveCameraRender.SetActive(false);
				}
                
                if(prefabLiveRoleTexture != null) {
					LiveRoleTexture = NGUITools.AddChild(gameObject,prefabLiveRoleTexture);
					LiveRoleTexture.transform.localPosition = new Vector3(0,-1.2f,0);
					LiveRoleTexture.SetActive(false);
					
				}

			}
			// While the collider is enabled the story is running; CompletedReportEnding disables
			// it again.
			BoxCollider collider = this.gameObject.GetComponent<BoxCollider>();
			if(collider != null) {
	            collider.enabled = true;
	        }
			
			// Local scripts come from Resources, for example storyName "Invite/E1" loads
			// "dao/Invite/E1".
			string storyPath = "dao/" + storyName;
			Debug.Log("處發事件：" + storyPath);
			TextAsset textAsset = Resources.Load(storyPath) as TextAsset;
			if(textAsset != null) {
				xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(textAsset.text);
				// The full open and the "Live2D" scene go through asset prefetching; otherwise the
				// script starts at once.
				if (isClose || Application.loadedLevelName=="Live2D") {
					CheckGackground();
				}
				else {
					StartLabel();
				}
				Resources.UnloadAsset(textAsset);
			} else {
				
				// Downloaded stories are keyed by the last path segment only, for example
				// "Invite/E1" becomes "E1", and that short name is stored back into the static
				// storyName.
				string[] arrayStory = storyName.Split('/');
				storyName = arrayStory[arrayStory.Length - 1];
				
				if(textAsset == null) {
					textAsset = EnjoyAsset.GetTextAsset("Story",null,storyName);
				}
				Debug.Log("找不到本機檔案,載入網路xml.............." + storyName);
				if(textAsset != null) {
					xmlDoc = new XmlDocument();
					xmlDoc.LoadXml(textAsset.text);
					if (isClose || Application.loadedLevelName=="Live2D") {
						CheckGackground();
					}
					else {
						StartLabel();
					}
					Resources.UnloadAsset(textAsset);
				} else {
					// If no text exists yet, a story asset that is already registered is read at
					// once; otherwise it is registered with eventVer and downloaded, and
					// CompletedStoryXml runs when loading finishes.
					EnjoyAsset asset = EnjoyAsset.GetAssetById("Story",storyName);
                    if(asset != null) {
                    	CompletedStoryXml();
                    } else {
                    	EnjoyAsset.AddAsset(storyName,"Story",true,eventVer);
                    	UiLoading.loading.LoadAssetBundle(true,CompletedStoryXml);
                    }
				}
				
			}
		} else {
			Debug.LogWarning("參數數量錯誤");
		}
	}

	/// <summary>
	/// Unlike CallStoryEvent, this keeps the current talk objects and collider and always goes
	/// through CheckGackground; the parameter hides the static field, and only the path-stripped
	/// name is written back to it.
	/// </summary>
	public void ReCallStoryEvent(string storyName) {
		xmlDoc = null;
		nodeList = null;
		commandIndex = -1;	
			
		if(storyName != null && labelName != null) {

			string storyPath = "dao/" + storyName;
			Debug.Log("處發事件：" + storyPath);
			TextAsset textAsset = Resources.Load(storyPath) as TextAsset;

			string[] arrayStory = storyName.Split('/');
			storyName = arrayStory[arrayStory.Length - 1];
			UiTalk.storyName = storyName;
			if(textAsset == null) {
				textAsset = EnjoyAsset.GetTextAsset("Story",null,storyName);
			}
			Debug.Log("處發事件................" + textAsset);
			if(textAsset != null) {
				Debug.Log("處發事件................1");
				xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(textAsset.text);
				Resources.UnloadAsset(textAsset);
				CheckGackground();
			} else {
				Debug.Log("處發事件................2");
				EnjoyAsset asset = EnjoyAsset.GetAssetById("Story",storyName);
                if(asset == null) {
                    EnjoyAsset.AddAsset(storyName,"Story",true,eventVer);
                    UiLoading.loading.LoadAssetBundle(true,CompletedStoryXml);
                } else {
                    CompletedStoryXml();
                }
			}
		} else {
			Debug.LogWarning("參數數量錯誤");
		}
	}
	
	
	/// <summary>
	/// Reads the downloaded story by the short storyName; in "Town" a loading overlay is opened
	/// first, and the Ending call in CompletedAssetBundle closes it.
	/// </summary>
	private void CompletedStoryXml() {
		TextAsset textAsset = null;
		if(Application.loadedLevelName == "Town") {
			UiLoading.Beginning("none",null);
		}
		textAsset = EnjoyAsset.GetTextAsset("Story",null,storyName);
		if(textAsset != null) {
			xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(textAsset.text);
			Resources.UnloadAsset(textAsset);
		}
		CheckGackground();
	}
	
	/// <summary>
	/// Walks every command under every label, not only the start label, and queues the assets they
	/// name so the whole story can play without further downloads.
	/// </summary>
	private void CheckGackground() {
		XmlNodeList stories = xmlDoc.SelectSingleNode("BaseEvent").ChildNodes;
		// Resets the download file count before new assets are queued.
		EnjoyAsset.fileNum = 0;
        
		foreach (XmlElement story in stories) {
            XmlNodeList commandList = story.ChildNodes;
            foreach(XmlElement command in commandList) {
                string typeId = command.GetAttribute("id");
                switch(typeId) {
                    case "TheatherPic":
                    case "Background":
                	case "BackgroundAdd":
                        string bgType = command.GetAttribute("bg");
                        // "BGMap" is not an asset name; it is replaced by the town map background
                        // before it is queued.
                        if(bgType == "BGMap") {
                            bgType = UiTown.GetMapBg();
                        }
                        if(bgType.Length > 0) {
                            EnjoyAsset.AddAsset(bgType,"BG",true,1);
                        }
                        break;
                    case "Music":
                        // Tracks in this list are skipped and never queued for download.
                        string[] noneExsitMusc = new string[] {"SP_BGM_Battle_game","SP_BGM_Female_lead","SP_BGM_MainMenu"};
 						string muscName = command.GetAttribute("track");
                        if(muscName.Length > 0 && Array.IndexOf(noneExsitMusc,muscName) < 0) {
                            EnjoyAsset.AddAsset(muscName,"Music",true,1);
                        }
                        break;
                    case "Sound":
                        muscName = command.GetAttribute("track");
                        // GetAttribute returns an empty string for a missing attribute, so the
                        // length check skips Sound commands without a track.
                        if(muscName != null && muscName.Length > 0) {
                            EnjoyAsset.AddAsset(muscName,"Sound",true,1);
                        }
                        break;
                }
            }
        }
        // After the bundles load, CompletedAssetBundle closes the loading screen and only then
        // starts the label.
        UiLoading.loading.LoadAssetBundle(true,CompletedAssetBundle);
	}
	
	private void CompletedAssetBundle() {
		UiLoading.Ending(StartLabel);
	}
	
	public void StartLabel() {
		GotoLabel(labelName);
	}
	
	/// <summary>
	/// Jumps by resetting the index to 0 under the named child of BaseEvent; Selection, Switch and
	/// GotoNode reuse this to branch.
	/// </summary>
	public void GotoLabel(string label) {
		nodeList = xmlDoc.SelectSingleNode("BaseEvent").SelectSingleNode(label).ChildNodes;
		commandIndex = 0;
		UpdateCommand();
	}
	
	/// <summary>
	/// Runs the command at commandIndex; an index past the end, for example 5 in a label of 5
	/// commands, ends the event.
	/// </summary>
	private void UpdateCommand() {
		if(xmlDoc!= null && nodeList != null && commandIndex >= 0 && commandIndex < nodeList.Count) {
			XmlNode commandNode = nodeList.Item(commandIndex);
			if (commandNode != null) {
				ParseCommand(commandNode);
			} else {
				Debug.Log("對話結束..........."+ "commandIndex="+commandIndex);
				Command_EndEvent();
			}
		} else {
			Debug.Log("對話結束..........."+ "commandIndex="+commandIndex);
			Command_EndEvent();
		}
	}
	
	//命令解析-----------------------
	private void ParseCommand(XmlNode commandNode) {
		//命令列
		if(commandNode.Name == "Command") {
			// A missing attribute reads back as null from the Hashtable, which is why optional
			// attributes are null-checked before int.Parse.
			Hashtable attrs = Xml2HashTable(commandNode.Attributes);
			string idStr = attrs["id"] as string;
			
			Debug.Log(DateTime.Now+"............................ParseCommand.id=" + idStr);
			// Cases move on by calling NextCommand now, by passing it as a callback, or by jumping
			// with GotoLabel; cases that do none of these, such as CheckEvent, TouchMode and
			// unknown ids, leave the script at this index until something else calls NextCommand
			// or GotoLabel.
			switch (idStr) {
			// An empty or missing track stops the music instead of playing.
			case "Music":
				if(attrs["track"] != null) {
					string track = (string) attrs["track"];
					if(track.Length>0) {
						EnjoyMusic.SetMusic("story",attrs["track"] as string,true);
					} else {
						EnjoyMusic.StopMusic();
					}
				} else {
					EnjoyMusic.StopMusic();
				}		
				NextCommand();
				break;
			// wait, time and volume are all required; wait equal to 1 is passed as a flag, and
			// NextCommand runs when the fade finishes.
			case "MusicVolume":
				int wait = int.Parse(attrs["wait"] as string);
				int time = int.Parse(attrs["time"] as string);
				int volume = int.Parse(attrs["volume"] as string);
				EnjoyMusic.FadeVolume(wait == 1,time,volume,NextCommand);
				break;
			// Sounds are skipped in turbo mode; repeat 1 loops the sound (count -1), and any other
			// value or a missing repeat plays it once.
			case "Sound":
				if(!Global.isTalkTurbo) {
					string track = attrs["track"] as string;
					if(track == null || track.Length == 0) {
						EnjoySound.StopSounds(EnjoySound.SoundType.SoundStory,null);
					} else if(attrs["repeat"] != null) {
						int repeat = int.Parse(attrs["repeat"] as string);
						if(repeat == 1) {
							EnjoySound.AddSound(EnjoySound.SoundType.SoundStory,track,-1);
						} else {
							EnjoySound.AddSound(EnjoySound.SoundType.SoundStory,track,1);
						}
					} else {
						EnjoySound.AddSound(EnjoySound.SoundType.SoundStory,track,1);
					}
				}
				NextCommand();
				break;
			// The talk frame is closed before a background change; the background object is
			// created and initialised once, and without a prefab the command is skipped.
			case "Background":
				if(talkFrame != null) {
					talkFrame.CloseTalkFrame();
				}
				if(talkBackground == null && prefabBackground != null) {
					talkBackground = ((GameObject)Instantiate(prefabBackground)).GetComponent<TalkBackground>();
					talkBackground.Inital();
				}
				
				if(talkBackground != null) {
					talkBackground.SetCallback(NextCommand);
					talkBackground.SatrFadeBackground(attrs);
				} else {
					NextCommand();
				}
				break;
			// Adds a layered background on the same lazily created object; its callback moves the
			// script on.
			case "BackgroundAdd":
				if(talkFrame != null) {
					talkFrame.CloseTalkFrame();
				}
				if(talkBackground == null) {
					talkBackground = ((GameObject)Instantiate(prefabBackground)).GetComponent<TalkBackground>();
					talkBackground.Inital();
				}
				talkBackground.SetCallback(NextCommand);
				talkBackground.AddSubBackground(attrs);
				break;
			case "BgSize":
				if(talkBackground == null) {
					talkBackground = ((GameObject)Instantiate(prefabBackground)).GetComponent<TalkBackground>();
					talkBackground.Inital();
				}
				talkBackground.SetCallback(NextCommand);
				talkBackground.ChangeSize(attrs);
				break;
			// Closes the talk frame and sets the screen colour through TalkLight, which calls
			// NextCommand when done.
			case "Light":
				if(talkFrame != null) {
					talkFrame.CloseTalkFrame();
				}
				if(talkLight == null) {
					talkLight = NGUITools.AddChild(this.gameObject,prefabLight).GetComponent<TalkLight>();
				}
				talkLight.SetCallback(NextCommand);
				talkLight.SetScreenColor(attrs);
				break;
			// Captions reuse the TalkLight object; size defaults to 0 and the text is logged as
			// type 4.
			case "Caption":
				if(talkLight == null) {
					talkLight = NGUITools.AddChild(this.gameObject,prefabLight).GetComponent<TalkLight>();
				}
				
				int size = 0;
				if(attrs["size"] != null) {
					size = int.Parse(attrs["size"] as string);
				}
				// Scripts write line breaks as the two characters backslash and n; for example
				// "A\nB" becomes two lines.
				string caption = commandNode.InnerText.Replace("\\n","\n");
				
				talkLight.SetTalkSize(size);
				talkLight.SetCallback(NextCommand);
				talkLight.SetCaption(caption);
				TalkLogs.AddLog(4,null,caption);
				break;
			// degree is required; the script moves on at once and does not wait for the shake to
			// finish.
			case "Shake":
				Command_Shake(int.Parse(attrs["degree"] as string));
				NextCommand();
				break;
			// The first Talk creates the frame with scale min(1, width/640) and a y offset; for
			// width 480 and height 960, scale is 0.75 and FrameY is -480 + (int)100.125 = -380.
			case "Talk":
				bool newFrame = false;
				if(talkFrame == null) {
					newFrame = true;
					
					if(ScreenScale.screenWidth > 640) {
				 		scaleFrame = 1;
					} else {
						scaleFrame = ScreenScale.screenWidth/640f;
					}
					FrameY = -ScreenScale.screenHeight/2+(int)(133.5f*scaleFrame);
                    
					GameObject talkFrameGameObject = NGUITools.AddChild(this.gameObject,prefabTalkFrame);
					talkFrame = talkFrameGameObject.GetComponent<TalkFrame>();
					talkFrameGameObject.transform.localScale = new Vector3(scaleFrame,scaleFrame,1f);
					talkFrameGameObject.transform.localPosition = new Vector3(0,FrameY,0);
				} else {
					// An existing frame is put back at FrameY, which undoes an earlier EmptyTalk
					// slide-out.
					talkFrame.transform.localPosition = new Vector3(0,FrameY,0);
				}
				size = 0;
				
				if(attrs["role"] != null) {
					RoleBig.roleBig.SetTalking(attrs["role"] as string);
				}
				
				// A new voice line stops the previous voice first; voices are skipped in turbo
				// mode.
				if(attrs["voice"] != null && !Global.isTalkTurbo) {
					EnjoySound.StopSounds(EnjoySound.SoundType.SoundVoice,null);
					EnjoySound.AddSound(EnjoySound.SoundType.SoundVoice,attrs["voice"] as string,1);
				}
				
				if(attrs["size"] != null) {
					size = int.Parse(attrs["size"] as string);
				}
				// mode defaults to 1 and keep to 0; mode is also the type written to the talk log.
				int mode = 1;
				if(attrs["mode"] != null) {
					mode = int.Parse(attrs["mode"] as string);
				}
				int keep = 0;
				if(attrs["keep"] != null) {
					keep = int.Parse(attrs["keep"] as string);
				}
				talkFrame.SetCallback(NextCommand);
				talkFrame.SetKeep(keep);
				talkFrame.SetFrameMode(mode);
				talkFrame.SetTalkSize(size);
				string roleName = attrs["talkName"] as string;
				talkFrame.SetRoleName(roleName);
				string talk = commandNode.InnerText.Replace("\\n","\n");
				talkFrame.SetRoleTalk(talk,newFrame);
				TalkLogs.AddLog(mode,roleName,talk);
		
				break;
			// Each child node becomes one option; the chosen option's label is handled by
			// TalkSelection, not here.
			case "Selection":
				Command_Selection(commandNode.ChildNodes);
				break;
			// With nobody on stage it moves on at once; with wait 1 and a live texture that is not
			// fully transparent, the texture fades to alpha 0 over 0.3 s after 0.1 s, and
			// CompletedHideRole hides the roles and moves on.
			case "EmptyRole":
				if(!RoleBig.roleBig.IsAnyoneOnStage()) {
					tweenColorRole = null;
					NextCommand();
				} else {
					if(attrs["wait"] != null) {
						int iwait = int.Parse(attrs["wait"] as string);
						if(iwait == 1 && LiveRoleTexture != null) {
							//有動畫款
							if (!LiveRoleTexture.GetComponent<UITexture>().color.Equals(new Color(1,1,1,0))) {
								tweenColorRole = TweenColor.Begin(LiveRoleTexture,0.3f,new Color(1,1,1,0));
								tweenColorRole.delay = 0.1f;
								EventDelegate.Add(tweenColorRole.onFinished,CompletedHideRole);
								BeginLiveHideRole();
							} else {
								CompletedLiveFadeRole();
								RoleBig.roleBig.HideRoles();
								tweenColorRole = null;
								NextCommand();
							}	
						} else {
							CompletedLiveFadeRole();
							RoleBig.roleBig.HideRoles();
							tweenColorRole = null;
							NextCommand();
						}
					} else {
						CompletedLiveFadeRole();
						RoleBig.roleBig.HideRoles();
						tweenColorRole = null;
						NextCommand();
					}
				}
				
				break;
			// A new place-name object is added for each command; on screens wider than 640 it sits
			// at x -160, otherwise 160 in from the left edge (width 480 gives -80), and 80 above
			// the top edge.
			case "PlaceName":
				GameObject placeName = NGUITools.AddChild(this.gameObject,prefabPlaceName);

				if(ScreenScale.screenWidth > 640) {
					placeName.transform.localPosition = new Vector3(-160,ScreenScale.screenHeight/2 + 80,0);
				} else {
					placeName.transform.localPosition = new Vector3(-ScreenScale.screenWidth/2 + 160,ScreenScale.screenHeight/2 + 80,0);
				}
				TalkPlaceName talkPlaceName = placeName.GetComponent<TalkPlaceName>();
				talkPlaceName.SetPlaceName(attrs,NextCommand);
				break;
			// wait 1 slides the frame down by 300 × scaleFrame over 0.5 s, or 0.1 s in turbo,
			// without closing it; a frame that is already down, or a command without wait 1, is
			// closed instead.
			case "EmptyTalk":
				if(talkFrame != null) {
					if(attrs["wait"] != null && int.Parse(attrs["wait"] as string) == 1) {
						if(talkFrame.transform.localPosition.y != FrameY - (300 * scaleFrame)) {
							float speed = 0.5f;
							if(Global.isTalkTurbo) {
								speed = 0.1f;
							}
							tweenPositionTalk = TweenPosition.Begin(talkFrame.gameObject,speed,new Vector3(0,FrameY-(300 * scaleFrame),0));
							EventDelegate.Add(tweenPositionTalk.onFinished,CompletedFadeTalk);
						} else {
							if(talkFrame != null) {
								talkFrame.CloseTalkFrame();
							}
							NextCommand();
						}
					} else {
						if(talkFrame != null) {
							talkFrame.CloseTalkFrame();
						}
						NextCommand();
					}
				} else {
					NextCommand();
				}
				break;
			case "Switch":
				Command_Switch(attrs["varName"] as string,commandNode.ChildNodes);
				break;
			case "GotoNode":
				GotoLabel(attrs["goto"] as string);
				break;
			// Does nothing and does not move on.
			case "CheckEvent":
				break;
			case "EndEvent":
				NextCommand();
				break;
			// time is in milliseconds and turbo halves it with integer division, so 1501 becomes
			// 750 and waits 0.75 s.
			case "Pause":
				int sleepTime = int.Parse(attrs["time"] as string);
				if(Global.isTalkTurbo) {
					sleepTime = sleepTime/2;
				}
				StartCoroutine(Command_WaitForNext(sleepTime));
				break;
			case "EnableSD":
				NextCommand();
				break;
			case "Live2D":
				RoleBig.roleBig.CreateRole(attrs);
				NextCommand();
				break;
			// A new role fades its live texture from alpha 0 to 1 over 0.6 s and moves on when the
			// fade finishes; a role already on stage is updated in place and the script moves on
			// at once.
			case "LiveRole":
				//完全一樣的存在就吃掉
				
				if(!RoleBig.roleBig.IsOnStage(attrs["role"] as string)) { 
					RoleBig.roleBig.ShowRole(attrs,LiveRoleTexture != null);
					if(LiveCameraRender != null) {
						LiveCameraRender.SetActive(true);
					}
					if(LiveRoleTexture != null) {
						LiveRoleTexture.SetActive(true);
					}
				
					if(LiveRoleTexture != null) {
						BeginLiveFadeRole();
						LiveRoleTexture.GetComponent<UITexture>().color = new Color(1,1,1,0);
						tweenColorRole = TweenColor.Begin(LiveRoleTexture,0.6f,new Color(1,1,1,1));
						tweenColorRole.from = new Color(1,1,1,0);
						tweenColorRole.method = UITweener.Method.EaseOut;
						EventDelegate.Add(tweenColorRole.onFinished,CompletedFadeRole);
					} else {
						CompletedLiveFadeRole();
						NextCommand();
					}	
				} else {
					RoleBig.roleBig.ShowRole(attrs,true);
					CompletedLiveFadeRole();
					NextCommand();
				}
				break;
			// Closes the frame and shows the touch tutorial without calling NextCommand.
			case "TouchMode":
				if(talkFrame != null) {
					talkFrame.CloseTalkFrame();
				}
				if(UiTouchLive2d.uiTouchLive2d != null) {
					UiTouchLive2d.uiTouchLive2d.ShowTouchTeach();
				}
				break;
			// During an album replay the ending is skipped; otherwise the event end is reported,
			// the playing event is cleared, and CompletedStoryEnding loads the next scene after
			// the story ending is saved.
			case "StoryEnding":
			case "TestEnding":
                if (UiAlbum.playEvent != null) {
                    NextCommand();
                }
                else {
				    Save2DB.PlayEvent(BaseEvent.PlayingEventId,BaseEvent.PlayingEventSelection,"end");
				    BaseEvent.PlayingEventId = null;
				    BaseEvent.PlayingEventSelection = -1;
				    Save2DB.StoryEnding(Player.myPlayer.storyId,CompletedStoryEnding);
                }
			    break;
			// The bubble is created once under roomFront and reused; it calls NextCommand when it
			// closes.
			case "BubbleTalk":
				if (bubbleTalk == null) {
					GameObject bubbleTalkObj = NGUITools.AddChild(roomFront,prefabBubbleTalk);
					bubbleTalk = bubbleTalkObj.GetComponent<BubbleTalk>();
				}
				string talk1 = commandNode.InnerText.Replace("\\n","\n");
				bubbleTalk.OpenGui(attrs["role"] as string,talk1,NextCommand);
				break;
			// role must name a scene object with a RoleSD; its roleId selects that role's "Hello"
			// line.
			case "PlayerHello":
				if (bubbleTalk == null) {
					GameObject bubbleTalkObj = NGUITools.AddChild(roomFront,prefabBubbleTalk);
					bubbleTalk = bubbleTalkObj.GetComponent<BubbleTalk>();
				}
				string roleName1 = attrs["role"] as string;
				GameObject roleObj = GameObject.Find(roleName1);
				RoleSD roleSD = roleObj.GetComponent<RoleSD>();
				bubbleTalk.OpenGui(roleName1,BaseTalk.TalkContent(roleSD.roleId,"Hello"),NextCommand);
				break;
			// The theatre object is created hidden (panel alpha 0) the first time it is needed;
			// pictures are only added here, and the script moves on at once.
			case "TheatherPic":
				//戲劇
				if (Theather.uiTheather == null) {
					GameObject theatherObj = NGUITools.AddChild(this.gameObject,prefabTheather);
					Theather.uiTheather = theatherObj.GetComponent<Theather>();
					Theather.uiTheather.GetComponent<UIPanel>().alpha = 0;
				}
				Theather.uiTheather.AddPic(attrs);
				NextCommand();
				break;
			// Plays the pictures added so far and moves on when playback calls back.
			case "TheatherPlay":
				if (Theather.uiTheather == null) {
					GameObject theatherObj = NGUITools.AddChild(this.gameObject,prefabTheather);
					Theather.uiTheather = theatherObj.GetComponent<Theather>();
					Theather.uiTheather.GetComponent<UIPanel>().alpha = 0;
				}
				if (Theather.uiTheather != null) {
					Theather.uiTheather.PlayTheater(NextCommand);
				}
				break;
			case "TheatherTalk":
				string talk2 = commandNode.InnerText.Replace("\\n","\n");
				if (Theather.uiTheather != null) {
					Theather.uiTheather.AddTalk(attrs,talk2,NextCommand);
				} else {
					NextCommand();
				}
				break;
			case "TheatherEnd":
				if (Theather.uiTheather != null) {
					Theather.uiTheather.EndTheater(NextCommand);
				} else {
					NextCommand();
				}
				break;
			// Opens the gift list in 2D touch mode; ConfromMasterGift decides what happens next,
			// so this case does not move on by itself.
			case "ListGifts":
                if (UiMasterGift.uiMasterGift != null) {
                    LAppModel.isTouchMode = true;
                    LAppLive2DManager.Instance.SetTouchMode2D(true);
                    UiMasterGift.uiMasterGift.openGui(ConfromMasterGift,UiTown.clickRoleId);
                }
                
                // When the tutorial was waiting on this load, it is rebuilt on this object.
                if (UiNewHand.isWaitingForLoading) {
                    UiNewHand.isWaitingForLoading = false;
                    UiNewHand.RebuildNewHand(this.gameObject,prefabNewHand);
                }
                break;
            // Saves one achievement, and CompltedSave2DB moves on after the save.
            case "AddAchieve":
            	RewardObject achieveReward = new RewardObject();
            	achieveReward.PushRewardItem("ACHIEVE",attrs["achieveId"] as string,1,null,"add");
				Save2DB.SaveRewardObject("AddAchieve",false,achieveReward.arryItems,CompltedSave2DB);
                break;
            // Clears the score before the submit window opens; CompltedBillboardCookie receives
            // the new score and moves on, and without that window the script does not move on.
            case "BillboardCookie":
                if(UiStorageSubmit.uiStorageSubmit != null) {
                	billbardScore = 0;
                	
                    EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
                    
                    UiStorageSubmit.uiStorageSubmit.OpenGui(CompltedBillboardCookie);
                }
                break;
            // The reward fields are kept in instance fields so CompltedBillboadBonus can build its
            // message; "#BillboardName#" in the text is replaced with the billboard name.
            case "AddStorage":
                RewardObject reward = new RewardObject();
                bonusType = attrs["itemType"] as string;
				bonusId = attrs["itemId"] as string;
				bonusCount = int.Parse(attrs["itemCount"] as string);
				bonusSubject = commandNode.InnerText.Replace("\\n","\n");
				bonusSubject = bonusSubject.Replace("#BillboardName#",BaseBillboardReward.billboardName);
                reward.PushRewardItem(bonusType,bonusId,bonusCount,null,"add");
                
                Debug.Log("顯示獲得獎勵......."+bonusType + "," + bonusId + "," + bonusCount + "," + bonusSubject + "," + attrs["isShow"]);
                // isShow "1" shows a popup and moves on when it is confirmed; otherwise the fields
                // are cleared and the script moves on right after the save.
                if(attrs["isShow"] as string == "1") {
                	Save2DB.SaveRewardObject("BillboadBonus",false,reward.arryItems,CompltedBillboadBonus,true);
                } else {
                	bonusType = string.Empty;
					bonusId = string.Empty;
					bonusCount = 0;
					bonusSubject = string.Empty;
                	Save2DB.SaveRewardObject("BillboadBonus",false,reward.arryItems,CompltedSave2DB,true);
                }
                break;
			default:
				break;
			}
			attrs.Clear();
			attrs = null;
	
		} else {
			Debug.LogWarning("命令錯誤：" + "commandNode.Name=" + commandNode.Name);
		}
	}
	
	//------------------------	
	public void NextCommand() {
		commandIndex ++;
		UpdateCommand();
	}
	
	//--------------
	public void SetTypeAuto() {
		if(talkFrame != null) {
			talkFrame.SetTypeAuto();
		}
		if(talkLight != null) {
			talkLight.SetTypeAuto();
		}
	}
	
	//--------------
	public void SetTypeTurbo() {
		if(talkFrame != null) {
			talkFrame.SetTypeTurbo();
		}
		if(talkLight != null) {
			talkLight.SetTypeTurbo();
		}
	}
	
	//Command------------------
	void CompletedReward(int sel) {
		NextCommand();
	}
	
	//-----------------
	private void Command_Shake(int degree) {
		if(tweenShake != null) {
			tweenShake.Reset();
			tweenShake.enabled = true;
			tweenShake.to = new Vector3(degree/100f,0,0);
			EventDelegate.Add(tweenShake.onFinished,CompletedShake);
            
            if(LiveRoleTexture != null && LiveRoleTexture.activeSelf) {
                TweenPosition.Begin(LiveRoleTexture,0.3f,new Vector3(degree,0,0));
            }
		}
	}
	
	//---------------
	private void CompletedShake() {
		if(tweenShake != null) {
			tweenShake.gameObject.transform.localPosition = new Vector3(0,0,100);
			tweenShake.enabled = false;
			EventDelegate.Remove(tweenShake.onFinished,CompletedShake);
		}
	}
	
	/// <summary>
	/// Holds the TalkSelection components on screen now; null when no options exist.
	/// </summary>
	ArrayList arrySelection;
	
	/// <summary>
	/// Carry the AddStorage reward from ParseCommand to the popup built in CompltedBillboadBonus.
	/// </summary>
	private int bonusCount = 0;
    private string bonusType = string.Empty;
    private string bonusId = string.Empty;
    private string bonusSubject = string.Empty;
    
	private void Command_Selection(XmlNodeList nodeList) {
		if(arrySelection != null) {
			for(int i=0;i<arrySelection.Count;i++) {
				TalkSelection sel = (TalkSelection) arrySelection[i];
				NGUITools.Destroy(sel);
			}
			arrySelection.Clear();
		} else {
			arrySelection = new ArrayList();
		}
		
		// Options are laid out from the bottom up: with height 960 and 3 options the first y is
		// -480 + 270 + 251 = 41, and each next option sits 90 lower.
		int iniX = -ScreenScale.screenWidth/2+150;
		int iniY = -ScreenScale.screenHeight/2+nodeList.Count*90+91+100+60;
		int targetX = 0;
		
		for(int i=0;i<nodeList.Count;i++) {
			XmlNode selNode = nodeList[i];
			XmlAttributeCollection attrs = selNode.Attributes;
			
			string gotoLabel = string.Empty;
			int selLove = 0;
			for(int j=0;j<attrs.Count;j++) {
				XmlAttribute attr = attrs[j];
				switch(attr.Name) {
					case "goto":
						gotoLabel = attr.Value;
                        // While an event is being replayed, the option whose index equals the
                        // stored selection is taken at once without showing buttons; options
                        // already built are destroyed first.
                        if(BaseEvent.PlayingEventId != null && BaseEvent.PlayingEventId.Length > 0 && BaseEvent.PlayingEventSelection == i) {
                            uiTalk.DestroySelection();
                            uiTalk.GotoLabel(gotoLabel);
                            return;
                        }
						break;
					case "love":
						selLove = int.Parse(attr.Value);
						break;
				}
			}
			
			GameObject selection = NGUITools.AddChild(this.gameObject,prefabSelection);
			// Each option starts off screen and slides to x 0 with 0.2 s more delay than the one
			// before; with width 640 the first starts at -542 and each next one 100 further left.
			selection.transform.localPosition = new Vector3(iniX - (372 - targetX),iniY,0);
			TweenPosition tween = TweenPosition.Begin(selection,0.3f,new Vector3(0,iniY,0));
			tween.delay = 0.2f*i;
			iniY = iniY - 90;
			targetX = targetX - 100;
			
			TalkSelection sel = selection.GetComponent<TalkSelection>();
			sel.SetGoToLabel(i,gotoLabel,selLove);
			sel.SetSelection(selNode.InnerText);
			arrySelection.Add(sel);
			
			if(i == nodeList.Count-1) {
				//所有選項建立完才加入事件
				for(int j=0;j<arrySelection.Count;j++) {
					TalkSelection sel1 = (TalkSelection) arrySelection[j];
					sel1.AddButtonEvent();
				}
			}
		}
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
	}
	
	/// <summary>
	/// Reads one value by name, then jumps to the label of the first Range child whose inclusive
	/// min–max holds it; for example 45 against 0–30 and 31–60 takes the second.
	/// </summary>
	private void Command_Switch(string varName,XmlNodeList nodeList) {
		if (Player.myPlayer != null) {
			int value1 = 0;
			switch (varName) {
				// Names not listed here read the "ART" storage count of that name.
				case "心跳數":
					value1 = UiTouchLive2d.getTouchScore();
					break;
				case "總心跳":
					value1 = RankMassage.getMyScore() + UiTouchLive2d.getTouchScore();
					break;
				case "慢點":
					value1 = UiTouchLive2d.totalSlowTimes;
					break;
				case "滿花":
					value1 = UiTouchLive2d.totalFullTimes;
					break;
				case "熟練度":
					value1 = Player.myPlayer.exp;
					break;
				case "親密度":
					value1 = Storage.GetStorageCount("ITEM","Love");
					break;
				case "心情":
					// Random.Range with ints excludes its maximum, so this gives 0–100; the value
					// becomes 1 when the roll is above the current mood, with 0 mood replaced by
					// the initial town mood.
					int targetMood = UnityEngine.Random.Range(1,1000)%101;
					int nowMood = Storage.GetStorageCount("MOOD",UiTown.clickRoleId);
					if (nowMood == 0) {
                        nowMood = BaseParameters.townInitalMood;
                    }
                    if (targetMood > nowMood) {
						value1 = 1;
					} else {
						value1 = 0;
					}
					break;
				case "Coin":
					value1 = Player.myPlayer.gameCoin;
					break;
				case "Gem":
					value1 = Player.myPlayer.enjoyCoin;
					break;
				case "等級":
					value1 = Player.myPlayer.level;
					break;
				case "亂數":
					// 1–303 holds exactly three of each residue, so the result is uniform over
					// 0–100.
					value1 = UnityEngine.Random.Range(1,304)%101;
					Debug.Log("取得亂數=" + value1);
					break;
				case "總分":
					value1 = billbardScore;
					break;
				default:
					value1 = Storage.GetStorageCount("ART",varName);
					break;
			}
			string defalutGoto = null;
			bool gotoLabelOk = false;
			// The loop stops at the first matching Range; a Default child is used only when none
			// matches, and if there are several, the last one read wins.
			for(int i=0;i<nodeList.Count;i++) {
				XmlNode ifNode = nodeList[i];
				Hashtable attrs = Xml2HashTable(ifNode.Attributes);
				
				if(ifNode.Name == "Range") {
					int min = int.Parse(attrs["min"] as string);
					int max = int.Parse(attrs["max"] as string);
					
					if(value1 >= min && value1 <= max) {
						gotoLabelOk = true;
						GotoLabel(attrs["goto"] as string);
						break;
					}
				} else if (ifNode.Name == "Default") {
					defalutGoto = attrs["goto"] as string;
				}
			}
			// With neither a matching Range nor a Default the script continues with the next
			// command.
			if(!gotoLabelOk) {
				if(defalutGoto != null) {
					GotoLabel(defalutGoto);
				} else {
					NextCommand();
				}
			}
		} else {
			// Without a player the warning is the only effect, and the index is not moved.
			Debug.LogWarning("沒有玩家參數，請從Main進入遊戲");
		}
	}
	
	IEnumerator Command_WaitForNext(int time) {
		yield return new WaitForSeconds(time/1000f);
		NextCommand();
	}
	
	/// <summary>
	/// Releases every talk object this class creates, plus the Live2D roles, and hides the live
	/// render camera.
	/// </summary>
	private void DestoryTalkCompants() {
		DestroySelection();
		DestroyTalkFrame();
		DestroyTalkBackground();
		DestroyTalkLight();
		DestroyBubbleTalk();
        if(RoleBig.roleBig != null) {
            RoleBig.roleBig.ReleaseRoles();
        }
		NGUITools.Destroy(LiveRoleTexture);
		if(LiveCameraRender != null) {
			LiveCameraRender.SetActive(false);
		}
		LiveRoleTexture = null;
	}
	
	/// <summary>
	/// A playing event is marked with album status 10 and reported, and the playing id is cleared
	/// right after the report call; with no playing event, the ending runs at once with a success
	/// result.
	/// </summary>
	public void Command_EndEvent() {
		TalkLogs.szTalkLogs = string.Empty;
		bool reporting = false;
		if(BaseEvent.PlayingEventId != null && BaseEvent.PlayingEventId.Length > 0) {
			Album album = Album.GetAlbumByEventId(BaseEvent.PlayingEventId);
			if(album != null) {
				album.status = 10;
			}
			reporting = true;
			Save2DB.PlayEvent(BaseEvent.PlayingEventId,BaseEvent.PlayingEventSelection,"end",0,CompletedReportEnding);
			BaseEvent.PlayingEventId = null;
			BaseEvent.PlayingEventSelection = -1;
		} 
		
		if(!reporting) {
			CompletedReportEnding(1,"SUCCESS");
		}
	}
	
	/// <summary>
	/// Tears down and resets the same state CallStoryEvent sets up; the end callback runs once and
	/// is cleared, and only without a callback does the "Talk" scene pick a scene to load.
	/// </summary>
	void CompletedReportEnding(int resultCode,string descript) {
		DestoryTalkCompants();

		BoxCollider collider = this.gameObject.GetComponent<BoxCollider>();
		if(collider != null) {
            collider.enabled = false;
        }
		xmlDoc = null;
		nodeList = null;
		commandIndex = -1;
		
		EnjoySound.StopSounds(EnjoySound.SoundType.SoundStory,null);
		
		if(callBackAfterEvent != null) {
			callBackAfterEvent();
			callBackAfterEvent = null;
		} else {
			if(Application.loadedLevelName == "Talk") {
				Debug.Log("事件結束....." + storyId);
				// During an album replay no scene is loaded here.
				if (UiAlbum.playEvent != null) {
					//回到畫廊
				}
				else {
				switch (storyId) {
					case "Town":
						EnjoyMusic.ResumeMainMusic("SP_BGM_Female_lead");
						Global.EnjoyLoadLevel("Town");
						break;
					case "MyRoom":
						EnjoyMusic.ResumeMainMusic("SP_BGM_Female_lead");
						Global.EnjoyLoadLevel("MainRoom");
						break;
					default:
						// A missing event or a "Room" stage goes back to "Room"; "MyRoom" opens
						// the player's own room; any other stage is loaded by name.
						BaseEvent baseEvent = BaseEvent.GetEventById(eventId);
						if(baseEvent != null && baseEvent.stage != "Room") {
							if (baseEvent.stage == "MyRoom") {
								EnjoyMusic.SetMusic("main","SP_BGM_Female_lead",true);
								UiMainRoom.nowUid = Player.myPlayer.uid;
								UiMainRoom.fromWhere = UiRoom.FromWhere.FromMission;
								Global.EnjoyLoadLevel("MainRoom");
							} else {
								EnjoyMusic.ResumeMainMusic(null);
								Global.EnjoyLoadLevel(baseEvent.stage);
							}
						} else {
							EnjoyMusic.ResumeMainMusic(null);
							Global.EnjoyLoadLevel("Room");
						}
						break;
				}
				}
				// Cleared only when leaving the "Talk" scene this way; in other scenes the
				// instance stays registered.
				uiTalk = null;
			}
		}
	}
	
	public void DisableSelection() {
		if(arrySelection != null) {
			for(int i=0;i<arrySelection.Count;i++) {
				TalkSelection sel = (TalkSelection) arrySelection[i];
				sel.DisableButton();
			}
		}
	}
	
	/// <summary>
	/// Setting the list to null makes the next Selection build a fresh list.
	/// </summary>
	public void DestroySelection() {
		if(arrySelection != null) {
			for(int i=0;i<arrySelection.Count;i++) {
				TalkSelection sel = (TalkSelection) arrySelection[i];
				NGUITools.Destroy(sel.gameObject);
			}
			arrySelection.Clear();
			arrySelection = null;
		}
	}
	
	private void DestroyTalkFrame() {
		if(talkFrame != null) {
			NGUITools.Destroy(talkFrame.gameObject);
			talkFrame = null;
		}
	}
	
	private void DestroyTalkBackground() {
		if(talkBackground != null) {
			Destroy(talkBackground.gameObject);
			talkBackground = null;
		}
	}
	
	private void DestroyTalkLight() {
		if(talkLight != null) {
			NGUITools.Destroy(talkLight.gameObject);
			talkLight = null;
		}
	}
	
	public void DestroyBubbleTalk() {
		if(bubbleTalk != null) {
			NGUITools.Destroy(bubbleTalk.gameObject);
			bubbleTalk = null;
		}
	}
	
	//Tools-----------------------------------
	public static Hashtable Xml2HashTable(XmlAttributeCollection attrs) {
		Hashtable attr = new Hashtable();
		for(int i=0;i<attrs.Count;i++){
			XmlAttribute xmlAttr = attrs[i];
			attr.Add(xmlAttr.Name,xmlAttr.Value);
		}
		return attr;
	}
	/// <summary>
	/// Showing and hiding must pass the same callback, so that the handler added on show is the one
	/// removed on hide.
	/// </summary>
	public void SetContinue (bool isAct,EventDelegate.Callback ClickContinue){
		if (isAct){
			BtnContinue.gameObject.SetActive(true);
			EventDelegate.Add(BtnContinue.onClick,ClickContinue);
		}
		else {
			EventDelegate.Remove(BtnContinue.onClick,ClickContinue);
			BtnContinue.gameObject.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Runs when a LiveRole fade-in ends: the live view is reset, the one-shot handler removed and
	/// the script moves on.
	/// </summary>
	void CompletedFadeRole() {
		CompletedLiveFadeRole();
		if (tweenColorRole != null) {
			EventDelegate.Remove(tweenColorRole.onFinished,CompletedFadeRole);
		}
		NextCommand();
	}
	
	/// <summary>
	/// Runs when the EmptyRole fade-out ends: roles are hidden, the live view is reset and the
	/// script moves on.
	/// </summary>
	void CompletedHideRole() {
		if (tweenColorRole != null) {
			EventDelegate.Remove(tweenColorRole.onFinished,CompletedHideRole);
		}
		if(RoleBig.roleBig != null) {
			RoleBig.roleBig.HideRoles();
		}
		CompletedLiveFadeRole();
		NextCommand();
	}
	
	/// <summary>
	/// Runs when the EmptyTalk slide ends; the frame stays below the screen until the next Talk
	/// moves it back.
	/// </summary>
	void CompletedFadeTalk() {
		if (tweenPositionTalk != null) {
			EventDelegate.Remove(tweenPositionTalk.onFinished,CompletedFadeTalk);
		}
		NextCommand();
	}
	
	/// <summary>
	/// Deletes the finished player story and switches to menu music; the "StartUp" story also
	/// releases story data and goes to "PlayerHome", and every other story goes to "PlayerNormal".
	/// </summary>
	public static void CompletedStoryEnding(int resultCode, string descript) {
		string endingStroyID = Player.myPlayer.storyId;
		if(Player.myPlayer != null) {
			PlayerStory.DeleteStory(Player.myPlayer.storyId);
		}
		EnjoyMusic.SetMusic("main","SP_BGM_MainMenu",true);
        if(endingStroyID == "StartUp") {
            Global.ReleaseStoryData(false);   
            Global.EnjoyLoadLevel("PlayerHome");
        } else {
		    Global.EnjoyLoadLevel("PlayerNormal");
		}
	}
	
	/// <summary>
	/// The role move waits 0.1 s, the same delay as the EmptyRole fade-out tween.
	/// </summary>
	private void BeginLiveHideRole() {
		if(LiveCameraRender != null) {
			LiveCameraRender.SetActive(true);
		}
		if(LiveRoleTexture != null) {
			LiveRoleTexture.SetActive(true);
		}
		StartCoroutine(WaitForMoveLiveCamera(0.1f));
	}
	
	IEnumerator WaitForMoveLiveCamera(float time) {
		yield return new WaitForSeconds(time);
		if(RoleBig.roleBig != null) {
			RoleBig.roleBig.transform.localPosition = new Vector3(100f,0,101);
			RoleBig.roleBig.transform.localScale = new Vector3(1.267f,1.267f,1.267f);
		}
	}
	
	/// <summary>
	/// Shows the live texture and moves the role 100 to the right at once, before the fade-in
	/// starts.
	/// </summary>
	private void BeginLiveFadeRole() {
		if(LiveCameraRender != null) {
			LiveCameraRender.SetActive(true);
		}
		if(LiveRoleTexture != null) {
			LiveRoleTexture.SetActive(true);
		}
		if(RoleBig.roleBig != null) {
			RoleBig.roleBig.transform.localPosition = new Vector3(100f,0,101);
			RoleBig.roleBig.transform.localScale = new Vector3(1.267f,1.267f,1.267f);
		}
	}
	
	/// <summary>
	/// Hides the live camera and texture again and puts the role back at x 0 with the same scale.
	/// </summary>
	private void CompletedLiveFadeRole() {
		if(LiveCameraRender != null) {
			LiveCameraRender.SetActive(false);
		}
		if(LiveRoleTexture != null) {
			LiveRoleTexture.SetActive(false);
		}
		if(RoleBig.roleBig != null) {
			RoleBig.roleBig.transform.localPosition = new Vector3(0,0,101);
			RoleBig.roleBig.transform.localScale = new Vector3(1.267f,1.267f,1.267f);
		}
	}
	
	public bool HasBubbleTalk() {
		if (bubbleTalk != null) {
			return bubbleTalk.HasBubbleTalk();
		}
		return false;
	}
	
	/// <summary>
	/// Can be called outside a script, so roomFront is looked up again by scene before the bubble
	/// is created.
	/// </summary>
	public void OpenBubbleTalk(string roleName,string talk,EnjoyParameters.OnCompleted back = null) {
		if (bubbleTalk == null) {
			switch(Application.loadedLevelName) {
                case "MainRoom":
                    roomFront = GameObject.Find("RoomFront");
                    break;
                default:
                    roomFront = GameObject.Find("03_RoomFront");
                    break;
            }
			
			GameObject bubbleTalkObj = NGUITools.AddChild(roomFront,prefabBubbleTalk);
			bubbleTalk = bubbleTalkObj.GetComponent<BubbleTalk>();
		}
		bubbleTalk.OpenGui(roleName,talk,back);
	}
	
	public void CloseBubbleTalk() {
		if (bubbleTalk != null) {
			bubbleTalk.CloseGui();
		}
	}
	
	/// <summary>
	/// Leaves touch mode first; no item, or no invite event for this role and gift, ends the event.
	/// </summary>
	private void ConfromMasterGift(BaseGiftItem item) {
        LAppLive2DManager.Instance.SetTouchMode2D(false);
        LAppModel.isTouchMode = false;
		if (item != null) {
			BaseTownEvent town = BaseTownEvent.CheckInviteEvent(UiTown.clickRoleId,item.id);
			if (town != null) {
				RewardObject rewardObject = new RewardObject();
                
                // During the tutorial only the tutorial flag is rewarded; otherwise "Gift0000"
                // costs nothing, an owned gift uses one, and any other gift costs giftUnlockValue
                // gems, and mission progress for "招待" is added.
                if(UiNewHand.isWaitingForLoading || UiNewHand.uiNewHand != null) {
                    rewardObject.PushRewardItem("ART","NewHand_05",1,null,"add");
				} else {
                    if(item.id == "Gift0000") {
                    } else if (Storage.GetStorageCount("MASTERGIFT",item.id) > 0) {
					    rewardObject.PushRewardItem("MASTERGIFT",item.id,-1,null,"add");
				    } else {
					    rewardObject.PushRewardItem("VAR","Gem",- BaseParameters.giftUnlockValue,null,"add");
				    }
				    //任務提升
				
				    Debug.Log("招待...." + UiTown.clickRoleId + ",物品=" + item.id);
				    ArrayList arryMissionProgress = BaseMission.AddProgressByRule("招待",1,item.id,UiTown.clickRoleId);
				    if (arryMissionProgress != null && arryMissionProgress.Count > 0) {
					    for (int i = 0; i < arryMissionProgress.Count; i++) {
						    BaseMission mission = arryMissionProgress[i] as BaseMission;
						    Debug.Log("任務進度更新" + mission.id);
						    rewardObject.PushMissionProgress(mission);
					    }
					    BaseMission.UpdateStatusProgress(false);
				    }
                }
				
				if (town.arryReward != null) {
					for(int i=0;i<town.arryReward.Length;i++) {
						BaseParameters.ItemReward reward = town.arryReward[i];
						switch (reward.type) {
							case "數值": {
								switch(reward.id) {
									case "飽食度":
										Storage.UpdateStorage("ART","FullActionPoint",0);
										Player.myPlayer.UpdateFullActionPoint();
										break;
									case "AP":
										Player.myPlayer.AddActionPoint(reward.rewardCount,false);
										rewardObject.PushRewardActionPoint();
										break;
									case "Coin":
									case "Gem":
										rewardObject.PushRewardItem(reward.type,reward.id,reward.rewardCount,null,"add");
										break;
								}
							}
								break;
							case "MOOD":
								rewardObject.PushRewardItem(town.arryReward[i].type,town.arryReward[i].id,town.arryReward[i].rewardCount,null,"update");
								break;
							default:
								// Gift experience is capped at townMaxGiftExp: with max 100, 90
								// now and a reward of 20, only 10 is added; when already at or
								// over the cap, the effect is recorded as "GiftExp_0".
								if(reward.type == "ART" && reward.id == "GiftExp" && reward.rewardCount > 0) {
									int nowExp = Storage.GetStorageCount(reward.type,reward.id);
                           			int diffExp = 0;
                            		if(nowExp + reward.rewardCount >= BaseParameters.townMaxGiftExp) {
                                		diffExp = BaseParameters.townMaxGiftExp - nowExp;
                            		} else {
                                		diffExp = reward.rewardCount;
                            		}
									if(diffExp > 0) {
                               			rewardObject.PushRewardItem(reward.type,reward.id,diffExp,null,"add");
                           			} else if(diffExp < 0) {
                                		diffExp = 0;
                            		}
                            		if(UiTown.arryEffect == null) {
                                		UiTown.arryEffect = new ArrayList();
                            		}
                            		UiTown.arryEffect.Add("GiftExp_" + diffExp);
								} else {
									rewardObject.PushRewardItem(reward.type,reward.id,reward.rewardCount,null,"add");
								}
								break;
						}
					}
				}
				
				//新劇情放入
				rewardObject.PushRewardItem("INVITE","DailyInvite",1,null,"add");
				rewardObject.PushRewardItem("INVITE",town.id,1,null,"add");
				// The invite event id is stored so CompltedInviteGift can load the matching story
				// after the save.
				eventId = town.id;
				Save2DB.SaveRewardObject("InviteGift",false,rewardObject.arryItems,CompltedInviteGift,true);
			} else {
				Debug.LogWarning("沒有送禮的事件可以發生");
				Command_EndEvent();
			}
		} else {
			Command_EndEvent();
		}
	}
	
	//處發送情咡的劇情
	void CompltedInviteGift(int result,string resultCode) {
		// Runs the invite story, loaded locally from "dao/Invite/<id>" or downloaded under "<id>".
		ReCallStoryEvent("Invite/" + eventId);
	}
	void CompltedSave2DB(int result,string resultCode) {
		NextCommand();
	}
    /// <summary>
    /// Fills "#name#" and "#num#" from the reward kept by AddStorage and scales the popup like the
    /// talk frame; ConfirmReward moves the script on.
    /// </summary>
    void CompltedBillboadBonus(int result,string resultCode) {
        string content = AllTag.GiftMsgContent;
        BaseParameters.CommonItemData itemData = BaseParameters.GetCommonItemData(bonusType,bonusId);
        content = content.Replace("#name#",itemData.name);
        content = content.Replace("#num#",bonusCount.ToString());
        UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.SerialNumSuccessSubject,content,bonusType + "," + bonusId,AllTag.ButtonOK,null,null,ConfirmReward,0);
        
        if(ScreenScale.screenWidth > 640) {
			scaleFrame = 1;
		} else {
			scaleFrame = ScreenScale.screenWidth/640f;
		}
		UiPopMsg.uiPopMsg.transform.localScale = new Vector3(scaleFrame,scaleFrame,1f);
    }
    void ConfirmReward(int sel) {
        NextCommand();
    }
    
    /// <summary>
    /// Only a positive score makes the town open the billboard with the new score; the script moves
    /// on either way.
    /// </summary>
    void CompltedBillboardCookie(int score) {
        billbardScore = score;
        if(billbardScore > 0) {
            UiTown.willOpenUi = "Billboard";
            UiTown.showNewScore = score;
            Debug.Log("UiTown.showNewScore.3========" + UiTown.showNewScore);
        }
        NextCommand();
    }
    
    public bool HasSelection() {
    	if (arrySelection != null && arrySelection.Count > 0) {
    		return true;
    	}
    	return false;
    }
}
