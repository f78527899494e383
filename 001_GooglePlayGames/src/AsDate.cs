/*
 * Mimics an ActionScript Date on top of a UTC DateTime, using milliseconds since the Unix epoch
 * and 0-based months, with field getters converting to local time. timezoneOffset is read once, in
 * minutes with the sign flipped, so UTC+9 gives -540.
 */
using UnityEngine;
using System.Collections;
using System;

public class AsDate
{
	public DateTime mDateTime;
	
	
	private static Hashtable mWeekDay = new Hashtable
	{
		{0, DayOfWeek.Sunday},
		{1, DayOfWeek.Monday},
		{2, DayOfWeek.Tuesday},
		{3, DayOfWeek.Wednesday},
		{4, DayOfWeek.Thursday},
		{5, DayOfWeek.Friday},
		{6, DayOfWeek.Saturday},
	};

	private static DateTime UnixEpoch = getUnixEpoch();
	public static double timezoneOffset = getTimezoneOffset();
	
	public AsDate() { mDateTime = DateTime.UtcNow; }
	/// <summary>
	/// AddSeconds takes seconds, so the milliseconds are divided by 1000; for example, 1500 ms
	/// becomes 1.5 s after the epoch.
	/// </summary>
	public AsDate(double _Time) { mDateTime = UnixEpoch.AddSeconds(_Time/1000); }
	public AsDate(int _Year, int _Month, int _Day, int _Hour, int _Minute) {
		// The components are read as local time. The +1 undoes the 0-based month, and adding
		// timezoneOffset converts to UTC, so 10:00 in UTC+9 is stored as 01:00 UTC.
		mDateTime = new DateTime(_Year, _Month + 1, _Day, _Hour, _Minute, 0, DateTimeKind.Utc);
		mDateTime = mDateTime.AddSeconds(timezoneOffset * 60);
	}


	// UNIX時間の元
	private static DateTime getUnixEpoch()
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	}
	// タイムゾーンオフセットを返す
	private static double getTimezoneOffset()
	{
		return -DateTimeOffset.Now.Offset.TotalMinutes;
	}
	

	//
	// ミリ秒単位の時間設定
	//
	public double setTime(double _mSec)
	{
		mDateTime = UnixEpoch.AddSeconds(_mSec/1000);
		
		return time;
	}
	
	//
	// 年を取得
	//
	public int getFullYear()
	{
		return fullYear;
	}
	public int fullYear { get { return mDateTime.ToLocalTime().Year; }}
	
	//
	// 月を取得
	//
	public int getMonth()
	{
		return month;
	}
	public int month { get { return mDateTime.ToLocalTime().Month - 1; }}

	
	//
	// 月の中の日を取得
	//
	public int getDate()
	{
		return date;
	}
	public int date { get { return mDateTime.ToLocalTime().Day; }}
	
	//
	// 時間帯を取得
	//
	public int getHours()
	{
		return hours;
	}
	public int hours { get { return mDateTime.ToLocalTime().Hour; }}

	
	//
	// 分を取得
	//
	public int getMinutes()
	{
		return minutes;
	}
	public int minutes { get { return mDateTime.ToLocalTime().Minute; }}
	
	//
	// 秒を取得
	//
	public int getSeconds()
	{
		return seconds;
	}
	public int seconds { get { return mDateTime.ToLocalTime().Second; }}

	
	//
	// 曜日を取得
	//
	public int getDay()
	{
		return day;
	}
	public int day { get { return Convert.ToInt32(mWeekDay[(int)mDateTime.ToLocalTime().DayOfWeek]); }}

	//
	// 日時の値を取得する
	//
	public long getTime()
	{
		return time;
	}
	/// <summary>
	/// Integer division drops any sub-millisecond part.
	/// </summary>
	public long time { get { return Convert.ToInt64((mDateTime.Ticks - UnixEpoch.Ticks) / TimeSpan.TicksPerMillisecond); }}

	//
	// 文字列化する
	//
	public string toString()
	{
		// Flashがローカル変数で返すのと同じ形式で出力する
		return mDateTime.ToLocalTime().ToString("ddd MMM d HH:mm:ss G\\MT zzz yyyy");
	}

}
