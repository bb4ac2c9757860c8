// Stand-in for the OBVOVAN on-screen button: Pressed while the host holds it.
using UnityEngine;

public class OBVOVANDemo_Button : MonoBehaviour
{
	public bool Pressed;

	public void Hold()
	{
		Pressed = true;
	}

	public void Release()
	{
		Pressed = false;
	}
}
