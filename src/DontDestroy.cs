/*
 * Keeps this game object alive across scene loads from Start on.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
	void Start () {
		DontDestroyOnLoad(gameObject);	
	}
	
	void Update () {
	
	}
}
