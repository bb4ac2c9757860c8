// The host's scene-building helpers: objects named after the fields they fill, blank placeholders for art and sound.
using System;
using UnityEngine;

public static class Build
{
	/// <summary>
	/// Layer numbers for the scene objects; users turn them into masks with 1 &lt;&lt; layer, so
	/// MenuLayer 8 gives 256, ZombieLayer 9 gives 512 and ItemLayer 10 gives 1024.
	/// </summary>
	public const int MenuLayer = 8;
	public const int ZombieLayer = 9;
	public const int ItemLayer = 10;

	/// <summary>
	/// Every other helper here goes through Obj, so each built object starts on layer 0 and active
	/// unless the caller changes it afterwards.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3), bool active = true, int layer = 0)
	{
		var go = new GameObject(name) { layer = layer };
		go.SetActive(active);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		// Set after parenting so the position is relative to the parent; with no parent it is a
		// world position, and the default is the origin.
		go.transform.localPosition = position;
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
	{
		// The component is added to a fresh object from Obj, never to an existing one, so each
		// call creates exactly one new GameObject.
		return Obj(name, parent, position).AddComponent<T>();
	}

	public static UILabel Label(string name, Transform parent, string text = "")
	{
		var label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	public static UIButton Button(string name, Transform parent, Action onClick, Vector3 position = default(Vector3))
	{
		var button = Add<UIButton>(name, parent, position);
		button.onClick.Add(onClick);
		return button;
	}

	/// <summary>A 3D menu object: a button with a collider on the menu layer, served by MenuGesture.</summary>
	public static UIButton MenuButton(string name, Transform parent, Action onClick, Vector3 position)
	{
		// Button builds the object on layer 0, so the layer is switched afterwards to MenuLayer,
		// whose mask (256) MenuGesture uses as its hitLayer.
		var button = Button(name, parent, onClick, position);
		button.gameObject.layer = MenuLayer;
		// The 0.3-radius sphere is what a ray cast from a tap can hit; without it the button could
		// not be reached by tapping.
		button.gameObject.AddComponent<SphereCollider>().radius = 0.3f;
		return button;
	}

	public static UIToggle Toggle(string name, Transform parent, Action<bool> onChange)
	{
		var toggle = Add<UIToggle>(name, parent);
		toggle.onChange.Add(onChange);
		return toggle;
	}

	public static UIKeyBinding Binding(string name, Transform parent, bool enabled = true)
	{
		var binding = Add<UIKeyBinding>(name, parent);
		binding.enabled = enabled;
		return binding;
	}

	/// <summary>An audio source with a silent placeholder clip.</summary>
	public static AudioSource Sound(string name, Transform parent, float length = 1f)
	{
		var source = Add<AudioSource>(name, parent);
		// The clip takes the object's name, so a playing source is reported by that name.
		source.clip = new AudioClip(name, length);
		return source;
	}

	public static AudioClip[] Clips(params string[] names)
	{
		// Each name becomes a 60-second placeholder clip, in the order given.
		return Array.ConvertAll(names, n => new AudioClip(n, 60f));
	}

	public static ParticleSystem Particles(string name, Transform parent)
	{
		return Add<ParticleSystem>(name, parent);
	}

	public static Animator Animated(GameObject go, RuntimeAnimatorController controller)
	{
		// An Animator already on the object is reused rather than joined by a second one, so
		// calling this twice on one object only swaps the controller.
		var animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
		animator.runtimeAnimatorController = controller;
		return animator;
	}

	public static Camera Camera(string name, Transform parent, Vector3 position, bool main)
	{
		var camera = Add<Camera>(name, parent, position);
		if (main)
		{
			// The MainCamera tag is what makes this camera Camera.main, which the tap recogniser
			// and Host.Show rely on.
			camera.gameObject.tag = "MainCamera";
		}
		return camera;
	}

	/// <summary>An orthographic interface camera far from the 3D world.</summary>
	public static Camera GuiCamera(string name, Transform parent)
	{
		// Placed 1000 units up and 10 back and left untagged, so it never becomes Camera.main; an
		// orthographic size of 1 makes its view 2 world units tall.
		var camera = Camera(name, parent, new Vector3(0f, 1000f, -10f), false);
		camera.orthographic = true;
		camera.orthographicSize = 1f;
		return camera;
	}
}
