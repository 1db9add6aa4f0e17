/*
 * Builds the opponent list in Start from PlayerBattle.allBattleList, making one BattlePlayer row
 * per opponent under "Scroll View/Contents". If that list is empty, it first asks PlayerBattle to
 * create playerCount opponents. The created rows are kept in arryPlayers so that ClearBattleList
 * can destroy them and the tutorial can click the first one. The static uiBattleList lets other
 * screens reach the live instance, and it is cleared only by the instance it points to.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 比賽的對手清單 (UiBattle 的 prefebBattle): 每個對手一個 BattlePlayer
/// </summary>
[AddComponentMenu("Enjoy Cookie/ui/battle/Battle List")]
public class BattleList : MonoBehaviour {
	public static BattleList uiBattleList;

	public GameObject prefebPlayer;		//對手 (BattlePlayer)
	public int playerCount = 16;		//對手數 (4種材料類型各4個)

	private ArrayList arryPlayers;
	private UiTitlePlayerInfo titleInfo;

	void Awake()
	{
		uiBattleList = this;
	}

	void OnDestroy()
	{
		if (uiBattleList == this)
		{
			uiBattleList = null;
		}
	}

	void Start()
	{
		titleInfo = EnjoyGameObject.GetComponent<UiTitlePlayerInfo>(gameObject, "UiTitlePlayerInfo");
		if (titleInfo != null)
		{
			titleInfo.OpenGui("BattleList");
		}
		// Opponents are generated only when none exist, so returning to this screen shows the same
		// list.
		if (PlayerBattle.allBattleList == null || PlayerBattle.allBattleList.Count == 0)
		{
			PlayerBattle.CreateBattlePlayer(playerCount);
		}
		CreateBattleList();
	}

	private void CreateBattleList()
	{
		// Any earlier rows are destroyed first, so calling this again does not leave duplicate
		// rows behind.
		ClearBattleList();
		arryPlayers = new ArrayList();
		GameObject contents = EnjoyGameObject.getChildGameObject(gameObject, "Scroll View/Contents");
		if (contents == null || prefebPlayer == null)
		{
			return;
		}
		for (int i = 0; i < PlayerBattle.allBattleList.Count; i++)
		{
			PlayerBattle pb = (PlayerBattle)PlayerBattle.allBattleList[i];
			GameObject obj = NGUITools.AddChild(contents, prefebPlayer);
			// Rows are stacked 150 units apart going down, so index 3 sits at y = -450.
			obj.transform.localPosition = new Vector3(0, -i * 150, 0);
			obj.GetComponent<BattlePlayer>().OpenGui(pb, i);
			arryPlayers.Add(obj);
		}
		TweenPosition tp = TweenPosition.Begin(contents, 0.5f, Vector3.zero);
		tp.method = UITweener.Method.EaseIn;
	}

	/// <summary>
	/// 開始比賽後清掉對手清單
	/// </summary>
	public void ClearBattleList()
	{
		if (arryPlayers != null)
		{
			for (int i = 0; i < arryPlayers.Count; i++)
			{
				NGUITools.Destroy((GameObject)arryPlayers[i]);
			}
			// Nulling the list makes a second clear do nothing.
			arryPlayers = null;
		}
	}

	/// <summary>
	/// 商店買完門票或金幣後
	/// </summary>
	public void updateAfterStore()
	{
		if (titleInfo != null)
		{
			titleInfo.updateInfo();
		}
		if (UiStore.uiStore != null)
		{
			UiStore.uiStore.ClickClose();
		}
	}

	/// <summary>
	/// 新手教學: 挑戰第一個對手
	/// </summary>
	public void BattleWithFirstPlayer()
	{
		// This works only after Start has built the rows, and it does nothing if the list is empty
		// or was cleared.
		if (arryPlayers != null && arryPlayers.Count > 0)
		{
			GameObject obj = (GameObject)arryPlayers[0];
			obj.GetComponent<BattlePlayer>().ClickBattle();
		}
	}
}
