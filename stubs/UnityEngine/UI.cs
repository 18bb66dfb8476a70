// Stand-in for Unity (UnityEngine.UI, UnityEngine.EventSystems): UI elements in screen pixels and the pointer's clicks on them. Not Unity's code.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";

		internal override string Describe()
		{
			if (!enabled || color.a <= 0f)
			{
				return null;
			}
			return "text \"" + (text ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		internal override string Describe()
		{
			if (!enabled)
			{
				return null;
			}
			return sprite ? "image " + sprite.name : "image";
		}
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		internal override string Describe()
		{
			return interactable ? "button" : "button (off)";
		}
	}

	public class Slider : MonoBehaviour
	{
		public float minValue = 0f;
		public float maxValue = 1f;
		public SliderEvent onValueChanged = new SliderEvent();
		private float sliderValue;

		public class SliderEvent : Events.UnityEvent
		{
		}

		// Setting a new value (in code or by the pointer) tells the listeners; the same value tells nobody.
		public float value
		{
			get { return sliderValue; }
			set
			{
				// This stub has no wholeNumbers option, unlike Unity's Slider, which can round the
				// clamped value.
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v != sliderValue)
				{
					sliderValue = v;
					onValueChanged.Invoke((object)v);
				}
			}
		}

		internal override string Describe()
		{
			return "slider " + sliderValue.ToString("F2", CultureInfo.InvariantCulture);
		}
	}
}

namespace UnityEngine.EventSystems
{
	using UnityEngine.UI;

	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		private static Button pressedButton;
		private static Slider pressedSlider;

		internal override void OnEngineEnable()
		{
			current = this;
		}

		internal override void OnEngineDisable()
		{
			if (current == this || !current)
			{
				current = Engine.All<EventSystem>().Find(e => e != this && e.live);
			}
		}

		/// <summary>
		/// Unlike Unity, which needs a Canvas with a GraphicRaycaster and honors raycastTarget,
		/// this stub counts any enabled Graphic, Button or Slider whose screen rectangle holds the
		/// pointer.
		/// </summary>
		public bool IsPointerOverGameObject()
		{
			return ElementsUnderPointer().Count > 0;
		}

		// The UI input, once a frame: press on the topmost element, a slider follows the pointer, a button clicks on release over it.
		internal static void EngineStep()
		{
			if (!current)
			{
				pressedButton = null;
				pressedSlider = null;
				return;
			}
			if (Input.GetMouseButtonDown(0))
			{
				pressedButton = null;
				pressedSlider = null;
				List<Behaviour> under = ElementsUnderPointer();
				if (under.Count > 0)
				{
					for (Transform t = under[under.Count - 1].transform; t != null; t = t.parent)
					{
						Button b = t.gameObject.GetComponent<Button>();
						Slider s = t.gameObject.GetComponent<Slider>();
						if (s != null && s.live && s.transform is RectTransform)
						{
							pressedSlider = s;
							break;
						}
						if (b != null && b.live)
						{
							pressedButton = b;
							break;
						}
					}
				}
			}
			if (Input.GetMouseButton(0) && pressedSlider && pressedSlider.live)
			{
				Rect r = ((RectTransform)pressedSlider.transform).screenRect;
				// Unlike Unity's Slider, which honors its direction and handle area, this stub
				// always maps the pointer left to right across the slider's own screen rectangle.
				float f = r.width > 0f ? Mathf.Clamp01((Input.mousePosition.x - r.xMin) / r.width) : 0f;
				pressedSlider.value = pressedSlider.minValue + (pressedSlider.maxValue - pressedSlider.minValue) * f;
			}
			if (Input.GetMouseButtonUp(0))
			{
				Button b = pressedButton;
				pressedButton = null;
				pressedSlider = null;
				if (b && b.live && b.interactable && Contains(b, Input.mousePosition))
				{
					b.onClick.Invoke();
				}
			}
		}

		private static bool Contains(Component c, Vector3 point)
		{
			RectTransform rt = c.transform as RectTransform;
			return rt != null && rt.screenRect.Contains(point);
		}

		private static bool IsElement(Component c)
		{
			return c is Graphic || c is Button || c is Slider;
		}

		// Live UI elements under the pointer, bottom first: depth-first over the roots in creation order, later siblings on top.
		private static List<Behaviour> ElementsUnderPointer()
		{
			List<Behaviour> found = new List<Behaviour>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.transform.parentTransform == null)
				{
					Collect(go.transform, Input.mousePosition, found);
				}
			}
			return found;
		}

		private static void Collect(Transform t, Vector3 point, List<Behaviour> found)
		{
			if (t.destroyed || !t.gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in t.gameObject.components)
			{
				Behaviour b = c as Behaviour;
				if (b != null && !b.destroyed && b.enabled && IsElement(b) && Contains(b, point))
				{
					found.Add(b);
				}
			}
			foreach (Transform child in t.children)
			{
				Collect(child, point, found);
			}
		}
	}
}
