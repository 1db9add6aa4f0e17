/*
 * Shows a popup for picking a reason about one chat user and sends the choice to the chat room.
 * openGui stores the user's uid and nickname from a ChatLog, builds the menu, and setInfo adds one
 * row per entry in the shared static BaseBlockInfo.arryInfo. Row i in arryList always matches
 * arryInfo[i], and each entry's isSel flag holds the selection. clickBlockList moves the
 * highlight, clickSubmit takes the first selected entry, builds the reason text and passes it to
 * ChatRoom.chatRoom.sentBlokcInfo, and clickClose removes the menu and its escape handler.
 */
using UnityEngine;

public class UiChatBlock : MonoBehaviour
{
    // Create Instance
    public static UiChatBlock uiChatBlock;

    public GameObject prefabMenu;
    public GameObject prefabList;

    private GameObject objMenu;

    /// <summary>
    /// Row GameObjects in build order, so an index here is also an index into
    /// BaseBlockInfo.arryInfo.
    /// </summary>
    private System.Collections.ArrayList arryList;
    private UIScrollView ScrollView;
    private GameObject Contents;
    private UILabel LabelTip;

    /// <summary>
    /// Copied from the ChatLog in openGui and passed unchanged to the chat room on submit.
    /// </summary>
    private int blockUid;
    private string blockName;

    void Start()
    {
        uiChatBlock = this;
    }

    public void openGui(ChatLog blockInfo)
    {
        this.blockUid = blockInfo.uid;
        this.blockName = blockInfo.nickName;
        // Each call adds a new menu child, and objMenu keeps only the latest one, which is the one
        // clickClose destroys.
        objMenu = NGUITools.AddChild(this.gameObject, prefabMenu);

        UILabel _labelSubject = EnjoyGameObject.GetComponent<UILabel>(objMenu, "LabelSubject");
        _labelSubject.text = AllTag.ChatBlockSubject;

        ScrollView = EnjoyGameObject.GetComponent<UIScrollView>(objMenu, "Scroll View");
        Contents = EnjoyGameObject.getChildGameObject(this.ScrollView.gameObject, "Contents");
        LabelTip = EnjoyGameObject.GetComponent<UILabel>(objMenu, "LabelTip");
        LabelTip.text = AllTag.ChatBlockTips;

        // Runs after Contents is looked up, because every row is parented under it.
        setInfo();

        UIButton _btnClose = EnjoyGameObject.GetComponent<UIButton>(objMenu, "btnClose");
        EventDelegate.Add(_btnClose.onClick, new EventDelegate.Callback(this.clickClose));
        // The escape key gets the same close path, and clickClose removes the handler again
        // through EnjoyEscape.eventRemove.
        EnjoyEscape.addEscapeEvent(new EnjoyParameters.OnCompleted(this.clickClose));

        UIButton _btnSubmit = EnjoyGameObject.GetComponent<UIButton>(objMenu, "btnSubmit");
        EventDelegate.Add(_btnSubmit.onClick, new EventDelegate.Callback(this.clickSubmit));
    }

    void setInfo()
    {
        // The isSel flags live on shared static entries, so flags left from an earlier open are
        // cleared before the list is rebuilt.
        resetSelInfo();

        if (BaseBlockInfo.arryInfo == null)
            return;

        arryList = new System.Collections.ArrayList();

        // Rows stack downward 50 units apart: row 0 sits at y=130, row 2 at 130-100=30.
        int posY = 130;
        for (int i = 0; i < BaseBlockInfo.arryInfo.Count; i++)
        {
            BaseBlockInfo _objInfo = (BaseBlockInfo)BaseBlockInfo.arryInfo[i];

            GameObject _objList = NGUITools.AddChild(Contents, prefabList);
            arryList.Add(_objList);
            _objList.transform.localPosition = new Vector3(-180, posY - (i * 50));

            GameObject _objInput = EnjoyGameObject.getChildGameObject(_objList, "InputText");

            // Only "text" entries keep their input field for free text, and every other row loses
            // it.
            if (_objInfo.type != "text")
            {
                NGUITools.Destroy(_objInput);
            }

            UILabel _labelInfo = EnjoyGameObject.GetComponent<UILabel>(_objList, "LabelInfo");
            _labelInfo.text = _objInfo.reason;

            UIButton _btnClick = _objList.GetComponent<UIButton>();
            EventDelegate.Add(_btnClick.onClick, new EventDelegate.Callback(this.clickBlockList));
        }

        // Preselects a row after building. When the current button is not one of the rows, IndexOf
        // returns -1 and row 0 becomes selected.
        clickBlockList();
    }

    void clickBlockList()
    {
        // The clicked row's position in arryList also picks its info entry in arryInfo.
        int _idxSel = arryList.IndexOf(UIButton.current.gameObject);
        if (_idxSel == -1)
        {
            _idxSel = 0;
        }

        for (int i = 0; i < arryList.Count; i++)
        {
            GameObject _objList = (GameObject)arryList[i];
            BaseBlockInfo _objInfo = (BaseBlockInfo)BaseBlockInfo.arryInfo[i];

            UITexture _texture = _objList.GetComponent<UITexture>();
            // Every row is first reset to the unselected texture, and only the chosen row then
            // gets the selected one.
            _texture.mainTexture = Resources.Load("Ui/Chatroom/UI_ChatRoom_N") as Texture2D;

            // Works as a toggle. Clicking a row that is already selected takes the else branch, so
            // it is cleared and no row stays selected.
            if (i == _idxSel && !_objInfo.isSel)
            {
                _objInfo.isSel = true;
                _texture.mainTexture = Resources.Load("Ui/Chatroom/UI_ChatRoom_Y") as Texture2D;
            }
            else
            {
                _objInfo.isSel = false;
            }
        }
    }

    void resetSelInfo()
    {
        for (int i = 0; i < BaseBlockInfo.arryInfo.Count; i++)
        {
            BaseBlockInfo _objInfo = (BaseBlockInfo)BaseBlockInfo.arryInfo[i];
            _objInfo.isSel = false;
        }
    }

    void clickSubmit()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true, 0.0f);

        BaseBlockInfo _objInfoResult = null;
        UIInput inputText = null;

        // Stops at the first entry with isSel set, so only one reason is ever sent.
        for (int i = 0; i < arryList.Count; i++)
        {
            BaseBlockInfo _objInfo = (BaseBlockInfo)BaseBlockInfo.arryInfo[i];
            if (_objInfo.isSel)
            {
                if (_objInfo.type == "text")
                {
                    GameObject _objList = (GameObject)arryList[i];
                    inputText = EnjoyGameObject.GetComponent<UIInput>(_objList, "LabelInput");
                }

                _objInfoResult = _objInfo;
                break;
            }
        }

        // With nothing selected, submit only plays the sound and the menu stays open.
        if (_objInfoResult != null)
        {
            string _reason = string.Empty;
            if (_objInfoResult.type == "text")
            {
                // Typed text is sent and the field cleared. An empty field sends the fixed
                // fallback literal instead.
                _reason = inputText.value;
                if (!string.IsNullOrEmpty(_reason))
                {
                    inputText.value = string.Empty;
                }
                else
                {
                    _reason = "其它";
                }
            }
            else
            {
                _reason = _objInfoResult.reason;
            }

            Debug.Log("res...." + _reason);

            // Sends only when a chat room instance exists, but the menu closes in either case.
            if (ChatRoom.chatRoom != null)
            {
                ChatRoom.chatRoom.sentBlokcInfo(this.blockUid, this.blockName, _objInfoResult.id, _reason);
            }

            clickClose();
        }
    }

    void clickClose()
    {
        // Also safe after the menu is gone, since objMenu is checked and then set to null.
        EnjoyEscape.eventRemove();

        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true, 0.0f);

        if (objMenu != null)
        {
            NGUITools.Destroy(objMenu);
        }

        objMenu = null;
    }
}
