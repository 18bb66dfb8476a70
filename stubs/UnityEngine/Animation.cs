// Stand-in for Unity (UnityEngine): Animation with clips whose events reach the object in time, Animator parameters. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public string functionName;
		public float time;
		public string stringParameter;
	}

	public class AnimationClip : Object
	{
		public float length;
		private readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public AnimationEvent[] events
		{
			get { return eventList.ToArray(); }
			set
			{
				eventList.Clear();
				eventList.AddRange(value);
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			eventList.Add(evt);
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		private List<AnimationClip> clips = new List<AnimationClip>();
		private List<string> clipNames = new List<string>();
		[NonSerialized]
		private AnimationClip playing;
		[NonSerialized]
		private string playingName;
		[NonSerialized]
		private float playTime;
		[NonSerialized]
		private bool fresh;
		[NonSerialized]
		private int plays;

		// The host's way of giving the component a clip under a name, as the editor does.
		public void AddClip(AnimationClip clip, string newName)
		{
			if (string.IsNullOrEmpty(clip.name))
			{
				clip.name = newName;
			}
			clips.Add(clip);
			clipNames.Add(newName);
		}

		public bool Play()
		{
			return clip != null && Begin(clip, clip.name);
		}

		public bool Play(string name)
		{
			int i = clipNames.IndexOf(name);
			if (i >= 0)
			{
				return Begin(clips[i], name);
			}
			if (clip != null && clip.name == name)
			{
				return Begin(clip, name);
			}
			return false;
		}

		private bool Begin(AnimationClip c, string name)
		{
			playing = c;
			playingName = name;
			playTime = 0f;
			fresh = true;
			plays++;
			return true;
		}

		internal override void OnEngineEnable()
		{
			if (playAutomatically && clip != null)
			{
				Play(clip.name);
			}
		}

		// Advances each playing animation by the scaled frame time, sending the events it passes; an event at 0 goes on the first step.
		internal static void EngineStep()
		{
			foreach (Animation a in Engine.All<Animation>())
			{
				if (a.live && a.playing != null && Time.deltaTime > 0f)
				{
					a.Advance(Time.deltaTime);
				}
			}
		}

		private void Advance(float dt)
		{
			AnimationClip c = playing;
			int play = plays;
			float from = playTime;
			bool first = fresh;
			playTime += dt;
			// Frame times are summed in floats: allow for the rounding, so an event at the end comes on time.
			float until = playTime + 1e-4f;
			fresh = false;
			foreach (AnimationEvent e in c.events)
			{
				if ((first ? e.time >= from : e.time > from) && e.time <= until)
				{
					// A component without a method of that name is skipped silently here; Unity
					// logs an error when an animation event has no receiver.
					Engine.SendToObject(gameObject, e.functionName, string.IsNullOrEmpty(e.stringParameter) ? null : e.stringParameter);
					if (destroyed || plays != play)
					{
						return;
					}
				}
			}
			if (until >= c.length)
			{
				playing = null;
			}
		}

		internal override string Describe()
		{
			return playingName != null ? "played " + playingName : null;
		}
	}

	/// <summary>
	/// Any parameter name is accepted and stored without a controller to define it; Unity warns
	/// that the parameter does not exist and sets nothing.
	/// </summary>
	public class Animator : Behaviour
	{
		[NonSerialized]
		private Dictionary<string, object> parameters;

		private Dictionary<string, object> Parameters
		{
			get
			{
				if (parameters == null)
				{
					parameters = new Dictionary<string, object>();
				}
				return parameters;
			}
		}

		public void SetBool(string name, bool value)
		{
			Parameters[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			Parameters[name] = value;
		}

		public bool GetBool(string name)
		{
			object v;
			return Parameters.TryGetValue(name, out v) && v is bool && (bool)v;
		}

		public float GetFloat(string name)
		{
			object v;
			return Parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f;
		}

		internal override string Describe()
		{
			StringBuilder sb = new StringBuilder("animator");
			List<string> names = new List<string>(Parameters.Keys);
			names.Sort(StringComparer.Ordinal);
			foreach (string n in names)
			{
				object v = parameters[n];
				sb.Append(' ').Append(n).Append('=').Append(v is float ? ((float)v).ToString("F2", CultureInfo.InvariantCulture) : v.ToString());
			}
			return sb.ToString();
		}
	}
}
