// Stand-in for the analytics plug-in's GoogleAnalyticsV3 tracker: outlives level loads and prints each logged screen.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public string androidTrackingCode;
	public string IOSTrackingCode;
	public string productName;
	public string bundleIdentifier;
	public string bundleVersion;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void LogScreen(string title)
	{
		Debug.Log("Analytics screen: " + title);
	}
}
