/*
 * At start, each listed object waits its own delay in a separate coroutine, then flips its active
 * state once.
 */
using UnityEngine;
using System.Collections;

public class Enable : MonoBehaviour
{
    public objToSwitchEnable[] aObjToSwitchEnable;

	// Use this for initialization
	void Start () {

        for (int i = 0; i < aObjToSwitchEnable.Length; i++)
            StartCoroutine(EnableObj(aObjToSwitchEnable[i]));
    }

    IEnumerator EnableObj(objToSwitchEnable obj)
    {
        yield return new WaitForSeconds(obj.time);
        // Toggles, so an already active object gets deactivated.
        obj.obj.SetActive(!obj.obj.activeSelf);
    }
}

[System.Serializable]
public class objToSwitchEnable
{
    public GameObject obj;
    public float time;
}
