// Stand-in for the Live2D SDK sample's LAppLive2DManager (the singleton that passes touches to
// the shown models). Here it holds the touch mode and the last touch, and does nothing more.
using UnityEngine;

public class LAppLive2DManager {
	private static LAppLive2DManager instance;

	public bool isTouchMode2D;
	public bool isTouching;
	public Vector3 touchPosition;

	public static LAppLive2DManager Instance {
		get {
			if (instance == null) {
				instance = new LAppLive2DManager();
			}
			return instance;
		}
	}

	public void SetTouchMode2D(bool value) {
		isTouchMode2D = value;
	}

	public void TouchesBegan(Vector3 position) {
		isTouching = true;
		touchPosition = position;
	}

	public void TouchesMoved(Vector3 position) {
		touchPosition = position;
	}

	public void TouchesEnded(Vector3 position) {
		isTouching = false;
		touchPosition = position;
	}
}
