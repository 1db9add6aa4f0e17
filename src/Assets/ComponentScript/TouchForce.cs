using UnityEngine;
using System.Collections;

/// <summary>
/// 按摩時的力道轉盤: 捏住的時間越久力道越大, 滿了就結束這次按摩
/// </summary>
public class TouchForce : MonoBehaviour {
	const int maxForce = 12;			// 滿力道
	const float forcePerSecond = 6f;	// 每秒增加的力道
	float forceTime;

	/// <summary>
	/// 增加捏住的時間, 力道滿了回傳true
	/// </summary>
	public bool AddForce(float deltaTime)
	{
		forceTime += deltaTime;
		return GetNowForce() >= maxForce;
	}

	public int GetNowForce()
	{
		return Mathf.Min(maxForce, (int)(forceTime * forcePerSecond));
	}
}
