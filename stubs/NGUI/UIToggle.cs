// Stand-in for NGUI's UIToggle: OnClick flips value and calls the onChange handlers with it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;

	public List<Action<bool>> onChange = new List<Action<bool>>();

	void OnClick()
	{
		value = !value;
		foreach (Action<bool> handler in onChange.ToArray())
		{
			handler(value);
		}
	}
}
