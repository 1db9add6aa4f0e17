/*
 * Tracks the materials placed in the oven as a fixed set of slots, one for each bubble defined for
 * the oven level. Each slot holds one material id, a count capped at maxCount, and how many of
 * those units came from storage. The remaining units were charged to the bake room's gem or coin
 * cost. addMat fills a slot and ClickBubble takes back one unit, keeping storage and cost in step.
 * The counts also give the praise times and subspecies rates for the current recipe.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 烘培室的材料泡泡: 放入烤箱的材料 (泡泡數依烤箱等級 BaseBakeBubble), 點泡泡取回一個材料
/// </summary>
public class UiMatInfo : MonoBehaviour {
	public static UiMatInfo uiMatInfo;
	/// <summary>
	/// Static, so the slots persist across instances. openGui replaces them with fresh empty slots.
	/// </summary>
	public static BubbleStrg[] arrayStrg = new BubbleStrg[0];	//每個泡泡裡的材料

	public GameObject prefabBubble;		//材料泡泡
	public int maxCount = 9;			//一個泡泡最多的材料數

	private ArrayList arryBubbleInfo;
	private GameObject[] arryBubbleObj;

	void Awake()
	{
		uiMatInfo = this;
	}

	void OnDestroy()
	{
		if (uiMatInfo == this)
		{
			uiMatInfo = null;
		}
	}

	/// <summary>
	/// 依烤箱等級準備泡泡
	/// </summary>
	public void openGui(int ovenLevel)
	{
		if (arryBubbleObj != null)
		{
			for (int i = 0; i < arryBubbleObj.Length; i++)
			{
				if (arryBubbleObj[i] != null) NGUITools.Destroy(arryBubbleObj[i]);
			}
		}
		arryBubbleInfo = new ArrayList();
		if (BaseBakeBubble.arryInfo != null)
		{
			BaseBakeBubble bakeBubble = BaseBakeBubble.getInfoByLV(ovenLevel);
			if (bakeBubble != null)
			{
				arryBubbleInfo = bakeBubble.arryBubble;
			}
		}
		// Without bubble data for this level there are zero slots, so every material counts as
		// full and addMat always refuses.
		arrayStrg = new BubbleStrg[arryBubbleInfo.Count];
		arryBubbleObj = new GameObject[arryBubbleInfo.Count];
	}

	private int IndexOfMat(string matId)
	{
		for (int i = 0; i < arrayStrg.Length; i++)
		{
			if (arrayStrg[i] != null && arrayStrg[i].matId == matId)
			{
				return i;
			}
		}
		return -1;
	}

	private int IndexOfEmpty()
	{
		for (int i = 0; i < arrayStrg.Length; i++)
		{
			if (arrayStrg[i] == null)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// 這個材料是否放不下了 (isForActive: 活動食譜, 規則相同)
	/// </summary>
	public bool checkIsFull(string matId, bool isForActive)
	{
		int index = IndexOfMat(matId);
		if (index >= 0)
		{
			// A material already in a slot is full at maxCount, for example 9 of 9. A new material
			// is full only when no slot is empty.
			return arrayStrg[index].count >= maxCount;
		}
		return IndexOfEmpty() < 0;
	}

	/// <summary>
	/// 放入一個材料: 有庫存用庫存, 沒有則記在烘培的花費上.
	/// 傳回true: 沒有放入; false: 已放入 (呼叫端更新技能條)
	/// </summary>
	public bool addMat(BaseMaterial mat, string seName)
	{
		int index = IndexOfMat(mat.id);
		if (index < 0)
		{
			index = IndexOfEmpty();
			if (index < 0)
			{
				return true;
			}
			arrayStrg[index] = new BubbleStrg();
			arrayStrg[index].matId = mat.id;
			// If prefabBubble is unset, the slot is still filled but has no bubble object, so
			// UpdateBubble and clicks do nothing for it.
			CreateBubble(index, mat);
		}
		else if (arrayStrg[index].count >= maxCount)
		{
			return true;
		}
		BubbleStrg strg = arrayStrg[index];
		strg.count++;
		// A unit is taken from storage while any is left, and strgCnt records it. Otherwise the
		// price is added to the cost, which is skipped when no bake room is open.
		if (Storage.GetStorageCount("MAT", mat.id) > 0)
		{
			Storage.AddStorage("MAT", mat.id, -1);
			strg.strgCnt++;
		}
		else if (UiBakeRoom.uiBakeRoom != null)
		{
			switch (mat.coinType)
			{
				case "Gem":
					UiBakeRoom.uiBakeRoom.costGemCnt += mat.price;
					break;
				case "Coin":
					UiBakeRoom.uiBakeRoom.costCoinCnt += mat.price;
					break;
			}
		}
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, seName);
		UpdateBubble(index);
		return false;
	}

	private void CreateBubble(int index, BaseMaterial mat)
	{
		if (prefabBubble == null)
		{
			return;
		}
		BubbleInfo info = (BubbleInfo)arryBubbleInfo[index];
		GameObject obj = NGUITools.AddChild(gameObject, prefabBubble);
		obj.name = "Bubble_" + index;
		obj.transform.localPosition = new Vector3(info.posX, info.posY, 0);
		UITexture TextureMat = EnjoyGameObject.GetComponent<UITexture>(obj, "TextureMat");
		if (TextureMat != null)
		{
			TextureMat.mainTexture = EnjoyAsset.GetTexture("Material", mat.id);
		}
		UIButton button = obj.GetComponent<UIButton>();
		if (button != null)
		{
			EventDelegate.Add(button.onClick, ClickBubble);
		}
		//泡泡浮現
		TweenScale ts = TweenScale.Begin(obj, info.duration, new Vector3(info.maxScal, info.maxScal, 1));
		ts.from = new Vector3(info.minScal, info.minScal, 1);
		ts.delay = info.delay;
		arryBubbleObj[index] = obj;
	}

	private void UpdateBubble(int index)
	{
		GameObject obj = arryBubbleObj[index];
		if (obj == null)
		{
			return;
		}
		if (arrayStrg[index] == null)
		{
			NGUITools.Destroy(obj);
			arryBubbleObj[index] = null;
			return;
		}
		UILabel LabelCnt = EnjoyGameObject.GetComponent<UILabel>(obj, "LabelCnt");
		if (LabelCnt != null)
		{
			LabelCnt.text = "x" + arrayStrg[index].count;
		}
	}

	/// <summary>
	/// 點泡泡: 取回一個材料 (先退花費, 再退庫存)
	/// </summary>
	void ClickBubble()
	{
		// The slot index comes from the bubble name set in CreateBubble, so Bubble_3 gives 3.
		int index = int.Parse(UIButton.current.name.Substring("Bubble_".Length));
		BubbleStrg strg = arrayStrg[index];
		if (strg == null)
		{
			return;
		}
		BaseMaterial mat = BaseMaterial.getInfoByID(strg.matId);
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
		// Bought units are returned first. With count 3 and strgCnt 2, the first click refunds the
		// price and later clicks put units back in storage.
		if (strg.count > strg.strgCnt)
		{
			if (UiBakeRoom.uiBakeRoom != null)
			{
				switch (mat.coinType)
				{
					case "Gem":
						UiBakeRoom.uiBakeRoom.costGemCnt -= mat.price;
						break;
					case "Coin":
						UiBakeRoom.uiBakeRoom.costCoinCnt -= mat.price;
						break;
				}
			}
		}
		else
		{
			Storage.AddStorage("MAT", strg.matId, 1);
			strg.strgCnt--;
		}
		strg.count--;
		if (strg.count <= 0)
		{
			// An emptied slot is freed, and UpdateBubble then destroys its bubble.
			arrayStrg[index] = null;
		}
		UpdateBubble(index);
		if (UiBakeRoom.uiBakeRoom != null)
		{
			UiBakeRoom.uiBakeRoom.updateSkillBar(mat, false);
			UiBakeRoom.uiBakeRoom.updateResultExpect();
		}
		if (UiMaterialMenu.uiMaterialMenu != null)
		{
			UiMaterialMenu.uiMaterialMenu.checkInfo();
		}
	}

	private int CountMat(string matId)
	{
		int index = (matId != null) ? IndexOfMat(matId) : -1;
		return (index >= 0) ? arrayStrg[index].count : 0;
	}

	/// <summary>
	/// 放入的配方要素(element1)數, 每個多一次稱讚
	/// </summary>
	public int GetExtraPraiseTimes()
	{
		if (UiBakeRoom.recipeNow == null)
		{
			return 0;
		}
		return CountMat(UiBakeRoom.recipeNow.element1);
	}

	/// <summary>
	/// 拿到快樂餅乾的機率(%): 1 = element2 的個數, 2 = element3 的個數, 乘上每個的機率
	/// </summary>
	public float GetSubspeciesRate(int index)
	{
		if (UiBakeRoom.recipeNow == null)
		{
			return 0;
		}
		float rate = 0;
		switch (index)
		{
			case 1:
				rate = CountMat(UiBakeRoom.recipeNow.element2) * BaseParameters.subSpecies1Rate;
				break;
			case 2:
				rate = CountMat(UiBakeRoom.recipeNow.element3) * BaseParameters.subSpecies2Rate;
				break;
		}
		// The rate is capped at 100. Three element2 materials with a subSpecies1Rate of 20 give
		// 60, and any index other than 1 or 2 gives 0.
		return Mathf.Min(rate, 100f);
	}
}
