/*
 * Turns a tap gesture into an OnClick message on the tapped collider's object when that object's
 * layer is in hitLayer; the default -1 sets every bit and accepts all layers.
 */
using UnityEngine;

public class MenuGesture : MonoBehaviour
{
	public LayerMask hitLayer = -1;

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}


	void OnTap(TapGesture gesture)
	{
		var hit3d = gesture.Raycast.Hit3D;
		if (hit3d.collider == null || 
		    hit3d.collider.gameObject == null)
		{
			return;
		}

		GameObject selectedObj = hit3d.collider.gameObject;
		if (IsInLayerMask(selectedObj, hitLayer))
		{
			selectedObj.SendMessage("OnClick");
		}
	}
	
	private bool IsInLayerMask(GameObject obj, LayerMask layerMask)
	{
		// Example: layer 8 tests bit 1 << 8 = 256 against the mask value.
		var layerToTest = 1 << obj.layer;
		if ((layerMask.value & layerToTest) > 0)
		{
			return true;
		}
		return false;
	}
}
