// Stand-in for Unity's Animator: states with lengths, next states, trigger transitions and animation events, from a controller the host gives.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>The host's controller: its first state is the default one.</summary>
	public class RuntimeAnimatorController : Object
	{
		internal sealed class StateData
		{
			internal string name;
			internal float length;
			internal string next;
			internal string trigger;
			internal (float time, string method)[] events;
		}

		internal readonly List<StateData> states = new List<StateData>();

		/// <summary>Adds a state: with no next state (or no length) it loops; a trigger enters it from any state.</summary>
		public RuntimeAnimatorController State(string name, float length = 0f, string next = null, string trigger = null, params (float time, string method)[] events)
		{
			states.Add(new StateData { name = name, length = length, next = next, trigger = trigger, events = events });
			return this;
		}

		internal StateData Get(string name)
		{
			return states.FirstOrDefault(s => s.name == name);
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name;

		public bool IsName(string stateName)
		{
			return name == stateName;
		}
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

		[NonSerialized] RuntimeAnimatorController.StateData current;
		[NonSerialized] float stateTime;
		[NonSerialized] string pending;
		[NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();

		/// <summary>Takes effect at the animator's next evaluation, in the frame's animation step.</summary>
		public void Play(string stateName)
		{
			pending = stateName;
		}

		public void SetTrigger(string name)
		{
			// Any name is kept, with no check that the controller has such a trigger; Unity warns
			// when a parameter does not exist.
			triggers.Add(name);
		}

		public bool GetBool(string name)
		{
			return triggers.Contains(name);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// layerIndex is ignored, as this stub has a single layer; Unity gives the state of the
			// layer asked for.
			return new AnimatorStateInfo { name = current == null ? null : current.name };
		}

		void Enter(string name)
		{
			var state = runtimeAnimatorController == null ? null : runtimeAnimatorController.Get(name);
			if (state == null)
			{
				Debug.LogError("Animator on " + gameObject.name + ": no state '" + name + "'");
				return;
			}
			current = state;
			stateTime = 0f;
		}

		internal void Tick(float deltaTime)
		{
			if (runtimeAnimatorController == null)
			{
				return;
			}
			if (pending != null)
			{
				Enter(pending);
				pending = null;
			}
			var byTrigger = runtimeAnimatorController.states.FirstOrDefault(s => s.trigger != null && triggers.Contains(s.trigger));
			if (byTrigger != null)
			{
				triggers.Remove(byTrigger.trigger);
				Enter(byTrigger.name);
			}
			if (current == null)
			{
				current = runtimeAnimatorController.states.FirstOrDefault();
				return;
			}
			var state = current;
			float old = stateTime;
			stateTime += deltaTime * speed;
			bool ended = state.length > 0f && stateTime >= state.length;
			float end = ended ? state.length : stateTime;
			foreach (var e in state.events.Where(e => e.time >= old && (e.time < end || ended && e.time <= end)))
			{
				gameObject.SendMessage(e.method);
			}
			if (ended && current == state)
			{
				if (state.next != null)
				{
					Enter(state.next);
				}
				else
				{
					stateTime -= state.length;
				}
			}
		}
	}
}
