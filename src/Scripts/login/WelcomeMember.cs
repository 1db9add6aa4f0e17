/*
 * Welcome panel offering two paths: create a new member or enter by recruit code.
 */
using System.Security.Cryptography;

using UnityEngine;

public class WelcomeMember : MonoBehaviour
{
	public GameObject prefebCreate, prefabRecruit;
	
    void Start() {
    }
    
    // Update is called once per frame
    void Update() {
    }
	
	public void OpenGui() {
		UIButton buttonCreate = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnCreate");
		UIButton buttonRecruit = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnRecruit");
		EventDelegate.Add(buttonCreate.onClick, ClickCreate);
		EventDelegate.Add(buttonRecruit.onClick, ClickRecruit);
	}
	
	/// <summary>
	/// Acts only if no create dialog exists. The welcome panel is destroyed, and the new dialog is
	/// parented to UiMain's object and stored in MemberCreate.objCreate.
	/// </summary>
	void ClickCreate() {
		if(MemberCreate.objCreate == null) {
			NGUITools.Destroy(gameObject);
			MemberCreate.objCreate = NGUITools.AddChild(UiMain.uiMain.gameObject, prefebCreate);
			MemberCreate.objCreate.GetComponent<MemberCreate>().OpenGuiCreateMember();
		}
	}

	/// <summary>
	/// Same pattern for the recruit dialog, which opens in input mode.
	/// </summary>
	void ClickRecruit() {
		if(MemberRecruit.objRecruit == null) {
			NGUITools.Destroy(gameObject);
			MemberRecruit.objRecruit = NGUITools.AddChild(UiMain.uiMain.gameObject, prefabRecruit);
			MemberRecruit.objRecruit.GetComponent<MemberRecruit>().OpenGuiInput();
		}
	}
}
