/*
 * Initializes the analytics, ad and social controllers when the scene starts, logging the
 * preloading screen after analytics.
 */
using UnityEngine;

public class GooglePluginsInit_Test : MonoBehaviour
{
	
	void Start ()
	{
		GoogleAnalyticsController.Instance.Initialize(false);
		GoogleAdMobController.Instance.Initialize(false);
		
		GoogleAnalyticsController.Instance.LogPreloadingScreen();		
		
		SocialController.Instance.Initialize(false);
	}
	
	
	void Update ()
	{
	
	}
}
