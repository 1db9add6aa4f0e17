/*
 * Shows the reward window after a battle. Start wires BtnOK and hides the window. popMsg then
 * fills it with one item per reward entry of the form "MAT,id,count", showing a material texture
 * and a "name xcount" label. The created items are tracked in arryItems, and both popMsg and
 * ClickOK destroy them. ClickOK hides the window and hands control back to UiBattle's battle list.
 * The static uiBattleReward points at the live instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 比賽結束獲得的材料 ("MAT,id,數量")
/// </summary>
[AddComponentMenu("Enjoy Cookie/ui/battle/Ui Battle Reward")]
public class UiBattleReward : MonoBehaviour {
	public static UiBattleReward uiBattleReward;

	public GameObject window;		//獎勵視窗
	public GameObject prefebItem;	//一種材料

	private ArrayList arryItems;

	void Awake()
	{
		uiBattleReward = this;
	}

	void OnDestroy()
	{
		if (uiBattleReward == this)
		{
			uiBattleReward = null;
		}
	}

	void Start()
	{
		if (window != null)
		{
			UIButton btnOK = EnjoyGameObject.GetComponent<UIButton>(window, "BtnOK");
			if (btnOK != null)
			{
				EventDelegate.Add(btnOK.onClick, ClickOK);
			}
			// The window starts hidden, and popMsg is what shows it.
			window.SetActive(false);
		}
	}

	public void popMsg(ArrayList rewardList)
	{
		if (window == null)
		{
			return;
		}
		ClearItems();
		window.SetActive(true);
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
		UILabel LabelSubject = EnjoyGameObject.GetComponent<UILabel>(window, "LabelSubject");
		if (LabelSubject != null)
		{
			LabelSubject.text = AllTag.BattleRewardMsg;
		}
		// The list is reset before the early return, so ClearItems has nothing to destroy when
		// rewardList or prefebItem is null.
		arryItems = new ArrayList();
		if (rewardList == null || prefebItem == null)
		{
			return;
		}
		for (int i = 0; i < rewardList.Count; i++)
		{
			// Each entry must split into at least three parts, where index 1 is the material id
			// and index 2 the count.
			string[] info = ((string)rewardList[i]).Split(new char[]{','});
			GameObject obj = NGUITools.AddChild(window, prefebItem);
			// Items are laid out four per row, 120 apart, with rows 140 apart. For example, i = 5
			// gives x = -180 + 1×120 = -60 and y = 40 - 1×140 = -100.
			obj.transform.localPosition = new Vector3(-180 + (i % 4) * 120, 40 - (i / 4) * 140, 0);
			arryItems.Add(obj);
			UITexture TextureDemo = EnjoyGameObject.GetComponent<UITexture>(obj, "TextureDemo");
			if (TextureDemo != null)
			{
				TextureDemo.mainTexture = EnjoyAsset.GetTexture("Material", info[1]);
			}
			UILabel LabelInfo = EnjoyGameObject.GetComponent<UILabel>(obj, "LabelInfo");
			if (LabelInfo != null)
			{
				BaseMaterial mat = BaseMaterial.getInfoByID(info[1]);
				// Falls back to the raw id when the material is not found.
				LabelInfo.text = ((mat != null) ? mat.name : info[1]) + " x" + info[2];
			}
		}
	}

	void ClickOK()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
		ClearItems();
		window.SetActive(false);
		if (UiBattle.uiBattle != null)
		{
			// Closing the window resumes the flow back to the battle list.
			UiBattle.uiBattle.continuToBattleList();
		}
	}

	private void ClearItems()
	{
		if (arryItems != null)
		{
			for (int i = 0; i < arryItems.Count; i++)
			{
				NGUITools.Destroy((GameObject)arryItems[i]);
			}
			arryItems = null;
		}
	}
}
