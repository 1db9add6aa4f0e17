/*
 * Analytics bridge. The first instance to wake claims the static slot and finds or adds a
 * GoogleAnalyticsV3 component on its own object. It starts the session in Start and frees the slot
 * when destroyed. Later instances leave the slot alone and start nothing.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 遊戲事件統計 (Google Analytics v3)
/// </summary>
public class EnjoyGAv3 : MonoBehaviour {
	public static EnjoyGAv3 enjoyGAv3;
	public GoogleAnalyticsV3 googleAnalytics;

	void Awake () {
		if (enjoyGAv3 == null) {
			enjoyGAv3 = this;
			if (googleAnalytics == null) {
				googleAnalytics = GetComponent<GoogleAnalyticsV3>();
			}
			if (googleAnalytics == null) {
				googleAnalytics = gameObject.AddComponent<GoogleAnalyticsV3>();
			}
		}
	}

	void Start () {
		if (enjoyGAv3 == this) {
			googleAnalytics.StartSession();
		}
	}

	void OnDestroy () {
		if (enjoyGAv3 == this) {
			enjoyGAv3 = null;
		}
	}

	public void LogEvent(string category, string action, string label = "", long value = 0) {
		googleAnalytics.LogEvent(category, action, label, value);
	}
}
