// Stand-in for Unity (UnityEngine): Screen and Camera, with a fixed top-down projection. Not Unity's code.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			get { return 800; }
		}

		public static int height
		{
			get { return 600; }
		}
	}

	// Looks straight down: screen x follows world x, screen y follows world z, around the camera's x and z.
	public class Camera : Behaviour
	{
		public const float pixelsPerUnit = 40f;
		private const float rayHeight = 30f;

		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				List<Component> all = Engine.components;
				for (int i = 0; i < all.Count; i++)
				{
					Camera c = all[i] as Camera;
					if ((object)c != null && c.live && c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(Screen.width / 2f + (position.x - cam.x) * pixelsPerUnit, Screen.height / 2f + (position.z - cam.z) * pixelsPerUnit, cam.y - position.y);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 cam = transform.position;
			Vector3 origin = new Vector3(cam.x + (position.x - Screen.width / 2f) / pixelsPerUnit, rayHeight, cam.z + (position.y - Screen.height / 2f) / pixelsPerUnit);
			return new Ray(origin, Vector3.down);
		}

		internal override string Describe()
		{
			if (rect.x == 0f && rect.y == 0f && rect.width == 1f && rect.height == 1f)
			{
				return null;
			}
			return string.Format(CultureInfo.InvariantCulture, "view ({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", rect.x, rect.y, rect.width, rect.height);
		}
	}
}
