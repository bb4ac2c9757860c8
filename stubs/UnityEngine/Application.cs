// Stand-in for Unity's Application, AsyncOperation, Time, Screen, PlayerPrefs, Resources, TextAsset, Debug, Input and script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static bool runInBackground;

		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			var op = new AsyncOperation { sceneName = name };
			Engine.asyncLoads.Add(op);
			return op;
		}

		/// <summary>
		/// Only prints the address; Unity's OpenURL hands it to the system browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("Open URL: " + url);
		}

		/// <summary>
		/// Only prints and sets QuitRequested, which stops Engine.Run; Unity's player shuts down
		/// instead.
		/// </summary>
		public static void Quit()
		{
			Console.WriteLine("Application quit");
			Engine.QuitRequested = true;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;

		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		/// <summary>
		/// realtimeSinceStartup grows by the fixed step each frame and ignores timeScale, rather
		/// than following the wall clock as in Unity.
		/// </summary>
		internal static void Advance(float step)
		{
			frameCount++;
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = time = realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	/// <summary>Keys and values kept in a text file: PLAYERPREFS names it, else playerprefs.txt in the working folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		internal static void Reload()
		{
			values = null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out var v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		/// <summary>
		/// Only this call writes the file; Unity also saves PlayerPrefs when the application quits.
		/// </summary>
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class Resources
	{
		/// <summary>Gives Resources/&lt;path&gt;.txt beside the program as a TextAsset, or null.</summary>
		public static Object Load(string path)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		internal TextAsset(string text)
		{
			this.text = text;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>Set by the host for one frame.</summary>
	public static class Input
	{
		internal static bool mouseButton;

		public static Vector3 mousePosition { get; internal set; }

		/// <summary>
		/// Always zero, unlike Unity on a touch device; taps arrive as mouse button 0 from
		/// Engine.PressMouse.
		/// </summary>
		public static int touchCount
		{
			get { return 0; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseButton;
		}

		public static Touch GetTouch(int index)
		{
			throw new IndexOutOfRangeException("No touch is held");
		}

		internal static void Clear()
		{
			mouseButton = false;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
