// Stand-in for Unity (UnityEngine): the object model (Object, GameObject, Component, Transform, behaviours). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.Destroy(obj, t);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = Engine.Live(type);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal Transform transformComponent;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool asset;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Transform t = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(t);
			Engine.Register(this);
			Engine.Register(t);
			foreach (Type type in types)
			{
				if (type != typeof(RectTransform))
				{
					AddComponent(type);
				}
			}
		}

		internal GameObject(string name, Transform t)
		{
			this.name = name;
			Attach(t);
		}

		private void Attach(Transform t)
		{
			transformComponent = t;
			t.gameObject = this;
			components.Add(t);
		}

		public Transform transform
		{
			get { return transformComponent; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		internal bool activeChain
		{
			get { return active && (transformComponent.parentTransform == null || transformComponent.parentTransform.gameObject.activeChain); }
		}

		public bool activeInHierarchy
		{
			get { return !destroyed && activeChain && !transformComponent.root.gameObject.asset; }
		}

		public void SetActive(bool value)
		{
			if (active != value)
			{
				active = value;
				Engine.Refresh(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Register(c);
			Engine.Refresh(this);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)transformComponent.FindInChildren(typeof(T));
		}

		public T GetComponentInParent<T>()
		{
			// This stub walks up without checking whether each object is active; Unity's
			// GetComponentInParent without includeInactive returns only components on active
			// objects.
			for (Transform t = transformComponent; t != null; t = t.parentTransform)
			{
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		/// <summary>
		/// This stub matches the name exactly; Unity's GameObject.Find treats a name containing '/'
		/// as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, and null from FindWithTag; Unity
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.tag == tag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		internal int order;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transformComponent; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T GetComponentInParent<T>()
		{
			return gameObject.GetComponentInParent<T>();
		}

		// What a screen would show of this component, for the printed scene; null shows nothing.
		internal virtual string Describe()
		{
			return null;
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool live;
		internal bool started;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag != value)
				{
					enabledFlag = value;
					Engine.Refresh(this);
				}
			}
		}

		// Called by the engine when the component becomes enabled on an active object, before the scripts hear it.
		internal virtual void OnEngineEnable()
		{
		}

		internal virtual void OnEngineDisable()
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			if (routine.MoveNext())
			{
				c.frame = Engine.frame;
				Engine.coroutines.Add(c);
			}
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.coroutines.RemoveAll(c => c.routine == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Engine.coroutines.Remove(routine);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Pending(this, methodName, Time.time + time));
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = FromToRotation(Vector3.right, value); }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
			// Only position and rotation are kept here; Unity's SetParent with worldPositionStays
			// also adjusts localScale to keep the world scale.
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
			}
			Engine.Refresh(gameObject);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part && !c.destroyed);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 s = lossyScale;
			Vector3 p = Quaternion.Inverse(rotation) * (point - position);
			return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-10f)
			{
				rotation = Quaternion.LookRotation(direction);
			}
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		internal Component FindInChildren(Type type)
		{
			if (!gameObject.activeChain)
			{
				return null;
			}
			Component c = gameObject.GetComponent(type);
			if (c != null)
			{
				return c;
			}
			foreach (Transform child in children)
			{
				c = child.FindInChildren(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		private static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 axis = Vector3.Cross(from, to);
			float angle = Vector3.Angle(from, to);
			if (axis.sqrMagnitude < 1e-10f)
			{
				axis = Vector3.up;
			}
			return Quaternion.AngleAxis(angle, axis.normalized);
		}

		internal override string Describe()
		{
			return "at " + position;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		private Vector2 min;
		private Vector2 max;

		// The lower-left and upper-right corners, relative to where the element was laid out: moving one corner moves and sizes it.
		public Vector2 offsetMin
		{
			get { return min; }
			// The stored corners start at zero and change only through these setters. Unity
			// computes offsetMin and offsetMax from the anchored position, size, pivot and
			// anchors.
			set
			{
				MoveCorner(value - min, -1f);
				min = value;
			}
		}

		public Vector2 offsetMax
		{
			get { return max; }
			set
			{
				MoveCorner(value - max, 1f);
				max = value;
			}
		}

		// Centred on its position: a corner moved by d moves the centre by d / 2 and the size by d (grow) or -d.
		private void MoveCorner(Vector2 d, float grow)
		{
			localPosition += (Vector3)(d / 2f);
			sizeDelta += d * grow;
		}

		// The element's rect on the screen: centred on its position, its size scaled like it.
		internal Rect screenRect
		{
			get
			{
				Vector3 s = lossyScale;
				float w = sizeDelta.x * Mathf.Abs(s.x);
				float h = sizeDelta.y * Mathf.Abs(s.y);
				return new Rect(position.x - w / 2f, position.y - h / 2f, w, h);
			}
		}
	}

	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			// The rect used here is centred on the position, ignores rotation and reads the world
			// x and y as screen pixels. Unity tests the element's real rectangle, with its pivot
			// and rotation, in screen space.
			return rect.screenRect.Contains(screenPoint);
		}
	}
}

namespace UnityEngine.Events
{
	// A persistent listener list, as the editor wires it: target, method name and an optional string argument.
	public class UnityEvent
	{
		internal readonly List<Call> calls = new List<Call>();

		internal sealed class Call
		{
			public Object target;
			public string method;
			public string argument;
		}

		// The host's way of wiring a listener, as a scene or prefab would.
		public void AddPersistentListener(Object target, string method, string argument = null)
		{
			calls.Add(new Call { target = target, method = method, argument = argument });
		}

		public void Invoke()
		{
			Invoke(null);
		}

		internal void Invoke(object dynamicArgument)
		{
			foreach (Call call in calls.ToArray())
			{
				if (call.target)
				{
					Engine.Call(call.target, call.method, call.argument != null ? call.argument : dynamicArgument);
				}
			}
		}
	}
}
