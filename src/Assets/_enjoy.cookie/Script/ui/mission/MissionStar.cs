/*
 * Shows star textures up to the given count: 2 shows Star1 and Star2, 0 or less hides all three,
 * and anything above 3 shows all three.
 */
using UnityEngine;

/// <summary>
/// 甜點的星等 (Star1~Star3)
/// </summary>
public class MissionStar : MonoBehaviour
{
	string[] starName = {"Star1","Star2","Star3"};

	public void OpenGui(int star)
	{
		gameObject.SetActive(true);
		for (int i = 0; i < starName.Length; i++)
		{
			UITexture tex = EnjoyGameObject.GetComponent<UITexture>(gameObject, starName[i]);
			if (tex != null)
			{
				tex.gameObject.SetActive(i < star);
			}
		}
	}
}
