// The console host: plays Unity's part. It registers the scene builders, loads Preloader, and runs the player's commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	public static void Start()
	{
		// Maps each scene name to the builder that fills it.
		Engine.RegisterScene("Preloader", MenuScenes.Preloader);
		Engine.RegisterScene("Main", MenuScenes.MainMenu);
		Engine.RegisterScene("Loading", MenuScenes.Loading);
		Engine.RegisterScene("Shop", MenuScenes.Shop);
		Engine.RegisterScene("Game", GameScene.Build);
		Application.LoadLevel("Preloader");
	}

	public static GameObject Find(string name)
	{
		// Only active objects are searched. When several share a name, such as Exit on the defeat
		// and win panels, the first in SceneObjects order is used.
		return Engine.SceneObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
	}

	/// <summary>Runs one command line; false when the program should end.</summary>
	public static bool Execute(string line)
	{
		// Empty entries are dropped, so extra spaces between words make no difference.
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		// All words after the command, joined by single spaces, so a name like "WeaponUse " plus a
		// type can be given whole.
		string rest = string.Join(" ", words.Skip(1));
		// For drag, only the second word is the name, because the numbers follow. "drag
		// MoveJoystick 0.5 -1" names MoveJoystick and holds the joystick at (0.5, -1).
		string name = words[0] == "drag" ? words.ElementAtOrDefault(1) : rest;
		var target = Find(name);
		// The lookup runs for every command, but a missing target only stops the four commands
		// that act on one.
		if (target == null && new[] { "click", "drag", "press", "release" }.Contains(words[0]))
		{
			Console.WriteLine("No active object " + name);
			return true;
		}
		switch (words[0])
		{
			case "wait":
				// Invariant culture makes "0.5" parse with a dot in any locale. A missing number
				// throws IndexOutOfRangeException and a bad one FormatException; Main catches
				// both.
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "click":
				Engine.Frame(() => target.SendMessage("OnClick"));
				break;
			case "tap":
				// Screen pixel coordinates. Every TapRecognizer in the scene is given the same
				// point.
				var point = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				Engine.PressMouse(point);
				Engine.Frame(() =>
				{
					foreach (var recognizer in UnityEngine.Object.FindObjectsOfType<TapRecognizer>())
					{
						recognizer.Tap(point);
					}
				});
				break;
			case "drag":
				target.GetComponent<OBVOVANDemo_Joystick>().Hold(new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
				break;
			case "press":
				target.GetComponent<OBVOVANDemo_Button>().Hold();
				break;
			case "release":
				// A target is treated as a joystick if it has one; otherwise as a button.
				var joystick = target.GetComponent<OBVOVANDemo_Joystick>();
				if (joystick != null)
				{
					joystick.Release();
				}
				else
				{
					target.GetComponent<OBVOVANDemo_Button>().Release();
				}
				break;
			case "show":
				Show();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("Unknown command " + words[0]);
				break;
		}
		// Keeps running unless something asked the engine to quit.
		return !Engine.QuitRequested;
	}

	public static string PathOf(Transform t)
	{
		// Builds the path root-first, for example "GameGUI/content/hp".
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>The camera that draws an interface object: the one among its parents, else the main one.</summary>
	static Camera CameraOver(Transform t)
	{
		// Checks t itself before its parents. A cursor sprite finds guiCamera two levels up; an
		// object with no camera above it gets Camera.main.
		return t == null ? Camera.main : t.GetComponent<Camera>() ?? CameraOver(t.parent);
	}

	/// <summary>" at X,Y": where the camera draws a world point, in whole pixels.</summary>
	static string ScreenAt(Camera camera, Vector3 point)
	{
		var s = camera.WorldToScreenPoint(point);
		// Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
		return " at " + Math.Round(s.x) + "," + Math.Round(s.y);
	}

	/// <summary>What the screen shows: scenes, the view's state, labels, buttons, toggles, sprites, the pulse, colliders in view and playing sounds.</summary>
	public static void Show()
	{
		// Taken once, so all three passes below report the same set of objects.
		var active = Engine.SceneObjects.Where(g => g.activeInHierarchy).ToArray();
		Console.WriteLine("scenes: " + string.Join(", ", Engine.LoadedScenes));
		var view = UnityEngine.Object.FindObjectOfType<PlayerView>();
		if (view != null)
		{
			Console.WriteLine("view " + Engine.StateOf(view.GetComponent<Animator>()));
		}
		foreach (var go in active)
		{
			var label = go.GetComponent<UILabel>();
			if (label != null)
			{
				Console.WriteLine("label " + PathOf(go.transform) + " = " + label.text);
			}
			if (go.GetComponent<UIButton>() != null)
			{
				Console.WriteLine("button " + go.name);
			}
			var toggle = go.GetComponent<UIToggle>();
			if (toggle != null)
			{
				Console.WriteLine("toggle " + go.name + " = " + toggle.value);
			}
			if (go.GetComponent<UISprite>() != null)
			{
				Console.WriteLine("sprite " + PathOf(go.transform) + ScreenAt(CameraOver(go.transform), go.transform.position));
			}
			var pulse = go.GetComponent<TweenColor>();
			if (pulse != null && pulse.enabled)
			{
				Console.WriteLine("pulse " + PathOf(go.transform) + " every " + pulse.duration.ToString(CultureInfo.InvariantCulture) + " s");
			}
		}
		var camera = Camera.main;
		foreach (var go in active)
		{
			var collider = go.GetComponent<SphereCollider>();
			if (camera != null && collider != null && collider.enabled)
			{
				// The collider's centre offset is turned by the object's rotation and added to its
				// position to get the world centre.
				var centre = go.transform.position + go.transform.rotation * collider.center;
				var v = camera.WorldToViewportPoint(centre);
				// z > 0 keeps points in front of the camera, and x and y between 0 and 1 keep them
				// on screen, edges included.
				if (v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f)
				{
					Console.WriteLine("collider " + PathOf(go.transform) + ScreenAt(camera, centre));
				}
			}
		}
		foreach (var go in active)
		{
			var source = go.GetComponent<AudioSource>();
			if (source != null && source.isPlaying)
			{
				Console.WriteLine("audio " + PathOf(go.transform) + " plays " + source.clip.name);
			}
		}
	}
}

public static class Program
{
	public static void Main()
	{
		Host.Start();
		string line;
		// Stops at the end of input or when Execute returns false. Each line is echoed with "> "
		// before its output.
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				if (!Host.Execute(line))
				{
					break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				// Only these two exception types are reported here; any other is not caught.
				Console.WriteLine("Missing or bad number: wait S, tap X Y, drag NAME DX DY");
			}
		}
	}
}
