// Stand-in for NGUI (not available here): UICamera, the UI's input: a ray through the cameras that carry it; the host clicks objects with Click.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// what the screen point inPos touches through the UI's cameras: the nearest active, enabled collider
	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		foreach (Camera cam in Camera.allCameras)
		{
			UICamera ui = cam.GetComponent<UICamera>();
			// There is no layer mask here, unlike NGUI's eventReceiverMask.
			if (ui != null && ui.enabled && Physics.Raycast(cam.ScreenPointToRay(inPos), out hit, float.MaxValue)) return true;
		}
		hit = new RaycastHit();
		return false;
	}

	// what a tap on go does: "OnClick" sent to its components (a UIButton runs its onClick list); as NGUI, only to an
	// active object whose collider, if it has one, is enabled
	public static void Click(GameObject go)
	{
		if (go == null) return;
		Collider box = go.GetComponent<Collider>();
		if (box == null || box.enabled) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
