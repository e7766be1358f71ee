using System;

public class StringUtils {

    /// <summary>
    /// Formats as GameConstants.TIME_FORMAT describes: "mm:ss", with "hh:" in front only when there
    /// are hours, so 75 seconds give "01:15" and 3725 seconds "01:02:05".
    /// </summary>
    public static string FormatTimeSpan(TimeSpan span) {
        int hours = (int)span.TotalHours;
        if (hours > 0) {
            return string.Format("{0:00}:{1:00}:{2:00}", hours, span.Minutes, span.Seconds);
        }
        return string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);
    }
}
