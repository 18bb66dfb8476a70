/*
 * Builds scene content in code: game objects placed under a parent, UI elements, text, clickable
 * buttons wired through persistent listeners, animation clips with an event at their end,
 * Animation components, colliders and named blank assets. Obj, UI, Text and both Button builders
 * all pass through Place. Their coordinates are therefore local to the given parent, or world
 * coordinates when the parent is null.
 */
using UnityEngine;
using UnityEngine.UI;

// Small builders for the scenes: what Unity's editor would hold as objects, colliders, UI elements, clips and blank art.
public static class Make
{
	public static GameObject Obj(string name, Transform parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		Place(go, parent, x, y, z);
		return go;
	}

	public static GameObject UI(string name, Transform parent, float x, float y, float width, float height)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		// Layer 5 is the one the LayerMask stub names "UI".
		go.layer = 5;
		Place(go, parent, x, y, 0f);
		((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
		return go;
	}

	static void Place(GameObject go, Transform parent, float x, float y, float z)
	{
		if (parent != null)
		{
			// Passing false keeps the local rotation and scale unchanged instead of adjusting them
			// to hold a world pose; the position is set right after either way.
			go.transform.SetParent(parent, false);
		}
		go.transform.localPosition = new Vector3(x, y, z);
	}

	public static Text Text(string name, Transform parent, float x, float y, float width, float height, string text)
	{
		Text t = UI(name, parent, x, y, width, height).AddComponent<Text>();
		t.text = text;
		return t;
	}

	// An image with a button whose onClick calls target.method(argument), as a scene's persistent listener.
	public static Button Button(string name, Transform parent, float x, float y, float width, float height, Object target, string method, string argument = null)
	{
		GameObject go = UI(name, parent, x, y, width, height);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		// With a null target the button is built but clicking it calls nothing.
		if (target != null)
		{
			b.onClick.AddPersistentListener(target, method, argument);
		}
		return b;
	}

	/// <summary>
	/// Makes a fixed 160 by 36 button and puts the script T on the button itself, so a click calls
	/// the script's method with no argument. An empty label adds no Label child, and label must not
	/// be null.
	/// </summary>
	public static T Button<T>(string name, Transform parent, float x, float y, string method, string label) where T : Component
	{
		GameObject go = UI(name, parent, x, y, 160f, 36f);
		go.AddComponent<Image>();
		T script = go.AddComponent<T>();
		go.AddComponent<Button>().onClick.AddPersistentListener(script, method);
		if (label.Length > 0)
		{
			Text("Label", go.transform, 0f, 0f, 120f, 20f, label);
		}
		return script;
	}

	public static AnimationClip Clip(string name, float length, string eventName)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		if (eventName != null)
		{
			AnimationEvent e = new AnimationEvent();
			e.functionName = eventName;
			// The event sits exactly at the clip's end: for example, Clip("Hide", 0.5f, "Gone")
			// calls Gone at 0.5 s. The Animation stub's rounding allowance lets that last event
			// still fire.
			e.time = length;
			clip.AddEvent(e);
		}
		return clip;
	}

	// An Animation holding the clips; the first plays when the object is enabled, unless it is null.
	public static Animation Animate(GameObject go, AnimationClip appear, params AnimationClip[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		// When appear is null, a.clip stays unset and nothing plays on enable, so the other clips
		// play only through Play(name).
		a.playAutomatically = appear != null;
		if (appear != null)
		{
			a.AddClip(appear, appear.name);
			a.clip = appear;
		}
		foreach (AnimationClip clip in clips)
		{
			a.AddClip(clip, clip.name);
		}
		return a;
	}

	public static SphereCollider Sphere(GameObject go, float radius, bool trigger)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	public static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = new Vector3(x, y, z);
		c.isTrigger = trigger;
		return c;
	}

	// Blank placeholders for the art, sound and materials.
	public static T Asset<T>(string name) where T : Object, new()
	{
		// T needs a public parameterless constructor, which the new() constraint checks at compile
		// time.
		T asset = new T();
		asset.name = name;
		return asset;
	}
}
