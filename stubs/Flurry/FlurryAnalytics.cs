// Stand-in for the Flurry Analytics Unity plugin (global FlurryAnalytics singleton): events and page views are
// recorded as kind "flurry" and sent nowhere.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

public class FlurryAnalytics
{
	private static FlurryAnalytics instance;

	public static FlurryAnalytics Instance()
	{
		if (instance == null) instance = new FlurryAnalytics();
		return instance;
	}

	public void LogEvent(string eventId)
	{
		Engine.Record("flurry", "event " + eventId);
	}

	public void LogEvent(string eventId, Dictionary<string, string> parameters, bool timed)
	{
		string detail = "event " + eventId;
		if (parameters != null && parameters.Count > 0)
		{
			detail += " {" + string.Join(", ", parameters.Select(pair => pair.Key + "=" + pair.Value)) + "}";
		}
		if (timed) detail += " timed";
		Engine.Record("flurry", detail);
	}

	public void LogPageview()
	{
		Engine.Record("flurry", "pageview");
	}
}
