// Stand-in for the Google Analytics v3 Unity plug-in's GoogleAnalyticsV3 component (sends game
// events to Google Analytics). Here it sends nothing.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	public void StartSession() {
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) {
	}
}
