/*
 * Static helpers that format durations as zero-padded minutes and seconds, optionally with hours
 * and a millisecond fraction.
 */
using UnityEngine;

public class TimeUtil
{

	private const string ZERO = "0";
	private const string DOUBLE_ZERO = "00";

	private TimeUtil ()
	{
	}

	/// <summary>
	/// Splits milliseconds into whole seconds and a fraction cut to 1, 2 or 3 digits; any other
	/// count gives 3. 83456 with 2 digits gives "01 : 23:45". isShowHour defaults to false here, so
	/// from 60 minutes on the seconds part comes back empty.
	/// </summary>
	public static string FormatMilliSecondsToString (int time, int milliSecondsDigitNum = 2, bool isShowHour = false)
	{

		int sec = time / 1000;
		int mills = time % 1000;
        if (milliSecondsDigitNum == 1)
        {
            mills = mills / 100;
            return string.Format("{0}:{1}", FormatSecondToString(sec, isShowHour), mills);
        }
        else if (milliSecondsDigitNum == 2)
        {
            mills /= 10;
            return string.Format("{0}:{1}", FormatSecondToString(sec, isShowHour), (mills < 10) ? ZERO + mills : mills.ToString());
        }
        else {
            return string.Format("{0}:{1}", FormatSecondToString(sec, isShowHour), (mills < 10) ? DOUBLE_ZERO + mills : (mills < 100) ? ZERO + mills : mills.ToString());
        }
	}

	public static string FormatSecondToString (int seconds, bool isShowHour = true)
	{

		int min = seconds / 60;
		int sec = seconds - min * 60;
		string result = string.Empty;
		// For 3725 seconds, 62 minutes is 60 or more, so with hours on: hour = 1 and min = 2,
		// giving "1 : 02 : 05". With hours off the result stays empty.
		if (min < 60) {
			result = string.Format ("{0} : {1}", (min < 10) ? ZERO + min : min.ToString (), (sec < 10) ? ZERO + sec : sec.ToString ());
		} else if (isShowHour) {
			int hour = seconds / 3600;
			min -= hour * 60;
			result = string.Format ("{0} : {1} : {2}", hour, (min < 10) ? ZERO + min : min.ToString (), (sec < 10) ? ZERO + sec : sec.ToString ());
		}
		return result;
	}

}
