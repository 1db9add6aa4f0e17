/*
 * Drives the player status bar. Awake caches the labels and publishes the instance in uiMenu,
 * Start restores a master's help countdown, and Update redraws from Player.myPlayer every second.
 * Other screens call FixPlayerInfo to apply changes locally before the server answers,
 * AddPlayerVar to fly a number toward its label, and SetMasterHelp to start or stop the help
 * countdown. UpdateMasterHelp derives that countdown from the Player cool-down stored under roleId
 * plus "_Helping".
 */
using System;
using UnityEngine;

/// <summary>
/// 每個場景上方的玩家資訊列: 金幣, 寶石, 體力, 等級, 經驗, 師傅幫忙
/// </summary>
public class UiMainMenu : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy only when it still points to this instance, so a newer
	/// instance is not wiped.
	/// </summary>
	public static UiMainMenu uiMenu;

	public GameObject prefabVarJump;		//飛到資訊列的數值 (PlayerVarJump)

	private UILabel LabelCoin;
	private UILabel LabelGem;
	private UILabel LabelAP;
	private UILabel LabelLevel;
	private UILabel LabelExp;
	private UITexture TextureHelp;
	private UILabel LabelHelpTime;

	/// <summary>
	/// Null whenever no help countdown is running; UpdateMasterHelp resets it once time runs out.
	/// </summary>
	private string helpRoleId = null;		//正在幫忙的師傅
	private float updateTime = 0;

	void Awake()
	{
		uiMenu = this;
		LabelCoin = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelCoin");
		LabelGem = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelGem");
		LabelAP = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelAP");
		LabelLevel = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelLevel");
		LabelExp = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelExp");
		TextureHelp = EnjoyGameObject.GetComponent<UITexture>(gameObject, "TextureHelp");
		LabelHelpTime = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelHelpTime");
	}

	void Start()
	{
		//師傅還在幫忙
		if (Player.myPlayer != null && Player.myPlayer.arryMasters != null && Player.myPlayer.arryMasters.Length > 0)
		{
			// Only the first master is checked; the "_Helping" cool-down key is the one
			// SetMasterHelp writes.
			if (Player.myPlayer.IsCoolDownTimeIndexOf(Player.myPlayer.arryMasters[0] + "_Helping", BaseParameters.coolDownMasterHelping, 0))
			{
				helpRoleId = Player.myPlayer.arryMasters[0];
				if (TextureHelp != null)
				{
					TextureHelp.mainTexture = Resources.Load("Mission/" + helpRoleId) as Texture2D;
				}
			}
		}
		UpdatePlayerInfo();
	}

	void Update()
	{
		//每秒更新體力與幫忙時間
		updateTime += Time.deltaTime;
		// Polling once a second keeps action point recovery and the mm:ss help countdown moving
		// without any other caller.
		if (updateTime >= 1f)
		{
			updateTime = 0;
			UpdatePlayerInfo();
		}
	}

	void OnDestroy()
	{
		if (uiMenu == this)
		{
			uiMenu = null;
		}
	}

	/// <summary>
	/// 更新資訊列上的數值
	/// </summary>
	public void UpdatePlayerInfo()
	{
		Player player = Player.myPlayer;
		if (player == null)
		{
			return;
		}
		player.UpdateActionPoint();

		if (LabelCoin != null) LabelCoin.text = player.gameCoin.ToString();
		if (LabelGem != null) LabelGem.text = player.enjoyCoin.ToString();
		if (LabelAP != null) LabelAP.text = player.actionPoint + "/" + player.actionPointMax;
		if (LabelLevel != null)
		{
			// An expMax of 0 shows "-" in place of both level and exp.
			LabelLevel.text = (player.expMax == 0) ? "-" : player.level.ToString();
		}
		if (LabelExp != null)
		{
			if (player.expMax == 0)
			{
				LabelExp.text = "-";
			}
			else if (player.exp >= player.expMax)
			{
				// The display is capped: exp 130 with expMax 100 shows "100/100".
				LabelExp.text = player.expMax + "/" + player.expMax;
			}
			else
			{
				LabelExp.text = player.exp + "/" + player.expMax;
			}
		}
		UpdateMasterHelp();
	}

	/// <summary>
	/// 先在本地加上數值(伺服器之後才回來), 再更新資訊列
	/// </summary>
	public void FixPlayerInfo(int coin, int gem, int ap, int exp)
	{
		Player player = Player.myPlayer;
		if (player == null)
		{
			return;
		}
		// Deltas may be negative; the bar is redrawn from the adjusted values.
		player.gameCoin += coin;
		player.enjoyCoin += gem;
		if (ap != 0)
		{
			player.AddActionPoint(ap, false);
		}
		player.exp += exp;
		UpdatePlayerInfo();
	}

	/// <summary>
	/// 從pos(parent底下)飛一個數值到資訊列上, 完成後更新資訊列
	/// </summary>
	public void AddPlayerVar(Vector3 pos, GameObject parent, string varType, int varNum, EnjoyParameters.OnCompleted back = null)
	{
		// Without a prefab or parent nothing flies, but the bar is still refreshed and back still
		// called, so callers can carry on.
		if (prefabVarJump == null || parent == null)
		{
			UpdatePlayerInfo();
			if (back != null) back();
			return;
		}
		GameObject obj = NGUITools.AddChild(parent, prefabVarJump);
		obj.transform.localPosition = pos;
		PlayerVarJump jump = obj.GetComponent<PlayerVarJump>();
		jump.OpenGui(varType, varNum, back);

		//飛到資訊列上對應的數值
		UILabel target = null;
		switch (varType)
		{
			// "BillboardScore" also flies to the coin label; an unknown type opens the jump but
			// never moves it.
			case "BillboardScore":
			case "Coin":
				target = LabelCoin;
				break;
			case "Gem":
				target = LabelGem;
				break;
			case "AP":
				target = LabelAP;
				break;
			case "Exp":
				target = LabelExp;
				break;
		}
		if (target != null)
		{
			// The tween works in local space, so the label's world position is converted into the
			// parent's space and z is flattened to 0.
			Vector3 to = parent.transform.InverseTransformPoint(target.transform.position);
			TweenPosition tp = TweenPosition.Begin(obj, 0.8f, new Vector3(to.x, to.y, 0));
			tp.method = UITweener.Method.EaseIn;
		}
	}

	/// <summary>
	/// 師傅開始(或停止)幫忙, 幫忙的時間內烘培時間變短
	/// </summary>
	public void SetMasterHelp(string roleId, bool isHelp)
	{
		if (Player.myPlayer == null)
		{
			return;
		}
		if (isHelp)
		{
			helpRoleId = roleId;
			// Records the start time to which UpdateMasterHelp adds
			// BaseParameters.coolDownMasterHelping minutes.
			Player.myPlayer.UpdateCoolDownTime(roleId + "_Helping");
			if (TextureHelp != null)
			{
				TextureHelp.mainTexture = Resources.Load("Mission/" + roleId) as Texture2D;
			}
		}
		else
		{
			Player.myPlayer.DeleteCoolDownTime(roleId + "_Helping");
			helpRoleId = null;
		}
		UpdateMasterHelp();
	}

	private void UpdateMasterHelp()
	{
		int lastSeconds = 0;
		if (helpRoleId != null)
		{
			Player.CoolDownTime coolDown = Player.myPlayer.GetCoolDownTime(helpRoleId + "_Helping");
			if (coolDown != null && coolDown.updateTime != null)
			{
				// The TimeSpan arguments are hours, minutes and seconds, so coolDownMasterHelping
				// counts minutes.
				DateTime endTime = (DateTime)coolDown.updateTime + new TimeSpan(0, BaseParameters.coolDownMasterHelping, 0);
				lastSeconds = (int)(endTime - DateTime.Now).TotalSeconds;
			}
			// A missing record or an elapsed end time ends the help and hides the icon.
			if (lastSeconds <= 0)
			{
				helpRoleId = null;
			}
		}
		if (TextureHelp != null)
		{
			TextureHelp.gameObject.SetActive(helpRoleId != null);
		}
		if (LabelHelpTime != null)
		{
			// 125 seconds left reads "02:05".
			LabelHelpTime.text = (helpRoleId != null) ? string.Format("{0:00}:{1:00}", lastSeconds / 60, lastSeconds % 60) : string.Empty;
		}
	}

	/// <summary>
	/// 任務要求修改玩家資訊: 開啟玩家資訊
	/// </summary>
	public void PromptEditPlayerInfo()
	{
		if (UiPlayerInfo.uiPlayerInfo != null)
		{
			// Pauses room event checks while the info panel is open; MissionNotify.ClickNotify
			// also reads this flag.
			UiRoom.isPauseEventCheck = true;
			UiPlayerInfo.uiPlayerInfo.openGui();
		}
	}

	/// <summary>
	/// 前往比賽 (UiLoading 完成後)
	/// </summary>
	public void GoBattle()
	{
		if (UiRoom.uiRoom != null)
		{
			UiRoom.uiRoom.ReleaseRoom();
		}
		// Cleared even when no room exists, so nothing points at the old room after the scene
		// loads.
		UiRoom.uiRoom = null;
		Global.EnjoyLoadLevel("Battle");
	}
}
