/*
 * Loads the stored current scene additively behind this loading screen and holds activation until
 * it is ready and a further delay has passed. It then destroys the loading objects, which an
 * additive load would otherwise keep.
 */
using System.Collections;
using UnityEngine;

public class LoadingGUI : MonoBehaviour 
{
	private AsyncOperation async;

	public GameObject[] toRemove = new GameObject[0];

	private IEnumerator Start() 
	{
		GoogleAdMobController.Instance.BannerShow();
		yield return new WaitForSeconds(1f);

		string levelName = PlayerData.GetCurrentScene();

		async = Application.LoadLevelAdditiveAsync(levelName);
		async.allowSceneActivation = false;

		// With activation held, progress stops at 0.9 and isDone stays false, so the 0.9 check is
		// what ends this wait.
		while(!async.isDone && async.progress < 0.9f)
		{
			yield return null;
		}

		yield return new WaitForSeconds(3);

		GoogleAdMobController.Instance.BannerHide();
		async.allowSceneActivation = true;

		foreach (var o in toRemove)
		{
			Destroy(o);
		}
	}

	void Update () 
	{
	
	}
}
