/*
 * Turns screen input into shots and item pickups. Taps or clicks that land on the GUI are ignored;
 * otherwise they pick up an item or, outside joystick mode, shoot what the 3D camera ray hits. In
 * joystick mode the joystick moves an on-screen cursor, and the shot button sphere-casts from it.
 * Items take priority over targets.
 */
using System;
using UnityEngine;

public class Gestures : MonoBehaviour
{
	public LayerMask hitLayer = -1;			// Stuff, Zombie
	public LayerMask itemLayer = -1;		// Item
	public LayerMask guiLayer = -1;			// GUI

	Camera mainCamera;						// 3D Camera
	public Camera guiCamera;				// UI Camera

	public Player player;					// Player
	public GameObject Cursor;				// Cursor on screen
	public OBVOVANDemo_Joystick MoveJoystick;	// Joystick for move
	public float MinTForceToMove = 1.0f;	// If more = move
	public float MoveSpeed = 0.01f;			// Move speed for cursor

	public OBVOVANDemo_Button ShotButton;		// Button for shot
	public float HitRadius = 1.0f;			// Sphere cast radius for shot

	void Start()
	{
		if(guiCamera == null ||
			player == null ||
			Cursor == null ||
			MoveJoystick == null ||
			ShotButton == null)
		{
			throw new Exception("Gestures: not all initialize!");
		}

		mainCamera = player.Camera;
	}

	void Update()
	{
		if (Input.GetMouseButton(0))
		{
			OnPress(Input.mousePosition);
		}

		if (Input.touchCount >= 1)
		{
			Touch t = Input.GetTouch(0);
			OnPress(t.position);
		}

		if (ShotButton.Pressed)
		{
			ShotFromButton();
		}
	}

	// For Joysticks, use FixedUpdate()
	void FixedUpdate()
	{
		// The cursor moves only while the touch force exceeds MinTForceToMove, and each step
		// scales with force, frame time and MoveSpeed.
		if(MoveJoystick.JSK_TouchForce > MinTForceToMove)
		{
			MoveCursor(
				MoveJoystick.JSK_DirectionNormalized.x,
				MoveJoystick.JSK_DirectionNormalized.y,
				MoveJoystick.JSK_TouchForce * Time.deltaTime);
		}
	}

	void ShotFromButton()
	{
		// The cursor lives in GUI-camera world space, so it is converted to a screen point before
		// a ray is cast from the 3D camera.
		Vector3 screenPos = guiCamera.WorldToScreenPoint(Cursor.transform.position);

		// Get item
		Ray ray1 = mainCamera.ScreenPointToRay(screenPos);
		RaycastHit hit1 = new RaycastHit();
		// A sphere cast of HitRadius makes the shot forgiving around the cursor; an item-layer hit
		// returns even if the object lacks an Item component.
		if(Physics.SphereCast(ray1, HitRadius, out hit1, Mathf.Infinity, itemLayer.value))
		{
			Item item = hit1.collider.gameObject.GetComponent<Item>();
			if(item != null)
			{
				item.Apply();
			}
			return;
		}
		
		// Get hitable
		Ray ray2 = mainCamera.ScreenPointToRay(screenPos);
		RaycastHit hit2 = new RaycastHit();
		if(Physics.SphereCast(ray2, HitRadius, out hit2, Mathf.Infinity, hitLayer.value))
		{
			player.Shot(hit2.collider, hit2.point);
		}
	}

	void OnPress(Vector3 screenPos)
	{
		// Skip Gui
		Ray ray = guiCamera.ScreenPointToRay(screenPos);
		RaycastHit hit = new RaycastHit();
		// Any press landing on a GUI collider is consumed here, so buttons and the joystick never
		// trigger shots.
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, guiLayer.value))
		{
			return;
		}

		// Get item
		Ray ray1 = mainCamera.ScreenPointToRay(screenPos);
		RaycastHit hit1 = new RaycastHit();
		if(Physics.Raycast(ray1, out hit1, Mathf.Infinity, itemLayer.value))
		{
			Item item = hit1.collider.gameObject.GetComponent<Item>();
			if(item != null)
			{
				item.Apply();
			}
			return;
		}

		// If joystick => exit
		if(PlayerData.GetIsJoystick())
		{
			return;
		}

		// Get hitable
		Ray ray2 = mainCamera.ScreenPointToRay(screenPos);
		RaycastHit hit2 = new RaycastHit();
		if(Physics.Raycast(ray2, out hit2, Mathf.Infinity, hitLayer.value))
		{
			player.Shot(hit2.collider, hit2.point);
		}
	}

	void MoveCursor(float dx, float dy, float force)
	{
		Vector3 delta = new Vector3(dx,dy,0) * force * MoveSpeed;
		Vector3 pos = guiCamera.WorldToViewportPoint(Cursor.transform.position + delta);
		
		// Clamping in viewport space keeps the cursor on screen; for example, a viewport x of 1.2
		// becomes 1.
		if(pos.x < 0) pos.x = 0;
		if(pos.y < 0) pos.y = 0;
		if(pos.x > 1) pos.x = 1;
		if(pos.y > 1) pos.y = 1;
		
		Cursor.transform.position = guiCamera.ViewportToWorldPoint(pos);
	}

	Vector3 GetWorldPos(Vector2 screenPos, LayerMask layer)
	{
		Ray ray = mainCamera.ScreenPointToRay(screenPos);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer.value))
		{
			return hit.point;
		}
		
		return Vector3.zero;
	}
}
