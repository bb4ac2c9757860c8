// Stand-in for NGUI's UIKeyBinding: a key-to-button binding that the scripts only enable and disable.
using UnityEngine;

public class UIKeyBinding : MonoBehaviour
{
}
