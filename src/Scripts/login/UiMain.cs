/*
 * Starts the Main scene. It loads tags and creates the persistent object for purchases and
 * analytics once, then loads activities. An existing member is logged in, and anyone else sees the
 * welcome screen. A successful login or creation moves on to the home scene through a loading
 * transition.
 */
using UnityEngine;

/// <summary>
/// 第一個場景(Main)的起點: 載入文字與資料, 登入或建立會員, 進入遊戲.
/// </summary>
public class UiMain : MonoBehaviour
{
	public static UiMain uiMain;
	public GameObject prefabWelcome, prefabRecruit;

	void Awake() {
		uiMain = this;
	}

	void Start() {
		AllTag.LoadXml("dao/AllTag", false);
		// Created only once, because DontDestroyOnLoad keeps it alive when Main is loaded again.
		if(Save2DB.enjoySave2DB == null) {
			Save2DB.enjoySave2DB = new GameObject("EnjoySave2DB");
			Save2DB.enjoySave2DB.AddComponent<EnjoyIAB>();
			Save2DB.enjoySave2DB.AddComponent<EnjoyGAv3>();
			DontDestroyOnLoad(Save2DB.enjoySave2DB);
		}
		RetryConnection(1);
	}

	public void RetryConnection(int sel) {
		Save2DB.LoadActivities(CompletedActivities);
	}

	//資料載入完成: 老會員直接登入, 新會員選擇建立或招募
	public void CompletedActivities(int resultCode, string resultScript) {
		// Any result other than 1 stops here. RetryConnection ignores its argument and simply
		// loads again.
		if(resultCode != 1) return;
		if(!Global.isLocal) Save2DB.LoadSuccess();
		if(BaseUserName.isMember) {
			Save2DB.Login("login", Member.newUserName, string.Empty, 0, Member.deviceId
			              , BaseUserName.familyName, BaseUserName.firstName, CompletedMember);
		}
		else {
			NGUITools.AddChild(gameObject, prefabWelcome).GetComponent<WelcomeMember>().OpenGui();
		}
	}

	public void GotoLogin() {
		Save2DB.Login("create", Member.newUserName, string.Empty, 0, Member.deviceId
		              , BaseUserName.familyName, BaseUserName.firstName, CompletedMember);
	}

	public void ClickRecruit() {
		MemberRecruit.objRecruit = NGUITools.AddChild(gameObject, prefabRecruit);
		MemberRecruit.objRecruit.GetComponent<MemberRecruit>().OpenGuiInput();
	}

	public static void CompletedMember(int resultCode, string resultScript) {
		if(resultCode == 1) UiLoading.Beginning("alpha", Global.GotoPlayHome);
	}

	//換日或錯誤時, 回到Main重新開始
	public static void ConfirmRelogin(int sel) {
		Save2DB.GotoMainMenu(sel);
	}
}
