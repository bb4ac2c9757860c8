// Stand-in for the Unity player loop: the scene world, level loads, messages, coroutines, Invoke and frames.
// The host registers a builder per scene and runs frames; nothing here is part of Unity's scripting API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 1f / 30f;

		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();

		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<string> loadOrder = new List<string>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string building;
		static string pendingLoad;
		static bool inFrame;

		/// <summary>Raised by Reset so that stand-ins drop their static state.</summary>
		public static event Action Resetting;

		/// <summary>Exceptions thrown by scripts, logged as Unity logs them.</summary>
		public static readonly List<string> Errors = new List<string>();

		public static bool QuitRequested { get; internal set; }

		public static void RegisterScene(string name, Action builder)
		{
			builders[name] = builder;
		}

		/// <summary>Every live object of the loaded scenes, prefabs left out, in creation order.</summary>
		public static IEnumerable<GameObject> SceneObjects
		{
			get { return objects.Where(g => !g.destroyed && !g.IsPrefab).ToArray(); }
		}

		/// <summary>The scenes that still hold objects, in load order.</summary>
		public static IEnumerable<string> LoadedScenes
		{
			get
			{
				var live = SceneObjects.Select(g => g.transform.root.gameObject)
					.Where(g => !g.persistent).Select(g => g.scene).ToList();
				return loadOrder.Distinct().Where(live.Contains).ToArray();
			}
		}

		/// <summary>Keeps the hierarchy of go out of the scene as a template for Instantiate.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefab = true;
			return go;
		}

		/// <summary>The state that the animator plays, for the host's screen.</summary>
		public static string StateOf(Animator animator)
		{
			return animator.GetCurrentAnimatorStateInfo(0).name;
		}

		public static void PressMouse(Vector2 position)
		{
			Input.mouseButton = true;
			Input.mousePosition = position;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameStep);
			for (int i = 0; i < frames && !QuitRequested; i++)
			{
				Frame();
			}
		}

		public static void Reset()
		{
			foreach (var go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null)
				{
					Destroy(go);
				}
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			asyncLoads.Clear();
			loadOrder.Clear();
			Errors.Clear();
			pendingLoad = null;
			QuitRequested = false;
			Time.Reset();
			Input.Clear();
			AudioListener.volume = 1f;
			PlayerPrefs.Reload();
			if (Resetting != null)
			{
				Resetting();
			}
		}

		/// <summary>One frame; the host's input (a click or tap) is delivered after Start, as the interface handles it in Update.</summary>
		public static void Frame(Action input = null)
		{
			inFrame = true;
			Time.Advance(FrameStep);
			StartNew();
			if (input != null)
			{
				input();
			}
			// FixedUpdate runs once per frame whenever timeScale is above zero, so physics steps
			// match the 1/30 s frame; Unity runs it on its own fixed timestep, zero or more times
			// per frame.
			if (Time.timeScale > 0f)
			{
				Broadcast("FixedUpdate");
				foreach (var body in Live<Rigidbody>())
				{
					body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
				}
			}
			Broadcast("Update");
			foreach (var inv in invokes.Where(i => i.due <= Time.time).ToArray())
			{
				invokes.Remove(inv);
				if (inv.owner)
				{
					Call(inv.owner, inv.method, null);
				}
			}
			foreach (var co in coroutines.ToArray())
			{
				if (coroutines.Contains(co) && co.lastFrame != Time.frameCount && co.owner && co.owner.gameObject.activeInHierarchy && Ready(co))
				{
					Step(co);
				}
			}
			foreach (var animator in Live<Animator>())
			{
				animator.Tick(Time.deltaTime);
			}
			foreach (var particles in Live<ParticleSystem>())
			{
				particles.Tick(Time.deltaTime);
			}
			Broadcast("LateUpdate");
			foreach (var op in asyncLoads.ToArray())
			{
				op.progress = 0.9f;
				if (op.allowSceneActivation)
				{
					asyncLoads.Remove(op);
					Load(op.sceneName, true);
					op.progress = 1f;
					op.isDone = true;
				}
			}
			Input.Clear();
			inFrame = false;
			if (pendingLoad != null)
			{
				var name = pendingLoad;
				pendingLoad = null;
				Load(name, false);
			}
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => !c.owner);
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			return SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>()
				.Where(c => !c.destroyed && (!(c is Behaviour b) || b.enabled)).ToArray();
		}

		internal static void Register(GameObject go)
		{
			go.scene = building ?? loadOrder.LastOrDefault() ?? "";
			objects.Add(go);
		}

		internal static void LoadLevel(string name)
		{
			if (inFrame)
			{
				pendingLoad = name;
			}
			else
			{
				Load(name, false);
			}
		}

		static void Load(string name, bool additive)
		{
			if (!builders.TryGetValue(name, out var builder))
			{
				Debug.LogError("Level '" + name + "' is not registered");
				return;
			}
			if (!additive)
			{
				foreach (var go in objects.ToArray())
				{
					if (!go.destroyed && go.transform.parent == null && !go.persistent)
					{
						Destroy(go);
					}
				}
				loadOrder.Clear();
			}
			int first = objects.Count;
			building = name;
			try
			{
				builder();
			}
			finally
			{
				building = null;
			}
			loadOrder.Add(name);
			foreach (var go in objects.Skip(first).ToArray())
			{
				if (go.activeInHierarchy && !go.IsPrefab)
				{
					Wake(go);
				}
			}
		}

		/// <summary>Runs Awake on the newly active components of go and its children, unless a scene is being built.</summary>
		internal static void Woken(GameObject go)
		{
			if (building == null && go.activeInHierarchy && !go.IsPrefab)
			{
				foreach (var t in Hierarchy(go.transform))
				{
					if (t.gameObject.activeInHierarchy)
					{
						Wake(t.gameObject);
					}
				}
			}
		}

		static void Wake(GameObject go)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!mb.awoken && !mb.destroyed && go.activeInHierarchy)
				{
					mb.awoken = true;
					Call(mb, "Awake", null);
				}
			}
		}

		internal static List<Transform> Hierarchy(Transform root)
		{
			var list = new List<Transform> { root };
			for (int i = 0; i < list.Count; i++)
			{
				list.AddRange(list[i].children);
			}
			return list;
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy && !mb.gameObject.IsPrefab;
		}

		static void StartNew()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (var mb in behaviours.ToArray())
				{
					if (!mb.started && Runs(mb))
					{
						mb.started = true;
						any = true;
						if (Call(mb, "Start", null) is IEnumerator routine)
						{
							StartCoroutine(mb, routine, null);
						}
					}
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (var mb in behaviours.ToArray())
			{
				if (mb.started && Runs(mb))
				{
					Call(mb, message, null);
				}
			}
		}

		static MethodInfo Find(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (!methods.TryGetValue(key, out var method))
			{
				for (var t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
				}
				methods[key] = method;
			}
			return method;
		}

		/// <summary>Calls a script's method by name; an exception is logged, as Unity logs it.</summary>
		internal static object Call(Component target, string name, object[] args)
		{
			var method = Find(target.GetType(), name, args == null ? 0 : args.Length);
			if (method == null)
			{
				return null;
			}
			return Guard(() => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null));
		}

		static object Guard(Func<object> action)
		{
			try
			{
				return action();
			}
			catch (Exception e)
			{
				Errors.Add(e.ToString());
				Debug.LogError(e.GetType().Name + ": " + e.Message);
				return null;
			}
		}

		/// <summary>
		/// A name that no component defines is skipped silently, while Unity's SendMessage by
		/// default logs an error when no receiver exists.
		/// </summary>
		internal static void SendMessage(GameObject go, string name, object value, bool withValue)
		{
			foreach (var c in go.components.ToArray())
			{
				if (c.destroyed || c is Transform)
				{
					continue;
				}
				if (withValue && Find(c.GetType(), name, 1) != null)
				{
					Call(c, name, new[] { value });
				}
				else
				{
					Call(c, name, null);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { owner = owner, routine = routine, name = name };
			if (routine != null)
			{
				coroutines.Add(co);
				Step(co);
			}
			return co;
		}

		internal static void StopCoroutines(GameObject go)
		{
			var inside = Hierarchy(go.transform).Select(t => t.gameObject).ToList();
			coroutines.RemoveAll(c => inside.Contains(c.owner.gameObject));
		}

		/// <summary>
		/// Only WaitForSeconds delays a routine; any other yielded value, such as an AsyncOperation
		/// or a nested Coroutine, resumes it on the next frame, whereas Unity waits for those to
		/// finish.
		/// </summary>
		static bool Ready(Coroutine co)
		{
			return co.routine.Current is WaitForSeconds ? Time.time >= co.resumeAt : true;
		}

		static void Step(Coroutine co)
		{
			co.lastFrame = Time.frameCount;
			if (!(bool)(Guard(() => co.routine.MoveNext()) ?? false))
			{
				coroutines.Remove(co);
			}
			else if (co.routine.Current is WaitForSeconds wait)
			{
				co.resumeAt = Time.time + wait.seconds;
			}
		}

		/// <summary>
		/// Marks the objects destroyed and calls OnDestroy at once, without OnDisable; Unity defers
		/// destruction until after the current update loop and calls OnDisable first.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			if (obj is GameObject go)
			{
				var all = Hierarchy(go.transform);
				if (go.transform.parent != null)
				{
					go.transform.parent.children.Remove(go.transform);
				}
				foreach (var t in all)
				{
					t.gameObject.destroyed = true;
					t.gameObject.components.ForEach(c => c.destroyed = true);
				}
				foreach (var t in all)
				{
					t.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList().ForEach(m => Call(m, "OnDestroy", null));
				}
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour mb && mb.awoken)
				{
					Call(mb, "OnDestroy", null);
				}
			}
			else
			{
				obj.destroyed = true;
			}
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			var source = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var all = Hierarchy(source.transform);
			foreach (var t in all)
			{
				var copy = new GameObject(t.gameObject.name) { layer = t.gameObject.layer, tag = t.gameObject.tag };
				copy.active = t.gameObject.active;
				copy.transform.localPosition = t.localPosition;
				copy.transform.localRotation = t.localRotation;
				map[t.gameObject] = copy;
				map[t] = copy.transform;
				if (t != source.transform)
				{
					var parent = (Transform)map[t.parent];
					copy.transform.parentTransform = parent;
					parent.children.Add(copy.transform);
				}
			}
			var pairs = new List<(Component, Component)>();
			foreach (var t in all)
			{
				foreach (var c in t.gameObject.components.Where(c => !(c is Transform)))
				{
					var copy = (Component)Activator.CreateInstance(c.GetType(), true);
					((GameObject)map[t.gameObject]).AddRaw(copy);
					map[c] = copy;
					pairs.Add((c, copy));
				}
			}
			foreach (var (c, copy) in pairs)
			{
				CopyFields(c, copy, map, typeof(Component));
			}
			var root = (GameObject)map[source];
			root.name = source.name + "(Clone)";
			if (position.HasValue)
			{
				root.transform.position = position.Value;
				root.transform.rotation = rotation.Value;
			}
			Woken(root);
			return (Object)map[original];
		}

		/// <summary>
		/// Copies every field not marked NonSerialized, private ones included, whereas Unity's
		/// Instantiate copies only the fields it serializes (public or SerializeField); delegate
		/// fields keep the values the copy's constructor gave them.
		/// </summary>
		static void CopyFields(object from, object to, Dictionary<object, object> map, Type stop)
		{
			for (var t = from.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map));
					}
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType || value is Delegate)
			{
				return value;
			}
			if (value is Object o)
			{
				return map.TryGetValue(o, out var copy) ? copy : o;
			}
			if (value is Array array)
			{
				var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					result.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return result;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var result = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list)
				{
					result.Add(CopyValue(item, map));
				}
				return result;
			}
			if (value.GetType().IsSerializable)
			{
				var result = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, result, map, null);
				return result;
			}
			return value;
		}
	}
}
