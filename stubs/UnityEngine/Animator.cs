// Stand-in for the Unity engine's Animator. There are no controller assets: the host gives each animator
// a rule that picks the current state (name and tag) from its parameters and the time spent in the
// state, once a frame. Triggers stay set until a rule consumes them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Name, m_Tag;
		public bool IsName(string name) { return m_Name == name; }
		public bool IsTag(string tag) { return m_Tag == tag; }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		HashSet<string> m_Triggers = new HashSet<string>();
		public float speed = 1f;

		/// <summary>Host surface: picks the state as (name, tag) each frame.</summary>
		public Func<Animator, (string name, string tag)> rule;
		/// <summary>Host surface: the current state and the seconds spent in it (times speed).</summary>
		public string stateName { get; private set; } = "";
		public string stateTag { get; private set; } = "";
		public float stateTime { get; private set; }
		bool m_Evaluated;

		public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool b) && b; }
		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public int GetInteger(string name) { return m_Ints.TryGetValue(name, out int i) ? i : 0; }
		public void SetInteger(string name, int value) { m_Ints[name] = value; }
		public void SetTrigger(string name) { m_Triggers.Add(name); }
		/// <summary>Host surface: true once for a set trigger, which is then cleared.</summary>
		public bool ConsumeTrigger(string name) { return m_Triggers.Remove(name); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			if (!m_Evaluated) Evaluate(0f);
			return new AnimatorStateInfo { m_Name = stateName, m_Tag = stateTag };
		}

		internal void Evaluate(float dt)
		{
			m_Evaluated = true;
			stateTime += dt * speed;
			if (rule == null) return;
			(string name, string tag) = rule(this);
			if (name != stateName) { stateName = name; stateTime = 0f; }
			stateTag = tag;
		}

		internal override void OnCloned()
		{
			m_Bools = new Dictionary<string, bool>(m_Bools);
			m_Ints = new Dictionary<string, int>(m_Ints);
			m_Triggers = new HashSet<string>(m_Triggers);
		}
	}
}
