/*
 * TimeDisplayHelper turns seconds into "MM:SS" text, with an optional prefix. TimeManager records
 * start and end times in Time.time seconds through write-only setters and reports elapsed spans.
 * StartTime must be set before CurrentTime is meaningful, and TotalTime needs both StartTime and
 * EndTime.
 */
using UnityEngine;

public static class TimeDisplayHelper
{
	private const string defaultPrefix = "";
	private const string minutesAndSecondsDateTimeFormat = "{0:D2}:{1:D2}";
	
	public static System.TimeSpan GetTimeSpan(float timeInSeconds)
	{
		// Rounds to the nearest whole second before building the span, so 59.6 becomes 60 and
		// displays as "01:00"; Mathf.RoundToInt sends halves to the even neighbour, so 2.5 becomes
		// 2.
		return System.TimeSpan.FromSeconds(Mathf.RoundToInt(timeInSeconds));
	}
	
	/// <summary>
	/// Total minutes and seconds are shown, so hours count as minutes: 3725 s (1 h 2 m 5 s)
	/// displays as 62:05.
	/// </summary>
	public static string FormattedTime(System.TimeSpan timeSpan, string prefix = defaultPrefix)
	{
		if (string.IsNullOrEmpty(prefix))
		{
			return string.Format(minutesAndSecondsDateTimeFormat, (int)timeSpan.TotalMinutes, timeSpan.Seconds);
		}
		else
		{
			// With prefix "Time" and 60 seconds this yields "Time: 01:00".
			return string.Format(prefix + ": {0:D2}:{1:D2}", (int)timeSpan.TotalMinutes, timeSpan.Seconds);
		}
	}
	
	public static string FormattedTime(float timeInSeconds, string prefix = defaultPrefix)
	{
		System.TimeSpan span = GetTimeSpan(timeInSeconds);
		
		return FormattedTime(span, prefix);
	}
}

public class TimeManager : MonoBehaviour
{
	private float startTime;
	private float endTime;
	
	public float StartTime
	{
		set
		{
			startTime = value;
		}
	}
	
	public float EndTime
	{
		set
		{
			endTime = value;
		}
	}
	
	public float CurrentTime
	{
		get
		{
			// Until StartTime is set, startTime is 0, so this equals Time.time.
			return Time.time - startTime;
		}
	}
	
	public float TotalTime
	{
		get
		{
			// If EndTime was never set, endTime is 0 and the result is negative whenever startTime
			// is positive.
			return endTime - startTime;
		}
	}
}
