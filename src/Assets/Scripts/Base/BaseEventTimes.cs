/// <summary>
/// Holds schedule entries keyed by id in a static list and answers two time questions from their
/// happenHours strings. Each string takes one of three forms: a timestamp containing '-', an hour
/// number, or a three-letter English day name such as "Mon". IsBaseEventTimes tests whether a given
/// moment falls inside a schedule. GetEndTime works out, from the server clock, when the current
/// window closes.
/// </summary>
public class BaseEventTimes  
{ 
	public static System.Collections.ArrayList arryEventTimes; 
 
	public int id;
	public string remark;
	public string [] happenHours;

	/// <summary>
	/// Linear search that returns the first entry with this id, or null when the list is unset or
	/// has no match.
	/// </summary>
	public static BaseEventTimes GetBaseEventTimes(int id)
	{
		if(arryEventTimes != null)
		{
			for(int i=0;i<arryEventTimes.Count;i++)
			{
				BaseEventTimes eventTime = arryEventTimes[i] as BaseEventTimes;
				if(id == eventTime.id)
				{
					return eventTime;
				}
			}
		}

		return null;
	}

	//判断EventTime是否存在 true为存在 反之为不存在
	public static bool IsBaseEventTimes(int id,System.DateTime now)
	{
		if (id == 0)//填写0则认为永久有效
				return true;
		System.DayOfWeek theday = now.DayOfWeek;
		int thehour = now.Hour;
		string today = theday.ToString().Substring(0, 3);
		if (arryEventTimes != null) {
			for (int i = 0; i < arryEventTimes.Count; i++) {
				BaseEventTimes eventTime = arryEventTimes [i] as BaseEventTimes;
				if (id == eventTime.id) {
					// Any single matching entry is enough. Example at Wednesday 14:30: "9" fails,
					// "14" matches the hour, and "Wed" matches the day prefix. A timestamp later
					// than now also matches. Unparseable timestamps are skipped.
					for (int j = 0; j < eventTime.happenHours.Length; j++) {
						if(eventTime.happenHours[j].IndexOf("-") >= 0){
							System.DateTime tempdate;
							if (System.DateTime.TryParseExact (eventTime.happenHours [j], "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tempdate)) {
								if (now < tempdate)
									return true;
							}
						}else{
							int hour;
							bool thehourisnumber = int.TryParse(eventTime.happenHours[j],out hour);
							if(thehourisnumber){
								if(hour == thehour){
									return true;
								}
							}else{
								if(eventTime.happenHours[j] == today){
									return true;
								}
							}
						}
					}
				}
			}
		}
		return false;
    }

	public static System.DateTime? GetEndTime(int id)
	{
		if (id > 0)
		{
			System.DateTime now = EnjoySystemInfo.ServerTimeNow();
			BaseEventTimes eventTime = GetBaseEventTimes (id);
			if(eventTime != null && eventTime.happenHours.Length > 0){
				// Only the first entry chooses the form. A timestamp is returned only while it is
				// still ahead of now; otherwise the result is null.
				if(eventTime.happenHours[0].IndexOf("-") >= 0){
					System.DateTime tempdate;
					if (System.DateTime.TryParseExact (eventTime.happenHours [0], "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tempdate)) {
						if (now < tempdate){
							return tempdate;
						}
					}
				}else{
					int hour;
					// The hour and day forms use the last entry. Example at 22:10 with a last
					// entry of "20": 20 is below 22, so the result is tomorrow at 20:59:59, passed
					// through Server2LocalTime.
					bool thehourisnumber = int.TryParse(eventTime.happenHours[eventTime.happenHours.Length - 1], out hour);
					if (thehourisnumber) {
						if(hour >= now.Hour){
							System.DateTime returndate = new System.DateTime(now.Year, now.Month, now.Day, hour, 59, 59);
							returndate = EnjoySystemInfo.Server2LocalTime(EnjoySystemInfo.DateTime2String (returndate, "yyyyMMddHHmmss"));
							return returndate;
						}else{
							now = now.AddDays(1);
							System.DateTime returndate = new System.DateTime(now.Year, now.Month, now.Day, hour, 59, 59);
							returndate = EnjoySystemInfo.Server2LocalTime(EnjoySystemInfo.DateTime2String (returndate, "yyyyMMddHHmmss"));
							return returndate;
						}
					} else {
						string dayname = eventTime.happenHours[eventTime.happenHours.Length - 1];
						// Tries today and the next seven days. For example, "Sat" on a Thursday
						// matches at i = 2 and returns Saturday 23:59:59.
						for(int i = 0; i <= 7; i++){
							string now_dayname = now.DayOfWeek.ToString().Substring(0, 3);
							if(dayname == now_dayname){
								System.DateTime returndate = new System.DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
								returndate = EnjoySystemInfo.Server2LocalTime(EnjoySystemInfo.DateTime2String (returndate, "yyyyMMddHHmmss"));
								return returndate;
							}
							now = now.AddDays(1);
						}
					}
				}
			}
		}
		return null;
	}

}
