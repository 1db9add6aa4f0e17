/*
 * Plays sound effects through one persistent object. AddSound creates that object on first use,
 * attaches a fresh AudioSource per request and queues a SoundItem. Update counts down each delay,
 * starts the sound and counts plays by clip length. After the last play it removes the item,
 * destroys its source and calls its callback. StopSounds removes matching items without calling
 * their callbacks.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 音效. 每個音效是常駐物件 (DontDestroyOnLoad) 上的一個 AudioSource, 播完後移除.
/// 音效檔由 EnjoyAsset.GetAudioClip("Sound", name) 取得 (Resources 或已下載的 bundle).
/// </summary>
public class EnjoySound : MonoBehaviour
{
	public enum SoundType
	{
		SoundUi,
		SoundStory,
		SoundVoice,
		SoundEnvironment
	}

	public delegate void OnCompleted();

	private class SoundItem
	{
		public SoundType type;
		public string name;
		public int times;			// 剩餘播放次數, -1 = 一直重複
		public OnCompleted callback;
		public float delay;
		public float playTime;
		public bool isPlaying;
		public AudioSource source;
	}

	// 靜音設定存在 PlayerPrefs "SoundOn" (0 = 靜音)
	public static bool isMute
	{
		get { return PlayerPrefs.GetInt("SoundOn", 1) == 0; }
	}
	private static EnjoySound enjoySound;
	private static ArrayList arrySounds = new ArrayList();

	/// <summary>
	/// 播放音效
	/// </summary>
	/// <param name="times">播放次數, -1 = 一直重複到 StopSounds</param>
	/// <param name="callback">播完後呼叫</param>
	/// <param name="isOnly">同一個音效正在播放時不再播放</param>
	/// <param name="delay">延遲秒數</param>
	public static void AddSound(SoundType type, string name, int times = 1, OnCompleted callback = null, bool isOnly = false, float delay = 0f)
	{
		if (name == null || name.Length == 0) {
			return;
		}
		if (enjoySound == null) {
			GameObject obj = new GameObject("EnjoySound");
			DontDestroyOnLoad(obj);
			enjoySound = obj.AddComponent<EnjoySound>();
			// Items left from an earlier player object are dropped, since their AudioSources
			// belonged to that object.
			arrySounds.Clear();
		}
		if (isOnly) {
			// isOnly matches type and name against every queued item, including ones still waiting
			// out their delay.
			for (int i = 0; i < arrySounds.Count; i++) {
				SoundItem it = (SoundItem)arrySounds[i];
				if (it.type == type && it.name == name) {
					return;
				}
			}
		}
		SoundItem item = new SoundItem();
		item.type = type;
		item.name = name;
		// A count of 0 becomes 1. A negative count loops the clip through AudioSource.loop, and
		// Update never counts its plays.
		item.times = times == 0 ? 1 : times;
		item.callback = callback;
		item.delay = delay;
		item.source = enjoySound.gameObject.AddComponent<AudioSource>();
		item.source.clip = EnjoyAsset.GetAudioClip("Sound", name);
		item.source.loop = item.times < 0;
		item.source.mute = isMute;
		arrySounds.Add(item);
	}

	/// <summary>
	/// 停止某類的音效, name 為 null 時停止這一類全部的音效
	/// </summary>
	public static void StopSounds(SoundType type, string name = null)
	{
		for (int i = arrySounds.Count - 1; i >= 0; i--) {
			SoundItem it = (SoundItem)arrySounds[i];
			if (it.type == type && (name == null || it.name == name)) {
				arrySounds.RemoveAt(i);
				removeSource(it);
			}
		}
	}

	public static void SetMute(bool mute)
	{
		PlayerPrefs.SetInt("SoundOn", mute ? 0 : 1);
		for (int i = 0; i < arrySounds.Count; i++) {
			SoundItem it = (SoundItem)arrySounds[i];
			if (it.source != null) {
				it.source.mute = mute;
			}
		}
	}

	private static void removeSource(SoundItem it)
	{
		if (it.source != null) {
			it.source.Stop();
			Destroy(it.source);
		}
		it.source = null;
	}

	void Update()
	{
		float deltaTime = Time.deltaTime;
		ArrayList finished = null;
		for (int i = 0; i < arrySounds.Count; i++) {
			SoundItem it = (SoundItem)arrySounds[i];
			if (!it.isPlaying) {
				// With delay 0 the sound starts on the first Update after AddSound. The starting
				// frame adds no play time.
				it.delay -= deltaTime;
				if (it.delay > 0f) {
					continue;
				}
				it.isPlaying = true;
				it.playTime = 0f;
				if (it.source != null) {
					it.source.Play();
				}
				continue;
			}
			if (it.times < 0) {
				continue;
			}
			it.playTime += deltaTime;
			// A missing clip gives length 0, so each play ends after one frame and the callback
			// still runs.
			float length = (it.source != null && it.source.clip != null) ? it.source.clip.length : 0f;
			if (it.playTime < length) {
				continue;
			}
			// Example: times 3 with a 1.5 s clip restarts at 1.5 s and 3.0 s, and finishes 4.5 s
			// after starting.
			it.times--;
			if (it.times > 0) {
				it.playTime = 0f;
				if (it.source != null) {
					it.source.Play();
				}
				continue;
			}
			// Finished items are collected and removed after the scan, so the list is not changed
			// while it is walked. Callbacks run last.
			if (finished == null) {
				finished = new ArrayList();
			}
			finished.Add(it);
		}
		if (finished != null) {
			for (int i = 0; i < finished.Count; i++) {
				SoundItem it = (SoundItem)finished[i];
				arrySounds.Remove(it);
				removeSource(it);
				if (it.callback != null) {
					it.callback();
				}
			}
		}
	}
}
