// Stand-in for FingerGestures' TapGesture and ScreenRaycastData: where a tap was and what it hit.
using UnityEngine;

public struct ScreenRaycastData
{
	public RaycastHit Hit3D;
}

public class TapGesture
{
	public ScreenRaycastData Raycast;
	public Vector2 Position;
}
