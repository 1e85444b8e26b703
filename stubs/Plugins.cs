// Stand-ins for two device plug-ins that are not rebuilt: FelloPush (local notifications; what
// is scheduled is kept under its key and printed) and SocialConnector (the share sheet; prints).
using System;
using System.Collections.Generic;
using UnityEngine;

public class FelloPush : MonoBehaviour
{
	/// <summary>The notices scheduled now, by key.</summary>
	public Dictionary<string, (string text, DateTime date)> scheduled = new Dictionary<string, (string, DateTime)>();

	public void ScheduleLocalNotification(string text, DateTime date, string key)
	{
		scheduled[key] = (text, date);
		Console.WriteLine("notice " + key + " at " + date.ToString("u") + ": " + text);
	}

	public void CancelLocalNotification(string key)
	{
		scheduled.Remove(key);
		Console.WriteLine("notice " + key + " cancelled");
	}
}

public static class SocialConnector
{
	public static void Share(string text, string url)
	{
		Console.WriteLine("share: " + text + " " + url);
	}
}
