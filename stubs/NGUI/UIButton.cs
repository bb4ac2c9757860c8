// Stand-in for NGUI's UIButton: runs its onClick handlers when it gets the OnClick message.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<Action> onClick = new List<Action>();

	void OnClick()
	{
		foreach (Action handler in onClick.ToArray())
		{
			handler();
		}
	}
}
