/*
 * Shows scrolling banner messages taken from PushInfo.arryInfos. setDetect starts or stops a poll
 * that first runs after 10 seconds and then every 60 seconds. Each poll drops entries past their
 * endTime and opens a banner for entries whose start has passed and whose last showing was at
 * least frequency minutes ago. Only one banner exists at a time, and it is destroyed when its
 * scroll tween finishes.
 */
using UnityEngine;
 
public class UiPushMsg : MonoBehaviour {
	public static UiPushMsg uiPushMsg;
	public static bool isShowEvent = false;
 
	public GameObject prefebPushMsg;
	private GameObject objJump;
	UIPanel uiPushInfo;
	// Use this for initialization
	void Start() {
		uiPushMsg = this;
	}
	/// <summary>
	/// The IsInvoking check keeps repeated calls from stacking more than one repeating poll.
	/// </summary>
	public void setDetect(bool isDetect) { // repeat			
		if (isDetect) {
			if (IsInvoking("checkPushMsg") == false) {
				InvokeRepeating("checkPushMsg", 10f, 60f);
			}
		} else {
			CancelInvoke("checkPushMsg");
		}
	}
 
 
	void checkPushMsg() {
		if (PushInfo.arryInfos == null) {
			return;
		}
 
		for (int i = 0; i < PushInfo.arryInfos.Count; i++) {
			PushInfo pushInfo = (PushInfo)PushInfo.arryInfos[i];
 
			if (System.DateTime.Now > pushInfo.endTime) {
 
				PushInfo.removeData(pushInfo);
 
			} else if (System.DateTime.Now >= pushInfo.startTime && (System.DateTime.Now - (System.DateTime)pushInfo.updateTime).TotalMinutes >= pushInfo.frequency) {
				openGui(pushInfo);
			} else {
				continue;
			}
		}
	}
 
	void openGui(PushInfo info) {
		if (objJump != null) {
			return;
		}
 
		info.updateTime = System.DateTime.Now;
		objJump = NGUITools.AddChild(gameObject, prefebPushMsg);
		objJump.transform.localPosition = new Vector3(0, ScreenScale.screenHeight / 2 - 23, 0);
		UILabel labelMsg = EnjoyGameObject.GetComponent<UILabel>(objJump, "LabelMsg");
		labelMsg.text = info.content;
		// The speed is about 91 units per second with a 7-second minimum: a width of 910 scrolls
		// in 10 seconds, and a width of 300 takes 7 seconds. The label travels from x = 360 to x =
		// -360 - width.
		float flyTime = labelMsg.width / 91f;
		if (flyTime < 7f) {
			flyTime = 7f;
		}
		TweenPosition tweenPosition = TweenPosition.Begin(labelMsg.gameObject, flyTime, new Vector2(-360 - labelMsg.width, 1));
		tweenPosition.from = new Vector2(360, 1);
		EventDelegate.Add(tweenPosition.onFinished, waitAndRemove);
	}
 
	private void waitAndRemove() {
		if (objJump != null) {
			NGUITools.Destroy(objJump);
		}
		objJump = null;
	}
}
