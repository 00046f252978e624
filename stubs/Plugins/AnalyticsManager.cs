// Replacement for the analytics service's AnalyticsManager: keeps and prints the events it is given; written from the game's calls, not the plugin's code.
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
	public List<string> events = new List<string>();

	public void StartSession()
	{
		Debug.Log("Analytics: session started");
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		string e = category + "/" + action + "/" + label + "/" + value;
		events.Add(e);
		Debug.Log("Analytics: " + e);
	}
}
