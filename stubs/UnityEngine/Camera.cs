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

	// Looks straight down: screen x follows world x, screen y follows world z, around the camera's x and z, turned with the camera about y.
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

		// The camera's turn about y, in degrees: where the top of the screen points on the ground.
		private float turn
		{
			get
			{
				Vector3 top = transform.rotation * (Vector3.up + Vector3.forward);
				return Mathf.Atan2(top.x, top.z) * Mathf.Rad2Deg;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			Vector3 d = Quaternion.Euler(0f, -turn, 0f) * (position - cam);
			return new Vector3(Screen.width / 2f + d.x * pixelsPerUnit, Screen.height / 2f + d.z * pixelsPerUnit, cam.y - position.y);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 d = Quaternion.Euler(0f, turn, 0f) * new Vector3((position.x - Screen.width / 2f) / pixelsPerUnit, 0f, (position.y - Screen.height / 2f) / pixelsPerUnit);
			Vector3 origin = transform.position + d;
			origin.y = rayHeight;
			return new Ray(origin, Vector3.down);
		}

		internal override string Describe()
		{
			if (this == main)
			{
				return string.Format(CultureInfo.InvariantCulture, "turn {0:0}", Mathf.Repeat(Mathf.Floor(turn + 0.5f), 360f));
			}
			if (rect.x == 0f && rect.y == 0f && rect.width == 1f && rect.height == 1f)
			{
				return null;
			}
			return string.Format(CultureInfo.InvariantCulture, "view ({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", rect.x, rect.y, rect.width, rect.height);
		}
	}
}
