/*
 * Runs one walking SD character and advances its position, facing, scale, motion, events and head
 * sign frame by frame in Update. Creation sets the position and idle motion, then waits one frame
 * before walking or calling back. After that, each frame does just one of three things: walk
 * toward a target, time a one-shot or callback motion, or run the weighted random AI. The sign
 * then follows the role. roleStatus covers walking, while masterStatus (sleep, sorrow, massage)
 * blocks the AI and picks the sign until it is set back to Idle.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 房間、小鎮、主屋裡走動的SD角色
/// 圖像由Live2D畫出, 這裡只記錄狀態(位置、方向、動作、貼圖、事件、標記)
/// </summary>
[AddComponentMenu("Enjoy Cookie/ui/room/Role SD")]
public class RoleSD : MonoBehaviour {
	/// <summary>
	/// roleStatus only ever holds Idle or Walk; masterStatus also uses Sleep, Massage and Sorrow.
	/// </summary>
	public enum ROLE_STATUS
	{
		Idle = 0,
		Walk,
		Sleep,
		Massage,
		Sorrow,
	}

	public string roleId;
	public string playMode = "room";		// room, myRoom, town
	public BaseTownEvent eventTown;			// 主屋、小鎮事件的角色
	public bool isDirRight = true;			// 面向右邊

	const float walkSpeed = 0.35f;			// 產生後走到定點的步伐
	const float stepTime = 0.25f;			// 走一步的時間(秒), 步伐就是一步的距離
	const float signHeight = 180f;			// 頭上標記的高度
	const float motionDefaultTime = 1f;		// 找不到motion檔時動作的長度

	/// <summary>
	/// Role whose motion files give motion lengths; CreateRole resets it to "Role00" and
	/// CreateRoleByAvatar uses the avatar id.
	/// </summary>
	string motionRoleId = "Role00";			// BaseSdMotion的角色
	string mocPath;
	string[] arryTextures;					// 穿衣貼圖
	string nowMotion;

	ROLE_STATUS roleStatus = ROLE_STATUS.Idle;
	ROLE_STATUS masterStatus = ROLE_STATUS.Idle;
	RoleSign roleSign;
	BaseEvent eventGuest;
	BaseEvent eventSign;

	Vector2 walkTarget;
	float walkStep;
	bool isReleaseAfterWalk;
	EnjoyParameters.OnCompleted walkBack;

	/// <summary>
	/// Motion timing only runs while isMotionOnce or motionBack is set; looping motions without a
	/// callback are never timed.
	/// </summary>
	bool isMotionOnce;
	float motionLength, motionTimer;
	EnjoyParameters.OnCompleted motionBack;

	bool isCreating;
	EnjoyParameters.OnCompleted createBack;
	Vector2? createWalkTo;

	/// <summary>
	/// Negative until ScaleRoleByPosY first captures the starting y scale as the base.
	/// </summary>
	float scaleBase = -1f;
	float nextAiTime;

	#region 產生角色
	/// <summary>
	/// 用穿衣產生角色(玩家、朋友)
	/// </summary>
	public void CreateRole(GameObject parent, Vector3 pos, EnjoyParameters.OnCompleted back = null, Vector2? walkTo = null, ArrayList arryDresses = null)
	{
		motionRoleId = "Role00";
		if (arryDresses != null)
		{
			UpdateDresses(arryDresses);
		}
		StartCreate(parent, pos, back, walkTo);
	}

	/// <summary>
	/// 用BaseSdAvatar產生角色(師傅、客人、小鎮角色)
	/// </summary>
	public void CreateRoleByAvatar(string avatar, GameObject parent, Vector3 pos, EnjoyParameters.OnCompleted back = null, Vector2? walkTo = null)
	{
		motionRoleId = avatar;
		UpdateDressByAvatar(avatar);
		StartCreate(parent, pos, back, walkTo);
	}

	void StartCreate(GameObject parent, Vector3 pos, EnjoyParameters.OnCompleted back, Vector2? walkTo)
	{
		if (parent != null)
		{
			transform.parent = parent.transform;
		}
		transform.localPosition = pos;
		ScaleRoleByPosY(false);
		// Forced so idle01 restarts even when it is already the current motion.
		ChangeMotion("idle01", false, null, true);
		// 模型下一個畫格才載好, 再走路或回報
		isCreating = true;
		// Handed to Update on the next frame, which either starts the walk with back as its
		// arrival callback or calls back directly.
		createBack = back;
		createWalkTo = walkTo;
		// Keeps the AI idle for one second after creation.
		nextAiTime = Time.time + 1f;
	}

	/// <summary>
	/// 角色離開
	/// </summary>
	public void ReleaseRole()
	{
		// Unity destroys the object at the end of the frame, so code that runs after this call in
		// the same frame still works.
		DeleteRoleSign();
		Destroy(gameObject);
	}
	#endregion

	#region 穿衣
	public void UpdateDresses(ArrayList arryDresses)
	{
		arryTextures = BaseDress.GetTextures(arryDresses);
	}

	public void UpdateDressByAvatar(string avatar)
	{
		BaseSdAvatar sdAvatar = BaseSdAvatar.GetAvatarById(avatar);
		if (sdAvatar == null)
		{
			Debug.LogWarning("沒有SD外觀:" + avatar);
			return;
		}
		// An empty mocPath keeps the previous one.
		if (sdAvatar.mocPath != null && sdAvatar.mocPath.Length > 0)
		{
			mocPath = sdAvatar.mocPath;
		}
		// Slots the avatar does not name keep their previous texture, or null.
		if (arryTextures == null)
		{
			arryTextures = new string[BaseDress.MaxTexturesCount];
		}
		if (sdAvatar.texturePath != null)
		{
			for (int i = 0; i < sdAvatar.texturePath.Length; i++)
			{
				int id = sdAvatar.texturePath[i].id;
				// The array grows to fit any slot id past its end; for example, id 9 with 8 slots
				// resizes it to 10.
				if (id >= arryTextures.Length)
				{
					System.Array.Resize(ref arryTextures, id + 1);
				}
				arryTextures[id] = sdAvatar.texturePath[i].path;
			}
		}
	}
	#endregion

	#region 動作、方向、大小
	/// <summary>
	/// 換動作, isOnce播完一次回到idle, back在播完時呼叫, isForce同一動作也重播
	/// </summary>
	public void ChangeMotion(string motion, bool isOnce = false, EnjoyParameters.OnCompleted back = null, bool isForce = false)
	{
		// Passing back always restarts timing, even for the current motion.
		if (!isForce && back == null && motion == nowMotion)
		{
			return;
		}
		nowMotion = motion;
		isMotionOnce = isOnce;
		motionBack = back;
		motionTimer = 0f;
		motionLength = GetMotionLength(motion);
	}

	float GetMotionLength(string motion)
	{
		TextAsset mtn = BaseSdMotion.GetRoleMotion(motionRoleId, motion);
		if (mtn == null)
		{
			return motionDefaultTime;
		}
		// Live2D mtn: "$fps=30" 與 "參數=值,值,..." 每個值一格
		float fps = 30f;
		// The length is the longest parameter row divided by fps: 60 comma-separated values at
		// "$fps=30" give 2 seconds.
		int frames = 0;
		string[] lines = mtn.text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].Trim();
			if (line.StartsWith("$fps="))
			{
				// A failed parse sets fps to 0, which falls back to motionDefaultTime below.
				float.TryParse(line.Substring("$fps=".Length), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fps);
			}
			else if (line.Length > 0 && !line.StartsWith("#") && !line.StartsWith("$") && line.IndexOf('=') > 0)
			{
				// Only parameter rows reach here, and each comma-separated value counts as one
				// frame.
				int count = line.Split(',').Length;
				if (count > frames)
				{
					frames = count;
				}
			}
		}
		if (frames <= 0 || fps <= 0f)
		{
			return motionDefaultTime;
		}
		return frames / fps;
	}

	/// <summary>
	/// 設定方向, 預設面向左
	/// </summary>
	public void SetRoleDir(bool isRight = false)
	{
		isDirRight = isRight;
		Vector3 scale = transform.localScale;
		// Direction lives in the sign of the x scale; the magnitude is kept.
		float x = Mathf.Abs(scale.x);
		transform.localScale = new Vector3(isRight ? x : -x, scale.y, scale.z);
	}

	/// <summary>
	/// 越往後(Y越大)角色越小
	/// </summary>
	public void ScaleRoleByPosY(bool isSmooth)
	{
		// Captured once, so later flips and resizes do not change the base; a zero scale falls
		// back to 1.
		if (scaleBase < 0f)
		{
			scaleBase = Mathf.Abs(transform.localScale.y);
			if (scaleBase <= 0f)
			{
				scaleBase = 1f;
			}
		}
		// Roles shrink toward the back: with base 1, y -1.9 gives 1.2425 and y 0.3 gives 1.0775.
		float size = scaleBase * (1.1f - 0.075f * transform.localPosition.y);
		if (isSmooth)
		{
			// Smooth mode, used while walking, eases toward the target at a rate of 5 per second.
			size = Mathf.Lerp(Mathf.Abs(transform.localScale.y), size, 5f * Time.deltaTime);
		}
		transform.localScale = new Vector3(isDirRight ? size : -size, size, transform.localScale.z);
	}

	/// <summary>
	/// 別人要站在這角色面前的位置(左邊)
	/// </summary>
	public Vector3 GetFrontPos()
	{
		Vector3 pos = transform.localPosition;
		return new Vector3(pos.x - 1.5f, pos.y, pos.z);
	}
	#endregion

	#region 走路
	/// <summary>
	/// 走到目標, speed是一步的距離, 到了呼叫back, isRelease到了就離開
	/// </summary>
	public void Walk2Pos(Vector2 target, float speed, EnjoyParameters.OnCompleted back = null, bool isRelease = false)
	{
		walkTarget = target;
		walkStep = speed;
		walkBack = back;
		isReleaseAfterWalk = isRelease;
		roleStatus = ROLE_STATUS.Walk;
		// An equal x leaves the current facing.
		if (target.x > transform.localPosition.x)
		{
			SetRoleDir(true);
		}
		else if (target.x < transform.localPosition.x)
		{
			SetRoleDir(false);
		}
		ChangeMotion("walk");
	}

	public void StopWalk()
	{
		if (roleStatus == ROLE_STATUS.Walk)
		{
			roleStatus = ROLE_STATUS.Idle;
			walkBack = null;
			isReleaseAfterWalk = false;
			ChangeMotion("idle01");
		}
	}

	public ROLE_STATUS GetRoleStatus()
	{
		return roleStatus;
	}

	void UpdateWalk()
	{
		Vector3 pos = transform.localPosition;
		// Speed is step length over step time: walkSpeed 0.35 over 0.25 s is 1.4 units per second,
		// about 0.023 per frame at 60 fps.
		float step = walkStep / stepTime * Time.deltaTime;
		Vector2 diff = walkTarget - new Vector2(pos.x, pos.y);
		float distance = diff.magnitude;
		// The role snaps to the target once this frame's step covers the remaining distance. A
		// zero distance also counts as arrived, so no division by zero follows.
		bool isArrived = distance <= step;
		Vector2 next = isArrived ? walkTarget : new Vector2(pos.x, pos.y) + diff * (step / distance);
		transform.localPosition = new Vector3(next.x, next.y, pos.z);
		ScaleRoleByPosY(true);
		if (isArrived)
		{
			roleStatus = ROLE_STATUS.Idle;
			// A final unsmoothed scale so the role does not stop mid-ease.
			ScaleRoleByPosY(false);
			ChangeMotion("idle01");
			// Cleared before the release and the call, so the callback can start a new walk
			// without it being erased.
			EnjoyParameters.OnCompleted back = walkBack;
			walkBack = null;
			if (isReleaseAfterWalk)
			{
				isReleaseAfterWalk = false;
				ReleaseRole();
			}
			if (back != null)
			{
				back();
			}
		}
	}
	#endregion

	#region 師傅狀態、事件
	public void SetMasterStatus(ROLE_STATUS status)
	{
		masterStatus = status;
		// Only Idle delays the AI and refreshes the sign; other statuses are stored without
		// either.
		if (status == ROLE_STATUS.Idle)
		{
			// 讓現在的動作播完再回到AI
			DelayNextAiTime(motionLength);
			UpdateSign();
		}
	}

	public ROLE_STATUS GetMasterStatus()
	{
		return masterStatus;
	}

	public void SetGuestEvent(BaseEvent guestEvent)
	{
		eventGuest = guestEvent;
	}

	public BaseEvent GetGuestEvent()
	{
		return eventGuest;
	}

	/// <summary>
	/// 肚子餓事件
	/// </summary>
	public BaseEvent GetTastEvent()
	{
		return BaseEvent.CheckEventByTime("肚子餓_" + roleId);
	}

	/// <summary>
	/// 閒聊事件, 同樣條件的隨機一個
	/// </summary>
	public BaseEvent GetChatEvent()
	{
		if (BaseEvent.arryEvents == null)
		{
			return null;
		}
		// Picks uniformly among the events returned for this role's chat key; an empty result
		// gives null.
		ArrayList arryChat = BaseEvent.GetRequiredEvents(BaseEvent.EVENT_TIME_CHAT + "_" + roleId);
		if (arryChat.Count == 0)
		{
			return null;
		}
		return (BaseEvent)arryChat[UnityEngine.Random.Range(0, arryChat.Count)];
	}

	/// <summary>
	/// 驚嘆號事件(更新師傅事件時找到的)
	/// </summary>
	public BaseEvent GetSignEvent()
	{
		return eventSign;
	}

	public bool HasSignEvent()
	{
		return eventSign != null;
	}

	/// <summary>
	/// 更新師傅事件: 驚嘆號事件、排行按摩
	/// </summary>
	public void UpdateMasterEvent()
	{
		eventSign = BaseEvent.CheckEventByTime(roleId);
		// Matches the submitted roles by roleId or by this GameObject's name.
		if (BaseBillboardReward.isPlaying && BaseBillboardReward.arraySubmitRoles != null &&
		    (System.Array.IndexOf(BaseBillboardReward.arraySubmitRoles, roleId) >= 0 || System.Array.IndexOf(BaseBillboardReward.arraySubmitRoles, name) >= 0))
		{
			masterStatus = ROLE_STATUS.Massage;
		}
		else if (masterStatus == ROLE_STATUS.Massage)
		{
			// Only a Massage status is reset here; Sleep and Sorrow are kept.
			masterStatus = ROLE_STATUS.Idle;
		}
		UpdateSign();
	}

	/// <summary>
	/// 叫醒後更新標記
	/// </summary>
	public void WakeUpUpdateSign()
	{
		if (masterStatus == ROLE_STATUS.Sleep || masterStatus == ROLE_STATUS.Sorrow)
		{
			masterStatus = ROLE_STATUS.Idle;
		}
		// Holds the AI for 5 seconds after waking.
		DelayNextAiTime(5);
		ChangeMotion("idle01");
		UpdateSign();
	}

	void UpdateSign()
	{
		if (roleSign == null)
		{
			return;
		}
		// Priority goes to sleep, then massage, then the exclamation for a pending event; Sorrow
		// falls through to the event check.
		switch (masterStatus)
		{
		case ROLE_STATUS.Sleep:
			roleSign.AddSign("sleeping");
			break;
		case ROLE_STATUS.Massage:
			roleSign.AddSign("massage");
			break;
		default:
			if (eventSign != null)
			{
				roleSign.AddSign("exclamation");
			}
			else
			{
				roleSign.ClearSigns();
			}
			break;
		}
	}

	/// <summary>
	/// 延後下一次AI動作
	/// </summary>
	public void DelayNextAiTime(float seconds)
	{
		nextAiTime = Time.time + seconds;
	}

	/// <summary>
	/// 師傅的AI: 依機率選一項(走動、睡覺、難過或播動作)並維持keepMin~keepMax秒
	/// </summary>
	void UpdateAI()
	{
		// A pending guest event, a walk, a non-Idle master status or stopped room control each
		// skip the AI this frame.
		if (Time.time < nextAiTime || eventGuest != null || roleStatus == ROLE_STATUS.Walk || masterStatus != ROLE_STATUS.Idle || UiRoom.isStopControl())
		{
			return;
		}
		BaseAI ai = (playMode == "town") ? BaseAI.GetTownAI(roleId) : BaseAI.GetMasterAI(roleId);
		if (ai == null || ai.masterAI == null || ai.totalRate <= 0)
		{
			// With no usable AI, it stays off until something resets nextAiTime.
			nextAiTime = float.MaxValue;
			return;
		}
		// Weighted pick: with rates 30, 50 and 20 and rnd 65, the first is skipped (65 - 30 = 35)
		// and the second is taken. If the rates sum to less than totalRate, the last entry is
		// used.
		int rnd = UnityEngine.Random.Range(0, ai.totalRate);
		BaseAI.MasterAI act = ai.masterAI[ai.masterAI.Length - 1];
		for (int i = 0; i < ai.masterAI.Length; i++)
		{
			if (rnd < ai.masterAI[i].rate)
			{
				act = ai.masterAI[i];
				break;
			}
			rnd -= ai.masterAI[i].rate;
		}
		nextAiTime = Time.time + UnityEngine.Random.Range(act.keepMin, act.keepMax + 1);
		switch (act.id)
		{
		case "walk":
			// A random point within x -3 to 4 and y -1.9 to 0.3.
			Walk2Pos(new Vector2(UnityEngine.Random.Range(-3f, 4f), UnityEngine.Random.Range(-1.9f, 0.3f)), walkSpeed);
			break;
		case "sleep":
			// Sleep and Sorrow block further AI picks until the status is set back to Idle.
			masterStatus = ROLE_STATUS.Sleep;
			ChangeMotion(act.motion);
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_GongTaiShi_Sleep", 1, null, true);
			UpdateSign();
			break;
		case "sorrow":
			masterStatus = ROLE_STATUS.Sorrow;
			ChangeMotion(act.motion);
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Thunder", 1, null, true);
			break;
		default:
			ChangeMotion(act.motion);
			break;
		}
	}
	#endregion

	#region 標記
	public void InitalRoleSign(RoleSign sign)
	{
		roleSign = sign;
		if (roleSign != null)
		{
			roleSign.Inital();
			UpdateSignPos();
		}
	}

	public void AddRoleSign(string emotion)
	{
		if (roleSign != null)
		{
			roleSign.AddSign(emotion);
		}
	}

	public void DeleteRoleSign()
	{
		if (roleSign != null)
		{
			NGUITools.Destroy(roleSign.gameObject);
			roleSign = null;
		}
	}

	void UpdateSignPos()
	{
		Vector3 pos = transform.localPosition;
		// Role units are scaled by 100 and lifted by signHeight: a role at (1, -1) puts the sign
		// at (100, 80).
		roleSign.transform.localPosition = new Vector3(pos.x * 100f, pos.y * 100f + signHeight, 0f);
	}
	#endregion

	void Update()
	{
		// Runs once, on the first frame after StartCreate.
		if (isCreating)
		{
			isCreating = false;
			if (createWalkTo != null)
			{
				Walk2Pos((Vector2)createWalkTo, walkSpeed, createBack);
			}
			else if (createBack != null)
			{
				createBack();
			}
			createBack = null;
			createWalkTo = null;
		}

		if (roleStatus == ROLE_STATUS.Walk)
		{
			UpdateWalk();
		}
		else if (isMotionOnce || motionBack != null)
		{
			motionTimer += Time.deltaTime;
			if (motionTimer >= motionLength)
			{
				// Taken and cleared first; the switch to idle01 also resets motionBack.
				EnjoyParameters.OnCompleted back = motionBack;
				motionBack = null;
				if (isMotionOnce)
				{
					isMotionOnce = false;
					ChangeMotion("idle01");
				}
				if (back != null)
				{
					back();
				}
			}
		}
		else
		{
			// The AI runs only when the role is idle and no timed motion is running.
			UpdateAI();
		}

		// Placed after movement so the sign follows this frame's position.
		if (roleSign != null)
		{
			UpdateSignPos();
		}
	}
}
