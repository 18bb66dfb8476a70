using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// The host: registers the scenes, opens mainScreen, and turns typed commands into mouse, keys and frames.
public static class Host
{
	public static void Start()
	{
		LayerMask.Declare(8, "CastShadowsGround");
		LayerMask.Declare(9, "CastShadowsWalls");
		LayerMask.Declare(10, "CastShadowsWallsInvisible");
		Engine.RegisterScene("mainScreen", MainScreen);
		Engine.RegisterScene("gameLevel", LevelBuilder.Build);
		Engine.LoadScene("mainScreen");
	}

	static void MainScreen()
	{
		new GameObject("SaveLoad").AddComponent<SaveLoad>();
		CanvasBuilder.Build(null);
		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
	}

	// Runs one command line; returns what it prints (the scene for "look", else an empty string).
	public static string Execute(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
		{
			return "";
		}
		switch (w[0])
		{
			case "click":
				Click(World(Number(w[1]), Number(w[2])));
				break;
			case "press":
				Click(Center(w[1]));
				break;
			case "slide":
				Rect r = Engine.ScreenRect((RectTransform)Find(w[1]).transform);
				Click(new Vector3(r.xMin + r.width * Mathf.Min(Number(w[2]), 0.999f), r.center.y, 0f));
				break;
			case "drag":
				Drag(Center(w[1]), World(Number(w[2]), Number(w[3])), 0);
				break;
			case "rdrag":
				Drag(Input.mousePosition, Input.mousePosition + new Vector3(Number(w[1]), 0f, 0f), 1);
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
				Input.SetKey(key, true);
				Engine.Step();
				Input.SetKey(key, false);
				Engine.Step();
				break;
			case "wait":
				Engine.Run(Number(w[1]));
				break;
			case "look":
				Engine.Step();
				return Engine.Look();
			case "quit":
				Application.Quit();
				break;
			default:
				return "unknown command: " + w[0] + "\n";
		}
		return "";
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static Vector3 World(float x, float z)
	{
		return Camera.main.WorldToScreenPoint(new Vector3(x, 0f, z));
	}

	// The active object named NAME (its "(Clone)" suffix may be left out); the last one wins, as the topmost UI does.
	static GameObject Find(string name)
	{
		GameObject found = null;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			if (t.name == name || t.name == name + "(Clone)")
			{
				found = t.gameObject;
			}
		}
		if (found == null)
		{
			throw new ArgumentException("no active object named " + name);
		}
		return found;
	}

	// Where to press an object: a UI element's centre, a camera's view centre, or a world object's screen point.
	static Vector3 Center(string name)
	{
		GameObject go = Find(name);
		RectTransform rt = go.transform as RectTransform;
		if (rt != null)
		{
			return Engine.ScreenRect(rt).center;
		}
		Camera view = go.GetComponent<Camera>();
		if (view != null)
		{
			return view.pixelRect.center;
		}
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	static void Click(Vector3 screen)
	{
		Input.mousePosition = screen;
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
	}

	static void Drag(Vector3 from, Vector3 to, int button)
	{
		Input.mousePosition = from;
		Input.SetMouseButton(button, true);
		Engine.Step();
		for (int i = 1; i <= 10; i++)
		{
			Input.mousePosition = Vector3.Lerp(from, to, i / 10f);
			Engine.Step();
		}
		Input.SetMouseButton(button, false);
		Engine.Step();
	}
}
