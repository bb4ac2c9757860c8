/*
 * On start, randomizes a zombie's look: one random material shared by body and head, with
 * itemVisibleChance odds one random single item, and one random weapon; chosen objects are only
 * activated, never deactivated.
 */
using System;
using UnityEngine;

public class ZombieCustomization : MonoBehaviour {
    
    public GameObject body;
    public GameObject head;

    public Material[] materials = new Material[0];
    public float itemVisibleChance = 0.5f;

    public GameObject[] singleItems = new GameObject[0];

    public GameObject[] weapons = new GameObject[0];
    	
	// Use this for initialization
	void Start () {

        if (head == null)
        {
            throw new Exception("ZombieCustomization: not all initialize!");
        }

        if(materials.Length > 0)
        {
            // Int Range excludes the max, so any index from 0 to Length-1 is possible.
            Material mat = materials[UnityEngine.Random.Range(0, materials.Length)];
            body.renderer.material = mat;
            head.renderer.material = mat;
        }

        if(singleItems.Length > 0)
        {
            // For example, 0.5 shows an item on roughly half of zombies.
            if(UnityEngine.Random.Range(0.0f, 1.0f) < itemVisibleChance)
            {
                GameObject item = singleItems[UnityEngine.Random.Range(0, singleItems.Length)];
                item.SetActive(true);
            }
        }

        if(weapons.Length > 0)
        {
            GameObject weapon = weapons[UnityEngine.Random.Range(0, weapons.Length)];
            weapon.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
