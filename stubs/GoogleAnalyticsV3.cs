// Stand-in for the Google Analytics plug-in, plain: each call is recorded in the device output.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() { Host.Record("Analytics.StartSession"); }
	public void StopSession() { Host.Record("Analytics.StopSession"); }
	public void LogScreen(string title) { Host.Record("Analytics.LogScreen: " + title); }
}
