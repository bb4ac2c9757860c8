// Stand-in for NGUI's UISprite: an image widget, shown or hidden with its GameObject.
using UnityEngine;

public class UISprite : MonoBehaviour
{
}
