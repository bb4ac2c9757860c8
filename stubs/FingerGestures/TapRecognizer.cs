// Stand-in for FingerGestures' tap recogniser: on the host's tap, ray-casts from Camera.main and sends OnTap to its GameObject.
using UnityEngine;

public class TapRecognizer : MonoBehaviour
{
	public void Tap(Vector2 screenPosition)
	{
		if (!gameObject.activeInHierarchy || !enabled)
		{
			return;
		}

		RaycastHit hit = new RaycastHit();
		Camera mainCamera = Camera.main;
		if (mainCamera == null || !Physics.Raycast(mainCamera.ScreenPointToRay(screenPosition), out hit, Mathf.Infinity, -1))
		{
			hit = new RaycastHit();
		}

		TapGesture gesture = new TapGesture();
		gesture.Position = screenPosition;
		gesture.Raycast.Hit3D = hit;
		gameObject.SendMessage("OnTap", gesture);
	}
}
