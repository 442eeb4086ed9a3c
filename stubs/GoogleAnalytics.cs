// Stands in for the GoogleAnalytics plug-in, an analytics service that is not rebuilt: each hit is written with Debug.Log.
using UnityEngine;

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics instance = new GoogleAnalytics();

	public void LogScreen(string title) => Debug.Log("GoogleAnalytics screen: " + title);
	public void LogEvent(string category, string action) => Debug.Log("GoogleAnalytics event: " + category + " - " + action);
}
