/*
 * Shows and hides a single chat panel. openGui sets UiRoom.isPauseEventCheck and creates the
 * prefab on first use or reactivates it later. closeGui hides it and clears the flag, and
 * destroyGui removes it and clears ChatLog.arryChats.
 */
using UnityEngine;

public class UiChatroom : MonoBehaviour
{
    // Create Instance
    public static UiChatroom uiChatroom;

    public GameObject prefabChat;

    private GameObject objChat;

    void Awake()
    {
        uiChatroom = this;
    }

    public void openGui()
    {
        UiRoom.isPauseEventCheck = true;
        // The panel is built once and then reused by toggling its active state.
        if (objChat == null)
        {
            objChat = NGUITools.AddChild(this.gameObject, prefabChat);
        }
        else
        {
            objChat.SetActive(true);
        }

        UIButton _btnClose = EnjoyGameObject.GetComponent<UIButton>(objChat, "btnClose");
        EventDelegate.Add(_btnClose.onClick, new EventDelegate.Callback(this.clickClose));
        EnjoyEscape.addEscapeEvent(new EnjoyParameters.OnCompleted(this.clickClose));
    }

    void clickClose()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1, null, true, 0);

        closeGui();
    }

    public void closeGui()
    {
        // Removes the escape handler that openGui registered, whether closing came from the button
        // or the escape key.
        EnjoyEscape.eventRemove();

        if (objChat != null)
        {
            objChat.SetActive(false);
        }

        UiRoom.isPauseEventCheck = false;
    }

    public void destroyGui()
    {
        if (objChat != null)
        {
            NGUITools.Destroy(objChat);
        }

        // Clearing the reference makes the next openGui build a fresh panel.
        objChat = null;

        //reset array
        ChatLog.arryChats = null;
    }
}
