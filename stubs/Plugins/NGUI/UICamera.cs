// Stand-in for NGUI (not available here): UICamera, the UI's input: nothing is hit by a ray here; the host clicks objects with Click.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		hit = new RaycastHit();
		return false;
	}

	// what a tap on go does: "OnClick" sent to its components (a UIButton runs its onClick list)
	public static void Click(GameObject go)
	{
		if (go != null) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
