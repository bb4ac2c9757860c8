// Stand-in for NGUI's UILabel: a widget that only holds the text it shows.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}
