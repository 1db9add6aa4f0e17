using UnityEngine;

/// <summary>
/// 背景音樂. 兩個頻道: "main" (場景音樂) 與 "story" (劇情中的音樂), 同時只播放一首,
/// 劇情結束後 ResumeMainMusic 回到 main 的音樂.
/// 播放在常駐物件 (DontDestroyOnLoad) 的 AudioSource 上, 音樂檔由 EnjoyAsset.GetAudioClip("Music", track) 取得.
/// </summary>
public class EnjoyMusic : MonoBehaviour
{
	public delegate void OnCompleted();

	// 靜音設定存在 PlayerPrefs "MusicOn" (0 = 靜音)
	public static bool isMute
	{
		get { return PlayerPrefs.GetInt("MusicOn", 1) == 0; }
	}
	private static EnjoyMusic enjoyMusic;
	private static string mainTrack;

	private AudioSource source;
	private string nowTrack;
	// 音量漸變
	private bool isFading;
	private float fadeFrom;
	private float fadeTo;
	private float fadeTime;
	private float fadeTotal;
	private OnCompleted fadeCallback;

	private static EnjoyMusic GetPlayer()
	{
		if (enjoyMusic == null) {
			GameObject obj = new GameObject("EnjoyMusic");
			DontDestroyOnLoad(obj);
			enjoyMusic = obj.AddComponent<EnjoyMusic>();
			enjoyMusic.source = obj.AddComponent<AudioSource>();
			enjoyMusic.source.mute = isMute;
		}
		return enjoyMusic;
	}

	/// <summary>
	/// 主線劇情的音樂; 已經是音樂名稱 (SP_BGM_) 時直接傳回, 沒有劇情時為主選單音樂
	/// </summary>
	public static string GetTrackByStoryId(string storyId)
	{
		if (storyId == null || storyId.Length == 0 || storyId == "StartUp") {
			return "SP_BGM_MainMenu";
		}
		if (storyId.StartsWith("SP_")) {
			return storyId;
		}
		return "SP_BGM_" + storyId;
	}

	/// <summary>
	/// 設定頻道的音樂並播放, id 可以是音樂名稱或劇情編號
	/// </summary>
	public static void SetMusic(string channel, string id, bool isLoop = true)
	{
		string track = GetTrackByStoryId(id);
		if (channel != "story") {
			mainTrack = track;
		}
		GetPlayer().Play(track, isLoop);
	}

	/// <summary>
	/// 停止目前的音樂 (漸變中的 callback 會先完成)
	/// </summary>
	public static void StopMusic()
	{
		EnjoyMusic player = GetPlayer();
		if (player.isFading) {
			player.EndFade();
		}
		player.source.Stop();
		player.nowTrack = null;
	}

	/// <summary>
	/// 回到 main 頻道的音樂, track 不是 null 時改播 track
	/// </summary>
	public static void ResumeMainMusic(string track)
	{
		if (track != null) {
			mainTrack = GetTrackByStoryId(track);
		}
		if (mainTrack != null) {
			GetPlayer().Play(mainTrack, true);
		} else {
			StopMusic();
		}
	}

	/// <summary>
	/// 音量在 time 毫秒內漸變到 volume (0~100). wait 為 true 時漸變完成才呼叫 callback, 否則立即呼叫.
	/// </summary>
	public static void FadeVolume(bool wait, int time, int volume, OnCompleted callback)
	{
		EnjoyMusic player = GetPlayer();
		player.fadeFrom = player.source.volume;
		player.fadeTo = Mathf.Clamp01(volume / 100f);
		player.fadeTime = 0f;
		player.fadeTotal = time / 1000f;
		player.fadeCallback = wait ? callback : null;
		player.isFading = true;
		if (player.fadeTotal <= 0f) {
			player.EndFade();
		}
		if (!wait && callback != null) {
			callback();
		}
	}

	public static void SetMute(bool mute)
	{
		PlayerPrefs.SetInt("MusicOn", mute ? 0 : 1);
		GetPlayer().source.mute = mute;
	}

	private void Play(string track, bool isLoop)
	{
		source.loop = isLoop;
		if (track == nowTrack && source.isPlaying) {
			return;
		}
		if (isFading) {
			EndFade();
		}
		nowTrack = track;
		source.Stop();
		source.clip = EnjoyAsset.GetAudioClip("Music", track);
		source.volume = 1f;
		source.Play();
	}

	private void EndFade()
	{
		isFading = false;
		source.volume = fadeTo;
		OnCompleted back = fadeCallback;
		fadeCallback = null;
		if (back != null) {
			back();
		}
	}

	void Update()
	{
		if (!isFading) {
			return;
		}
		fadeTime += Time.deltaTime;
		if (fadeTime >= fadeTotal) {
			EndFade();
		} else {
			source.volume = Mathf.Lerp(fadeFrom, fadeTo, fadeTime / fadeTotal);
		}
	}
}
