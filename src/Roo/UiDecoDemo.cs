/*
 * Runs a decoration preview screen. openGui builds the prefab once, stops main-room control and
 * wires the top bar, then CompletedAllDeco slides the preview in, opens UiDecoMenu and draws the
 * current layout. The edited layout lives in arrayDecoTemp, a copy of
 * UiMainRoom.uiMainRoom.arrayDecoItems taken in initDemo, and setDemoTar and removeDemoTar change
 * that copy and redraw the "Demo"+position textures. On close, checkUpdate compares the copy with
 * the room list; if they differ, a popup lets msgBack save the copy to the player and database or
 * leave. nowDecoMode switches the visible buttons and overlay between "deco" and "del".
 */
using UnityEngine;

public class UiDecoDemo : MonoBehaviour
{
    // Create Instance
    public static UiDecoDemo uiDecoDemo;

    public GameObject prefebDecoDemo;

    private GameObject decoDemo;
    private GameObject decoDelBlack;

    /// <summary>
    /// Working list of MemberDecoration entries that the preview edits. It only reaches the player
    /// when the save choice is taken.
    /// </summary>
    public System.Collections.ArrayList arrayDecoTemp;
    /// <summary>
    /// Either "deco" or "del", reset to "deco" whenever the screen is built.
    /// </summary>
    public string nowDecoMode;

    private UIButton btnDeco;
    private UIButton btnDelFuniture;
    private UITexture textureBtnDelFuniture;
    private UITexture textureBtnDeco;

    private GameObject TextureDemo;

    /// <summary>
    /// Set by removeDemoTar and checked when leaving without saving, where it triggers a
    /// stock-checked list to be rebuilt and saved.
    /// </summary>
    private bool isAutoUpdate;

    void Start()
    {
        uiDecoDemo = this;
    }

    public void openGui()
    {
        // Reset on every call, even when the screen is already open and nothing else happens.
        isAutoUpdate = false;
        if (decoDemo == null)
        {
            nowDecoMode = "deco";
            UiMainRoom.uiMainRoom.StopControl(true);
            decoDemo = NGUITools.AddChild(this.gameObject, prefebDecoDemo);

            // Draws the "Default" group first, before arrayDecoTemp is filled, so setDemo can
            // later draw the player's items over those slots.
            initDemo();

            decoDelBlack = decoDemo.transform.Find("DecoDemo/DecoDelBlack").gameObject;
            decoDelBlack.SetActive(false);

            GameObject _pageTop = decoDemo.transform.Find("DecoDemo/PageTop").gameObject;

            // Puts the top bar at half the screen height, e.g. 360 for a 720-high screen.
            _pageTop.transform.localPosition = new Vector2(0, ScreenScale.screenHeight / 2);

            btnDeco = EnjoyGameObject.GetComponent<UIButton>(_pageTop, "BtnDeco");
            if (btnDeco != null)
            {
                UILabel _labelInfo = EnjoyGameObject.GetComponent<UILabel>(btnDeco.gameObject, "LabelInfo");
                _labelInfo.text = AllTag.ButtonDecoration;
                EventDelegate.Add(btnDeco.onClick, new EventDelegate.Callback(this.clickDecoMode));
            }

            // The texture versions show the label of the active mode, while the button for the
            // other mode is the clickable one.
            textureBtnDeco = EnjoyGameObject.GetComponent<UITexture>(_pageTop, "TextureBtnDeco");
            UILabel _labelInfoTDeco = EnjoyGameObject.GetComponent<UILabel>(textureBtnDeco.gameObject, "LabelInfo");
            _labelInfoTDeco.text = AllTag.ButtonDecoration;

            btnDelFuniture = EnjoyGameObject.GetComponent<UIButton>(_pageTop, "BtnDelFuniture");
            if (btnDelFuniture != null)
            {
                UILabel _labelInfo = EnjoyGameObject.GetComponent<UILabel>(btnDelFuniture.gameObject, "LabelInfo");
                _labelInfo.text = AllTag.ButtonDelFuniture;
                // Both mode buttons share one handler, which tells them apart by GameObject name.
                EventDelegate.Add(btnDelFuniture.onClick, new EventDelegate.Callback(this.clickDecoMode));
            }

            textureBtnDelFuniture = EnjoyGameObject.GetComponent<UITexture>(_pageTop, "TextureBtnDelFuniture");
            UILabel _labelInfoTDel = EnjoyGameObject.GetComponent<UILabel>(textureBtnDelFuniture.gameObject, "LabelInfo");
            _labelInfoTDel.text = AllTag.ButtonDelFuniture;

            UIButton _btnClose = EnjoyGameObject.GetComponent<UIButton>(_pageTop, "BtnClose");

            if (_btnClose != null)
            {
                EventDelegate.Add(_btnClose.onClick, new EventDelegate.Callback(this.clickClose));
                EnjoyEscape.addEscapeEvent(new EnjoyParameters.OnCompleted(this.clickClose));
            }

            TextureDemo = EnjoyGameObject.getChildGameObject(decoDemo, "DecoDemo/TextureDemo");
            if (TextureDemo != null)
            {
                // Starts one screen width to the left so the tween in CompletedAllDeco can slide
                // it to x=0.
                TextureDemo.transform.localPosition = new Vector3(-ScreenScale.screenWidth, 80, 0);
            }

            CompletedAllDeco();
        }
    }

    void CompletedAllDeco()
    {
        // Moves to (0, 80, 0) over 0.5 seconds after the 0.2 second delay set below.
        TweenPosition tp = TweenPosition.Begin(TextureDemo, 0.5f, new Vector3(0, 80, 0));
        // ease in towards the target position
        tp.method = UITweener.Method.EaseIn;
        // delay this animation by 0.2 seconds
        tp.delay = 0.2f;
        // The menu is opened before setDecoMode so that updateListMode acts on an open menu.
        UiDecoMenu.uiDecoMenu.openGui();
        setDecoMode();
        setDemo();
    }

    void setDecoMode()
    {
        // All four controls are hidden, then the chosen mode re-enables two of them. A mode other
        // than "deco" or "del" leaves all four hidden.
        textureBtnDeco.gameObject.SetActive(false);
        textureBtnDelFuniture.gameObject.SetActive(false);
        btnDeco.gameObject.SetActive(false);
        btnDelFuniture.gameObject.SetActive(false);
        switch (nowDecoMode)
        {
            case "deco":
                btnDelFuniture.gameObject.SetActive(true);
                textureBtnDeco.gameObject.SetActive(true);
                decoDelBlack.SetActive(false);
                break;

            case "del":
                btnDeco.gameObject.SetActive(true);
                textureBtnDelFuniture.gameObject.SetActive(true);
                decoDelBlack.SetActive(true);
                break;
        }

        if (UiDecoMenu.uiDecoMenu != null)
        {
            UiDecoMenu.uiDecoMenu.updateListMode();
        }
    }

    void initDemo()
    {
        System.Collections.ArrayList _arrayDeco = BaseDecorationItem.getInfoByGroupType("Default");

        if (_arrayDeco != null)
        {
            // Shrinks source art and offsets by the same factor, e.g. a 256-pixel-wide texture
            // becomes 140 wide and posX 128 becomes 70.
            float scale = 0.546875f;

            for (int i = 0; i < _arrayDeco.Count; i++)
            {
                BaseDecorationItem _decoInfo = (BaseDecorationItem)_arrayDeco[i];

                if (_decoInfo != null)
                {
                    // Each slot is a child named "Demo" plus the item position, e.g. position
                    // "Back_PosE" uses "DemoBack_PosE".
                    UITexture _decoT = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "Demo" + _decoInfo.position);
                    UIWidget _decoUI = _decoT.gameObject.GetComponent<UIWidget>();
                    switch (_decoInfo.pivot)
                    {
                        case "top":
                            _decoUI.pivot = UIWidget.Pivot.Top;
                            break;

                        // Only "top" and "buttom" match these cases, and any other pivot string
                        // falls back to Center.
                        case "buttom":
                            _decoUI.pivot = UIWidget.Pivot.Bottom;
                            break;

                        default:
                            _decoUI.pivot = UIWidget.Pivot.Center;
                            break;
                    }

                    Texture _mTexture = EnjoyAsset.GetTexture("Deco", _decoInfo.id, _decoInfo.pageTag);
                    // If no texture loads, the slot keeps whatever size and image it had.
                    if (_mTexture != null)
                    {
                        _decoT.width = (int)(_mTexture.width * scale);
                        _decoT.height = (int)(_mTexture.height * scale);
                        _decoT.mainTexture = _mTexture;
                        _decoT.transform.localPosition = new Vector2(_decoInfo.posX * scale, _decoInfo.posY * scale);
                    }
                }
            }
        }

        //update used deco Items
        arrayDecoTemp = new System.Collections.ArrayList();

        if (UiMainRoom.uiMainRoom.arrayDecoItems != null)
        {
            // Copies the element references into a new list, so IndexOf in checkUpdate can match
            // them against the room list until an entry is replaced.
            arrayDecoTemp.AddRange(UiMainRoom.uiMainRoom.arrayDecoItems);
        }
    }

    void setDemo()
    {
        float scale = 0.546875f;

        for (int i = 0; i < arrayDecoTemp.Count; i++)
        {
            MemberDecoration memInfo = (MemberDecoration)arrayDecoTemp[i];
            // Entries whose itemId has no BaseDecorationItem are skipped and leave their slot
            // unchanged.
            BaseDecorationItem _decoInfo = BaseDecorationItem.getInfoById(memInfo.itemId);

            if (_decoInfo != null)
            {
                UITexture _decoT = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "Demo" + _decoInfo.position);
                UIWidget _decoUI = _decoT.gameObject.GetComponent<UIWidget>();
                switch (_decoInfo.pivot)
                {
                    case "top":
                        _decoUI.pivot = UIWidget.Pivot.Top;
                        break;

                    case "buttom":
                        _decoUI.pivot = UIWidget.Pivot.Bottom;
                        break;

                    default:
                        _decoUI.pivot = UIWidget.Pivot.Center;
                        break;
                }

                Texture _mTexture = null;
                // "Anim" items load the "Tag_Anim" texture and start the AnimController on the
                // slot's "Demo<position>Anim" child.
                if (_decoInfo.groupType == "Anim")
                {
                    _mTexture = EnjoyAsset.GetTexture("Deco", _decoInfo.id, "Tag_Anim");

                    GameObject objDecoAnim = EnjoyGameObject.getChildGameObject(_decoT.gameObject, "Demo" + _decoInfo.position + "Anim");
                    objDecoAnim.GetComponent<AnimController>().setDemoDecoAnim("", objDecoAnim, _decoInfo, scale);
                }
                else
                {
                    _mTexture = EnjoyAsset.GetTexture("Deco", _decoInfo.id, _decoInfo.pageTag);
                }

                if (_mTexture != null)
                {
                    _decoT.width = (int)(_mTexture.width * scale);
                    _decoT.height = (int)(_mTexture.height * scale);
                    _decoT.mainTexture = _mTexture;
                    _decoT.transform.localPosition = new Vector2(_decoInfo.posX * scale, _decoInfo.posY * scale);
                }
            }
        }
    }

    public void setDemoTar(BaseDecorationItem decoInfo)
    {
        // A new entry object is built each time, so checkUpdate treats it as a change even if the
        // same item was already placed.
        MemberDecoration memInfo = new MemberDecoration();
        memInfo.position = decoInfo.position;
        memInfo.groupType = decoInfo.groupType;
        memInfo.itemId = decoInfo.id;

        // Entries at the same position are removed before the new one is added, so the chosen item
        // takes over that slot.
        for (int i = 0; i < arrayDecoTemp.Count; i++)
        {
            MemberDecoration _decoInfo = (MemberDecoration)arrayDecoTemp[i];
            if (_decoInfo.position == decoInfo.position)
            {
                arrayDecoTemp.RemoveAt(i);
            }
        }

        arrayDecoTemp.Add(memInfo);

        float scale = 0.546875f;

        if (decoInfo != null)
        {
            UITexture _decoT = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "Demo" + decoInfo.position);
            UIWidget _decoUI = _decoT.gameObject.GetComponent<UIWidget>();
            switch (decoInfo.pivot)
            {
                case "top":
                    _decoUI.pivot = UIWidget.Pivot.Top;
                    break;

                case "buttom":
                    _decoUI.pivot = UIWidget.Pivot.Bottom;
                    break;

                default:
                    _decoUI.pivot = UIWidget.Pivot.Center;
                    break;
            }

            Texture _mTexture = null;
            if (decoInfo.groupType == "Anim")
            {
                _mTexture = EnjoyAsset.GetTexture("Deco", decoInfo.id, "Tag_Anim");
            }
            else
            {
                _mTexture = EnjoyAsset.GetTexture("Deco", decoInfo.id, decoInfo.pageTag);
            }

            if (_mTexture != null)
            {
                _decoT.width = (int)(_mTexture.width * scale);
                _decoT.height = (int)(_mTexture.height * scale);
                _decoT.mainTexture = _mTexture;
                _decoT.transform.localPosition = new Vector2(decoInfo.posX * scale, decoInfo.posY * scale);

                // Only the "Back_PosE" slot switches its child animation here: an "Anim" item
                // starts it and any other item releases it.
                if (decoInfo.position == "Back_PosE")
                {
                    GameObject objDecoAnim = EnjoyGameObject.getChildGameObject(_decoT.gameObject, "Demo" + decoInfo.position + "Anim");
                    if (decoInfo.groupType == "Anim")
                    {
                        objDecoAnim.GetComponent<AnimController>().setDemoDecoAnim("", objDecoAnim, decoInfo, scale);
                    }
                    else
                    {
                        objDecoAnim.GetComponent<AnimController>().releaseDemoDecoAnim("", objDecoAnim);
                    }
                }
            }
        }
    }

    public void removeDemoTar(BaseDecorationItem decoInfo)
    {
        if (decoInfo != null)
        {
            UITexture _decoT = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "Demo" + decoInfo.position);

            // An animated item's child animation is released before its texture is cleared.
            if (decoInfo.groupType == "Anim")
            {
                GameObject objDecoAnim = EnjoyGameObject.getChildGameObject(_decoT.gameObject, "Demo" + decoInfo.position + "Anim");
                objDecoAnim.GetComponent<AnimController>().releaseDemoDecoAnim("", objDecoAnim);
            }

            _decoT.mainTexture = null;

            // Drops the first working entry with the same group type and item id, if there is one.
            int _idx = decoIndex(decoInfo);
            if (_idx != -1)
            {
                arrayDecoTemp.RemoveAt(_idx);
            }
            // Marks that a removal happened, which the exit choice in msgBack uses.
            isAutoUpdate = true;
        }

        //set default
        BaseDecorationItem _defaultInfo = BaseDecorationItem.getDefaultByPos("Default", decoInfo.position);
        // If the "Default" group has an item for this position, it is redrawn so the slot shows
        // that item instead of staying blank.
        if (_defaultInfo != null)
        {
            float scale = 0.546875f;

            UITexture _decoT = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "Demo" + _defaultInfo.position);
            UIWidget _decoUI = _decoT.gameObject.GetComponent<UIWidget>();
            switch (_defaultInfo.pivot)
            {
                case "top":
                    _decoUI.pivot = UIWidget.Pivot.Top;
                    break;

                case "buttom":
                    _decoUI.pivot = UIWidget.Pivot.Bottom;
                    break;

                default:
                    _decoUI.pivot = UIWidget.Pivot.Center;
                    break;
            }

            Texture _mTexture = EnjoyAsset.GetTexture("Deco", _defaultInfo.id, _defaultInfo.pageTag);
            if (_mTexture != null)
            {
                _decoT.width = (int)(_mTexture.width * scale);
                _decoT.height = (int)(_mTexture.height * scale);
                _decoT.mainTexture = _mTexture;
                _decoT.transform.localPosition = new Vector2(_defaultInfo.posX * scale, _defaultInfo.posY * scale);
            }
        }
    }

    /// <summary>
    /// Returns the index of the first entry matching both group type and item id, or -1 when none
    /// match.
    /// </summary>
    private int decoIndex(BaseDecorationItem decoInfo)
    {
        for (int i = 0; i < arrayDecoTemp.Count; i++)
        {
            MemberDecoration _emInfo = (MemberDecoration)arrayDecoTemp[i];

            if (_emInfo.groupType == decoInfo.groupType && _emInfo.itemId == decoInfo.id)
            {
                return i;
            }
        }

        return -1;
    }

    //檢查更新
    private bool checkUpdate()
    {
        // True when an entry of the copy is missing from the room list, when the room list is null
        // while the copy has entries, or when a room entry is missing from the copy. For example,
        // a copy [A, B2] against room [A, B] returns true at B2. Two lists holding the same
        // objects return false.
        bool _isUpdate = false;

        for (int i = 0; i < arrayDecoTemp.Count; i++)
        {
            if (UiMainRoom.uiMainRoom.arrayDecoItems != null && UiMainRoom.uiMainRoom.arrayDecoItems.IndexOf(arrayDecoTemp[i]) == -1)
            {
                return true;
            }
            else if (UiMainRoom.uiMainRoom.arrayDecoItems == null)
            {
                return true;
            }
        }

        if (!_isUpdate && UiMainRoom.uiMainRoom.arrayDecoItems != null)
        {
            for (int i = 0; i < UiMainRoom.uiMainRoom.arrayDecoItems.Count; i++)
            {
                if (arrayDecoTemp.IndexOf(UiMainRoom.uiMainRoom.arrayDecoItems[i]) == -1)
                {
                    return true;
                }
            }
        }

        return _isUpdate;
    }

    //============ button events ==============
    void clickDecoMode()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true, 0);
        // The clicked button's GameObject name chooses the mode. Other names keep the current mode
        // and only refresh the view.
        switch (UIButton.current.name)
        {
            case "BtnDeco":
                nowDecoMode = "deco";
                break;

            case "BtnDelFuniture":
                nowDecoMode = "del";
                break;
        }

        setDecoMode();
    }

    void clickClose()
    {
        EnjoyEscape.eventRemove();
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1, null, true, 0);

        // Unchanged layouts close at once without asking.
        if (checkUpdate())
        {
            // With no popup instance, nothing else happens and the screen stays open.
            if (UiPopMsg.uiPopMsg != null)
            {
                //A-B-Y = 離開詢問彈跳視窗
                //A-B-N = 離開詢問彈跳視窗
                //A-C-Y = 離開詢問彈跳視窗
                UiPopMsg.uiPopMsg.popUiMsg(AllTag.DecoSaveSubject, AllTag.DecoSaveContent, AllTag.DressButtonSave, AllTag.DressButtonExit, new EnjoyParameters.OnCompletedWithIntager(this.msgBack), false, true, null);
            }
        }
        else
        {
            closeGui();
        }
    }

    private void msgBack(int sel)
    {
        switch (sel)
        {
            case 1: //save
                // Closes first, then loads each working entry onto the player through loadDeco
                // before the list is assigned and saved.
                closeGui();

                //跟背包做庫存防呆及扣除
                for (int i = 0; i < arrayDecoTemp.Count; i++)
                {
                    if (Player.myPlayer != null)
                    {
                        MemberDecoration _memInfo = (MemberDecoration)arrayDecoTemp[i];
                        Player.myPlayer.loadDeco(_memInfo.position, _memInfo.groupType, _memInfo.itemId);
                    }
                }

                //set demo
                Player.myPlayer.arrayDecoItems = arrayDecoTemp;

                // The database write reports back to the main room through CompletedSave2DB.
                Save2DB.UpdateMemberDecoration(new Save2DB.OnCompleted(UiMainRoom.uiMainRoom.CompletedSave2DB));

                if (UiMainRoom.uiMainRoom != null)
                {
                    UiMainRoom.uiMainRoom.completedCheckDeco();
                }

                break;

            case 2: //exsit
                closeGui();
                // Leaving discards the edits. Only after a removal is the room's own list rebuilt,
                // keeping items whose DECORATION storage count is above zero, and then saved.
                if (isAutoUpdate)
                {
                    arrayDecoTemp = new System.Collections.ArrayList();

                    for (int i = 0; i < UiMainRoom.uiMainRoom.arrayDecoItems.Count; i++)
                    {
                        MemberDecoration memInfo = (MemberDecoration)UiMainRoom.uiMainRoom.arrayDecoItems[i];
                        if (Storage.GetStorageCount("DECORATION", memInfo.itemId) > 0)
                        {
                            arrayDecoTemp.Add(memInfo);
                        }
                    }

                    //set demo
                    Player.myPlayer.arrayDecoItems = arrayDecoTemp;

                    Save2DB.UpdateMemberDecoration(new Save2DB.OnCompleted(UiMainRoom.uiMainRoom.CompletedSave2DB));

                    if (UiMainRoom.uiMainRoom != null)
                    {
                        UiMainRoom.uiMainRoom.completedCheckDeco();
                    }
                }

                break;

            case 3: //cancel
                // Cancel leaves the screen and working list as they are.
                Debug.Log("關閉訊息框....");
                break;
        }
    }

    /// <summary>
    /// Gives control back to the main room, closes the menu and removes the prefab. Clearing
    /// decoDemo lets the next openGui build it again.
    /// </summary>
    void closeGui()
    {
        if (UiMainRoom.uiMainRoom != null)
        {
            UiMainRoom.uiMainRoom.StopControl(false);
            UiMainRoom.uiMainRoom.BackFromUi();
        }

        if (UiDecoMenu.uiDecoMenu != null)
        {
            UiDecoMenu.uiDecoMenu.closeGui();
        }

        if (decoDemo != null)
        {
            NGUITools.Destroy(decoDemo);
        }
        decoDemo = null;
    }
}
