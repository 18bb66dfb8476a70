// Stand-in for Unity (UnityEngine): plain data holders: Light, ParticleSystem, renderers, Material, Sprite, audio. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float range = 10f;
		public Color color = Color.white;
		public float intensity = 1f;
		public float spotAngle = 30f;

		internal override string Describe()
		{
			return enabled ? "light on range " + range.ToString("F2", CultureInfo.InvariantCulture) + " " + color : "light off";
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		// Until Play or Stop is called, the system plays from its creation when playOnAwake.
		[NonSerialized]
		private float createdTime;
		[NonSerialized]
		private bool told;
		[NonSerialized]
		private bool playingFlag;
		[NonSerialized]
		private float playTime = float.NaN;

		public ParticleSystem()
		{
			createdTime = Time.time;
		}

		// When it last started playing; NaN if never.
		private float LastPlay
		{
			get { return told ? playTime : playOnAwake ? createdTime : float.NaN; }
		}

		public bool isPlaying
		{
			get { return (told ? playingFlag : playOnAwake) && (loop || Time.time - LastPlay < duration); }
		}

		/// <summary>
		/// Only this system starts; Unity's Play also starts particle systems on child objects by
		/// default.
		/// </summary>
		public void Play()
		{
			told = true;
			playingFlag = true;
			playTime = Time.time;
		}

		public void Stop()
		{
			playTime = LastPlay;
			told = true;
			playingFlag = false;
		}

		public bool IsAlive()
		{
			float last = LastPlay;
			return isPlaying || !float.IsNaN(last) && Time.time - last < duration;
		}

		internal override string Describe()
		{
			return isPlaying && enableEmission ? "particles emitting" : "particles off";
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material[] slots = new Material[0];
		// The copies this renderer made of shared materials, its own to change.
		[NonSerialized]
		private HashSet<Material> copies;

		private Material Own(int i)
		{
			if (copies == null)
			{
				copies = new HashSet<Material>();
			}
			Material m = slots[i];
			if (m != null && !copies.Contains(m))
			{
				m = new Material(m);
				slots[i] = m;
				copies.Add(m);
			}
			return m;
		}

		public Material material
		{
			get { return slots.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < slots.Length; i++)
				{
					Own(i);
				}
				return (Material[])slots.Clone();
			}
			set { sharedMaterials = value; }
		}

		public Material sharedMaterial
		{
			get { return slots.Length > 0 ? slots[0] : null; }
			set
			{
				if (slots.Length == 0)
				{
					slots = new Material[1];
				}
				slots[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])slots.Clone(); }
			set { slots = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// A material's colour shows where it is not the blank white.
		internal override string Describe()
		{
			if (!enabled)
			{
				return "hidden";
			}
			string text = null;
			foreach (Material m in slots)
			{
				if (m != null && m.color != Color.white)
				{
					text = (text == null ? "" : text + " ") + "material " + m.color;
				}
			}
			return text;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		internal override string Describe()
		{
			if (!enabled)
			{
				return "hidden";
			}
			return sprite ? "sprite " + sprite.name : null;
		}
	}

	// No sound device: playing only changes the state.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[NonSerialized]
		private bool playing;

		public bool isPlaying
		{
			get { return playing && live; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		/// <summary>
		/// Does nothing in this stub; Unity creates a temporary object at the position that plays
		/// the clip and is destroyed when the clip ends.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}
}
