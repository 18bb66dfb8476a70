// Stand-in for Unity (UnityEngine): the host's frame loop, scenes, lifecycle, Time, Input, Application, PlayerPrefs, Debug, LayerMask. Not Unity's code.
// Engine is the stand-in's own word for what Unity's host does: register and load scenes, step frames, feed the mouse and keys, print the scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 1f / 30f;
		public static bool running = true;
		internal static int frame;
		internal static int creations;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		private static string levelToLoad;

		internal sealed class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public float time;

			public Pending(MonoBehaviour owner, string method, float time)
			{
				this.owner = owner;
				this.method = method;
				this.time = time;
			}
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// Loads a scene at once: the current one is destroyed, the registered builder runs.
		public static void LoadScene(string name)
		{
			Unload();
			Application.loadedLevelName = name;
			scenes[name]();
		}

		// A prefab: an asset outside the scene, whose behaviours never run; Instantiate copies it into the scene.
		public static GameObject Prefab(string name, bool ui = false)
		{
			GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			go.asset = true;
			return go;
		}

		// Clears everything the stand-in holds, for a fresh start (tests).
		public static void Reset()
		{
			Unload();
			scenes.Clear();
			destroys.Clear();
			Time.time = 0f;
			Time.timeScale = 1f;
			Input.Clear();
			PlayerPrefs.Reload();
			Random.rng = new System.Random(0);
			levelToLoad = null;
			running = true;
		}

		public static void Step()
		{
			Input.NextFrame();
			// Every frame advances a fixed 1/30 s times timeScale, unlike Unity, where deltaTime
			// follows the real frame duration.
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			frame++;

			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.live && !b.started)
				{
					b.started = true;
					Send(b, "Start", null);
				}
			}
			NavMesh.EngineStep();
			Physics.EngineStep();
			EventSystems.EventSystem.EngineStep();
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.live)
				{
					if (!b.started)
					{
						b.started = true;
						Send(b, "Start", null);
					}
					Send(b, "Update", null);
				}
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.frame < frame && coroutines.Contains(c) && c.owner.live)
				{
					if (!c.routine.MoveNext())
					{
						coroutines.Remove(c);
					}
				}
			}
			foreach (Pending p in invokes.ToArray())
			{
				if (p.time <= Time.time && !p.owner.destroyed)
				{
					invokes.Remove(p);
					Send(p.owner, p.method, null);
				}
			}
			Animation.EngineStep();
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			}
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				LoadScene(name);
			}
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
			for (int i = 0; i < frames && running; i++)
			{
				Step();
			}
		}

		// Where a UI element stands on the screen, in pixels.
		public static Rect ScreenRect(RectTransform rt)
		{
			return rt.screenRect;
		}

		// The printed scene: each active object's path and position, and what a screen shows of it.
		public static string Look()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in objects)
			{
				if (go.transform.parentTransform == null)
				{
					Print(go.transform, "", sb);
				}
			}
			return sb.ToString();
		}

		private static void Print(Transform t, string path, StringBuilder sb)
		{
			if (!t.gameObject.activeInHierarchy)
			{
				return;
			}
			path += (path.Length > 0 ? "/" : "") + t.name;
			sb.Append(path);
			foreach (Component c in t.gameObject.components)
			{
				string text = c.destroyed ? null : c.Describe();
				if (!string.IsNullOrEmpty(text))
				{
					sb.Append("  ").Append(text);
				}
			}
			sb.Append('\n');
			foreach (Transform child in t.children.ToArray())
			{
				Print(child, path, sb);
			}
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Register(Component c)
		{
			c.order = creations++;
			components.Add(c);
		}

		internal static List<Component> Live(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
				{
					found.Add(c);
				}
			}
			return found;
		}

		// Live components of a type, in creation order, on active objects in the scene.
		internal static List<T> All<T>() where T : Component
		{
			return Live(typeof(T)).ConvertAll(c => (T)c);
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in components)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					list.Add(b);
				}
			}
			return list;
		}

		// Brings each behaviour of the object and its children to its state: OnEnable / OnDisable, in creation order.
		internal static void Refresh(GameObject go)
		{
			List<Behaviour> list = new List<Behaviour>();
			Collect(go.transform, list);
			list.Sort((a, b) => a.order.CompareTo(b.order));
			foreach (Behaviour b in list)
			{
				Refresh(b);
			}
		}

		private static void Collect(Transform t, List<Behaviour> list)
		{
			foreach (Component c in t.gameObject.components)
			{
				if (c is Behaviour)
				{
					list.Add((Behaviour)c);
				}
			}
			foreach (Transform child in t.children)
			{
				Collect(child, list);
			}
		}

		internal static void Refresh(Behaviour b)
		{
			bool now = !b.destroyed && b.enabledFlag && b.gameObject.activeInHierarchy;
			if (now == b.live)
			{
				return;
			}
			b.live = now;
			if (now)
			{
				b.OnEngineEnable();
				Send(b, "OnEnable", null);
			}
			else
			{
				b.OnEngineDisable();
				Send(b, "OnDisable", null);
				if (!b.gameObject.activeInHierarchy)
				{
					coroutines.RemoveAll(c => c.owner == b);
				}
			}
		}

		// Calls a message on one behaviour, at any access level, as Unity does; false when it has no such method.
		internal static bool Send(Component target, string method, object argument)
		{
			MethodInfo m = Find(target.GetType(), method);
			if (m == null)
			{
				return false;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1)
			{
				Type p = ps[0].ParameterType;
				args[0] = argument is string && p != typeof(string) ? Convert.ChangeType(argument, p, CultureInfo.InvariantCulture) : argument;
			}
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		// SendMessage: every behaviour on the object that has the method.
		internal static void SendToObject(GameObject go, string method, object argument)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					Send(c, method, argument);
				}
			}
		}

		internal static void Call(Object target, string method, object argument)
		{
			Component c = target as Component;
			if (c != null)
			{
				Send(c, method, argument);
			}
			else if (target is GameObject)
			{
				SendToObject((GameObject)target, method, argument);
			}
		}

		private static MethodInfo Find(Type type, string method)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, method);
			MethodInfo found;
			if (!methods.TryGetValue(key, out found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == method && m.GetParameters().Length <= 1)
						{
							found = m;
							break;
						}
					}
				}
				methods[key] = found;
			}
			return found;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj)
			{
				destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		internal static void LoadLevel(string name)
		{
			levelToLoad = name;
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.live)
				{
					Send(b, "OnApplicationQuit", null);
				}
			}
			PlayerPrefs.Save();
			running = false;
		}

		private static void Unload()
		{
			for (int i = 0; i < 5 && objects.Count > 0; i++)
			{
				foreach (GameObject go in objects.ToArray())
				{
					if (go.transform.parentTransform == null)
					{
						DestroyNow(go);
					}
				}
			}
			objects.Clear();
			components.Clear();
			NavMesh.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
		}

		private static void DestroyNow(Object obj)
		{
			if (!obj)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Behaviour b = c as Behaviour;
				if (b != null && b.live)
				{
					b.live = false;
					b.OnEngineDisable();
					Send(b, "OnDisable", null);
				}
				if (b != null && b.started)
				{
					Send(b, "OnDestroy", null);
				}
				Forget(c);
				c.gameObject.components.Remove(c);
				return;
			}
			List<Behaviour> list = new List<Behaviour>();
			Collect(go.transform, list);
			list.Sort((a, b) => a.order.CompareTo(b.order));
			foreach (Behaviour b in list)
			{
				if (b.live)
				{
					b.live = false;
					b.OnEngineDisable();
					Send(b, "OnDisable", null);
				}
			}
			foreach (Behaviour b in list)
			{
				if (b.started || b.enabledFlag && go.activeInHierarchy)
				{
					Send(b, "OnDestroy", null);
				}
			}
			if (go.transform.parentTransform != null)
			{
				go.transform.parentTransform.children.Remove(go.transform);
			}
			MarkDestroyed(go.transform);
		}

		private static void MarkDestroyed(Transform t)
		{
			GameObject go = t.gameObject;
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				Forget(c);
			}
			foreach (Transform child in t.children)
			{
				MarkDestroyed(child);
			}
		}

		private static void Forget(Component c)
		{
			c.destroyed = true;
			components.Remove(c);
			coroutines.RemoveAll(x => x.owner == c);
			invokes.RemoveAll(x => x.owner == c);
		}

		// Copies a hierarchy: the root named "<name>(Clone)", fields that point inside the original pointed at the copies.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyObjects(source.transform, null, map, pairs);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position.HasValue ? position.Value : source.transform.position;
			copy.transform.localRotation = rotation.HasValue ? rotation.Value : source.transform.rotation;
			copy.transform.localScale = source.transform.lossyScale;
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				CopyFields(pair.Key, pair.Value, map);
			}
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				Register(pair.Value);
			}
			Refresh(copy);
			return map[original];
		}

		private static GameObject CopyObjects(Transform t, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			Transform nt = (Transform)Activator.CreateInstance(t.GetType(), true);
			GameObject go = new GameObject(t.name, nt);
			go.tag = t.gameObject.tag;
			go.layer = t.gameObject.layer;
			go.active = t.gameObject.active;
			nt.localPosition = t.localPosition;
			nt.localRotation = t.localRotation;
			nt.localScale = t.localScale;
			if (parent != null)
			{
				nt.parentTransform = parent;
				parent.children.Add(nt);
			}
			objects.Add(go);
			map[t.gameObject] = go;
			map[t] = nt;
			pairs.Add(new KeyValuePair<Component, Component>(t, nt));
			foreach (Component c in t.gameObject.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in t.children)
			{
				CopyObjects(child, nt, map, pairs);
			}
			return go;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour)
			{
				((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
			}
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only public fields of game types are copied, so a private field marked
					// [SerializeField], which Unity's Instantiate copies, keeps its constructor
					// value on the clone.
					if ((f.IsPublic || engineType) && !f.IsInitOnly && !f.IsNotSerialized)
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map));
					}
				}
			}
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				}
				return copy;
			}
			System.Collections.IList list = value as System.Collections.IList;
			if (list != null && value.GetType().IsGenericType)
			{
				System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			Events.UnityEvent e = value as Events.UnityEvent;
			if (e != null)
			{
				Events.UnityEvent copy = (Events.UnityEvent)Activator.CreateInstance(value.GetType(), true);
				foreach (Events.UnityEvent.Call call in e.calls)
				{
					copy.AddPersistentListener((Object)CopyValue(call.target, map), call.method, call.argument);
				}
				return copy;
			}
			return value;
		}
	}

	/// <summary>
	/// Plain fields that the host writes in Step; in Unity, time and deltaTime are read-only and
	/// only timeScale can be set.
	/// </summary>
	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1f;
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		public static void Quit()
		{
			Engine.Quit();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogException(Exception e)
		{
			Console.WriteLine(e);
		}

		/// <summary>
		/// Both DrawLine overloads draw nothing here; Unity draws the line in the editor's Scene
		/// view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
		{
		}
	}

	public static class LayerMask
	{
		private static readonly string[] names = new string[32];

		static LayerMask()
		{
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
		}

		// The project's own layers are project settings: the host declares them.
		public static void Declare(int layer, string name)
		{
			names[layer] = name;
		}

		public static int NameToLayer(string name)
		{
			return Array.IndexOf(names, name);
		}
	}

	// Kept in a file, named by the setting PLAYERPREFS_FILE (default "playerprefs.txt"), written on Save() and on quit.
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;

		private static string FileName
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FileName))
					{
						foreach (string line in File.ReadAllLines(FileName))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 3)
							{
								values[parts[1]] = parts[0] == "i" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : parts[0] == "f" ? (object)float.Parse(parts[2], CultureInfo.InvariantCulture) : parts[2];
							}
						}
					}
				}
				return values;
			}
		}

		internal static void Reload()
		{
			values = null;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			// Tabs and line breaks become spaces because each value is saved as one tab-separated
			// line; Unity keeps the string as given.
			Values[key] = value.Replace('\t', ' ').Replace('\n', ' ');
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				sb.Append(type).Append('\t').Append(kv.Key).Append('\t').Append(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)).Append('\n');
			}
			File.WriteAllText(FileName, sb.ToString());
		}
	}

	/// <summary>
	/// Only these keys exist, numbered in order from zero; Unity's KeyCode has many more keys, and
	/// their numeric values differ.
	/// </summary>
	public enum KeyCode
	{
		None,
		Escape,
		Tab,
		Pause,
		P,
		M,
		LeftArrow,
		RightArrow,
		UpArrow,
		DownArrow
	}

	public static class Input
	{
		private static readonly bool[] buttons = new bool[3];
		private static readonly bool[] buttonsBefore = new bool[3];
		private static readonly bool[] buttonsNext = new bool[3];
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		// The host's hands: what the mouse and keys will be in the next frame.
		public static void SetMouseButton(int button, bool down)
		{
			buttonsNext[button] = down;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				keysNext.Add(key);
			}
			else
			{
				keysNext.Remove(key);
			}
		}

		internal static void NextFrame()
		{
			for (int i = 0; i < 3; i++)
			{
				buttonsBefore[i] = buttons[i];
				buttons[i] = buttonsNext[i];
			}
			keysBefore.Clear();
			keysBefore.UnionWith(keys);
			keys.Clear();
			keys.UnionWith(keysNext);
		}

		internal static void Clear()
		{
			Array.Clear(buttons, 0, 3);
			Array.Clear(buttonsBefore, 0, 3);
			Array.Clear(buttonsNext, 0, 3);
			keys.Clear();
			keysBefore.Clear();
			keysNext.Clear();
			mousePosition = Vector3.zero;
		}

		public static bool GetMouseButton(int button)
		{
			return buttons[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return buttons[button] && !buttonsBefore[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !buttons[button] && buttonsBefore[button];
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key) && !keysBefore.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !keys.Contains(key) && keysBefore.Contains(key);
		}
	}
}
