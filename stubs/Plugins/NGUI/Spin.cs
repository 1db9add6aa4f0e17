// Stand-in for NGUI (not available here): Spin, turns its object by rotationsPerSecond (turns per second on each axis).
using UnityEngine;

public class Spin : MonoBehaviour
{
	public Vector3 rotationsPerSecond = new Vector3(0f, 0f, 0.1f);

	void Update()
	{
		transform.Rotate(rotationsPerSecond * (360f * Time.deltaTime));
	}
}
