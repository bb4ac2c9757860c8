// Stand-in for the OBVOVAN on-screen joystick: direction and length in pixels of the drag the host holds.
using UnityEngine;

public class OBVOVANDemo_Joystick : MonoBehaviour
{
	public Vector2 JSK_DirectionNormalized;
	public float JSK_TouchForce;

	public void Hold(Vector2 drag)
	{
		JSK_DirectionNormalized = drag.normalized;
		JSK_TouchForce = drag.magnitude;
	}

	public void Release()
	{
		JSK_DirectionNormalized = Vector2.zero;
		JSK_TouchForce = 0f;
	}
}
