/*
 * Shows an icon and a signed amount for a change to a player value. When the label's TweenAlpha
 * from the prefab finishes, it runs the callback, refreshes the main menu player info and destroys
 * itself.
 */
using UnityEngine;
using System;

[AddComponentMenu("Enjoy Cookie/ui/room/Player Var Jump")]
public class PlayerVarJump : MonoBehaviour
{
    EnjoyParameters.OnCompleted callback = null;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void OpenGui(String varType, int varNum, EnjoyParameters.OnCompleted back)
    {
        this.callback = back;
        UITexture Picture = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "Picture");

        // An unlisted type keeps whatever texture the prefab already has. BillboardScore reuses
        // the coin icon.
        switch (varType)
        {
            case "BillboardScore":
            case "Coin":
                Picture.mainTexture = Resources.Load("Ui/Icon/UI_Coin") as Texture2D;
                break;
            case "Gem":
                Picture.mainTexture = Resources.Load("Ui/Icon/UI_Gem") as Texture2D;
                break;
            case "Exp":
                Picture.mainTexture = Resources.Load("Ui/Icon/UI_Exp") as Texture2D;
                break;
            case "AP":
                Picture.mainTexture = Resources.Load("Ui/Icon/UI_AP") as Texture2D;
                break;
            case "BattleTicket":
                Picture.mainTexture = Resources.Load("Item/BattleTicket") as Texture2D;
                break;
        }

        UILabel LabelAdd = EnjoyGameObject.GetComponent<UILabel>(this.gameObject, "LabelAdd");
        // Zero shows no text. A negative number already carries its minus sign, so only positive
        // numbers get a "+".
        if (varNum == 0)
        {
            LabelAdd.text = string.Empty;
        }
        else if (varNum > 0)
        {
            LabelAdd.text = "+" + varNum.ToString();
        }
        else
        {
            LabelAdd.text = varNum.ToString();
        }

        TweenAlpha ta = LabelAdd.GetComponent<TweenAlpha>();
        // Passing true registers the handler as one-shot, so it is removed after its first call.
        EventDelegate.Add(ta.onFinished, CompletedAlpha, true);
    }

    private void CompletedAlpha()
    {
        if (callback != null)
        {
            callback();
        }

        // Runs after the callback, so any values the callback changes are shown.
        UiMainMenu.uiMenu.UpdatePlayerInfo();
        NGUITools.Destroy(this.gameObject);
    }
}
