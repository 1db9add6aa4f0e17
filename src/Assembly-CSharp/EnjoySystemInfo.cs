/*
 * Converts between the server and device clocks with one stored offset. LoadData keeps server time
 * minus local time. Later conversions add that offset (local to server) or subtract it (server to
 * local). Until LoadData parses a time, the offset is zero and conversions change nothing.
 */
using System;
using System.Globalization;

/// <summary>
/// 伺服器時間與本地時間的換算. 伺服器時間字串格式為 yyyyMMddHHmmss.
/// 登入時 LoadData 記下伺服器與本機的時間差.
/// </summary>
public class EnjoySystemInfo
{
	private const string SERVER_FORMAT = "yyyyMMddHHmmss";
	// 伺服器時間 - 本地時間
	private static TimeSpan serverOffset = TimeSpan.Zero;

	/// <summary>
	/// 記下伺服器的現在時間 (yyyyMMddHHmmss)
	/// </summary>
	public static void LoadData(string sysTime)
	{
		DateTime server;
		if (tryParse(sysTime, SERVER_FORMAT, out server)) {
			// Example: the server says 12:00:30 while the device reads 12:00:00, so the offset is
			// +30 s and ServerTimeNow runs 30 s ahead.
			serverOffset = server - DateTime.Now;
		} else {
			serverOffset = TimeSpan.Zero;
		}
	}

	public static DateTime ServerTimeNow()
	{
		return DateTime.Now + serverOffset;
	}

	/// <summary>
	/// 伺服器時間字串轉成本地時間, 無法解析時傳回現在時間
	/// </summary>
	public static DateTime Server2LocalTime(string serverTime)
	{
		return Data2LocalTime(serverTime, SERVER_FORMAT);
	}

	/// <summary>
	/// 依指定格式的伺服器時間字串轉成本地時間, 無法解析時傳回現在時間
	/// </summary>
	public static DateTime Data2LocalTime(string data, string format)
	{
		DateTime server;
		if (tryParse(data, format, out server)) {
			// With that +30 s offset, a server stamp of 12:00:30 comes back as 12:00:00 local.
			return server - serverOffset;
		}
		return DateTime.Now;
	}

	/// <summary>
	/// 本地時間轉成伺服器時間字串 (yyyyMMddHHmmss)
	/// </summary>
	public static string Local2ServerTime(DateTime localTime)
	{
		return DateTime2String(localTime + serverOffset, SERVER_FORMAT);
	}

	public static string DateTime2String(DateTime time, string format)
	{
		return time.ToString(format, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// 秒數轉成文字, 例: 1小時5分, 5分30秒, 30秒
	/// </summary>
	public static string Second2String(int second, string hourTag, string minuteTag, string secondTag)
	{
		if (second < 0) {
			second = 0;
		}
		// Example: 3725 s gives hour 1, minute 2, sec 5, so the result is 1, hourTag, 2,
		// minuteTag. Seconds are dropped once hours show.
		int hour = second / 3600;
		int minute = (second % 3600) / 60;
		int sec = second % 60;
		if (hour > 0) {
			return hour + hourTag + minute + minuteTag;
		}
		if (minute > 0) {
			return minute + minuteTag + sec + secondTag;
		}
		return sec + secondTag;
	}

	/// <summary>
	/// 秒數轉成 時:分:秒
	/// </summary>
	public static string formatValue2Time(int second)
	{
		return formatValue2TimeString(second, "hms");
	}

	/// <summary>
	/// 秒數轉成時間字串, mode 指定要顯示的單位: "hms" = 時:分:秒, "ms" = 分:秒 (分鐘不進位到小時)
	/// </summary>
	public static string formatValue2TimeString(int second, string mode)
	{
		if (second < 0) {
			second = 0;
		}
		if (mode == null || mode.Length == 0) {
			mode = "hms";
		}
		// Units are picked by letter anywhere in mode and always print in h, m, s order. A unit
		// left out carries its time into the next one, so 3725 s gives 62:05 in "ms" and 01:02:05
		// in "hms".
		bool showHour = mode.IndexOf('h') >= 0;
		bool showMinute = mode.IndexOf('m') >= 0;
		bool showSecond = mode.IndexOf('s') >= 0;
		int rest = second;
		string result = string.Empty;
		if (showHour) {
			result = (rest / 3600).ToString("00");
			rest = rest % 3600;
		}
		if (showMinute) {
			if (result.Length > 0) {
				result += ":";
			}
			result += (rest / 60).ToString("00");
			rest = rest % 60;
		}
		if (showSecond) {
			if (result.Length > 0) {
				result += ":";
			}
			result += rest.ToString("00");
		}
		return result;
	}

	private static bool tryParse(string data, string format, out DateTime time)
	{
		time = DateTime.MinValue;
		if (data == null) {
			return false;
		}
		data = data.Trim();
		// The exact format is tried first, then general invariant parsing for other layouts.
		if (DateTime.TryParseExact(data, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)) {
			return true;
		}
		return DateTime.TryParse(data, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
	}
}
