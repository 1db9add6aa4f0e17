/*
 * Keeps one camera rig, reachable through roleShot, that survives scene loads. Its child RoleSD
 * stays hidden until StartDressingMode shows it in the idle pose, and EndDressingMode hides it
 * again. Every call does nothing when there is no RoleSD child.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// RoleSD場景: 換衣服時拍攝主角SD的鏡頭, 換場景也留著
/// </summary>
public class RoleShot : MonoBehaviour {
	public static RoleShot roleShot = null;
	RoleSD roleSD;		// 拍攝的角色

	void Awake()
	{
		roleShot = this;
		DontDestroyOnLoad(gameObject);
		roleSD = GetComponentInChildren<RoleSD>();
		if (roleSD != null)
		{
			roleSD.gameObject.SetActive(false);
		}
	}

	public void UpdateDresses(ArrayList arrayDresses)
	{
		if (roleSD != null)
		{
			roleSD.UpdateDresses(arrayDresses);
		}
	}

	// 開始換衣服: 顯示角色
	public void StartDressingMode()
	{
		if (roleSD != null)
		{
			roleSD.gameObject.SetActive(true);
			roleSD.SetRoleDir(true);
			roleSD.ChangeMotion("idle01", false, null, true);
		}
	}

	// 結束換衣服
	public void EndDressingMode()
	{
		if (roleSD != null)
		{
			roleSD.gameObject.SetActive(false);
		}
	}
}
