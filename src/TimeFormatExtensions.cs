using UnityEngine;

/// <summary>
/// Extension for formatting timestamp strings
/// </summary>
public static class TimeFormatExtensions
{
    /// <summary>
    /// Formats the time to a nice, readable string
    /// </summary>
    /// <param name="time">Time, in seconds.</param>
    /// <returns>String in the HH:MM:SS format, or MM:SS when there are no hours.</returns>
	public static string ToClockString(this float time, bool forceHour = false) {
		// Days and fractions are dropped. 3725 s gives "01:02:05", 65 s gives "01:05", and 90000 s
		// (25 h) gives "01:00:00".
		System.TimeSpan ts = System.TimeSpan.FromSeconds (time);
		if (forceHour) {
			return string.Format ("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
		}

		if(ts.Hours > 0) {
			return string.Format ("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
		} else {
			return string.Format ("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
		}
	}
}
