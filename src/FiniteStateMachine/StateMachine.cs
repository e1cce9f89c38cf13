/*
 * Runs a finite state machine one step per Update call. On the first call it runs the current
 * state's entry actions; after that, each call runs the state's per-update actions and looks for a
 * trigger that fires. A trigger fires from a queued event of the same name, which it consumes, or
 * from its condition, and global triggers are checked before the current state's own. At most one
 * transition happens per call, running the old state's exit actions and then the new state's entry
 * actions.
 */
using System.Collections.Generic;

namespace FiniteStateMachine
{
	public class StateMachine
	{
		public OnLogMessage onLogMessage;
		private
		State currentState;
		private bool started;
		private Dictionary<string, State> states = new Dictionary<string, State>();

		private List<Trigger> globalTriggers = new List<Trigger>(); 
		private List<string> pushedEvents = new List<string>();

		public StateMachine(params State[] states)
		{
			// The first state given becomes current; an empty list throws, and two states with one
			// name make Dictionary.Add throw.
			currentState = states[0];
			AddStates(states);
		}

		public StateMachine SetCurrentState(State currentState)
		{
			this.currentState = currentState;
			return this;
		}

		public State this[string key]
		{
			// Unknown names give null instead of throwing.
			get { return states.ContainsKey(key) ? states[key] : null; }
		}

		public string CurrentStateName
		{
			get { return currentState.name;}
		}
		
		public StateMachine AddStates(params State[] states)
		{
			foreach (State state in states)
			{
				this.states.Add(state.name, state);
			}

			return this;
		}

		public StateMachine AddGlobalTrigger(params Trigger[] triggers)
		{
			globalTriggers.AddRange(triggers);
			return this;
		}

		public StateMachine RemoveGlobalTrigger(string triggerName)
		{
			for (int i = 0; i < globalTriggers.Count; i++)
			{
				if (globalTriggers[i].name.Equals(triggerName))
				{
					globalTriggers.RemoveAt(i);
					return this;
				}
			}
			UnityEngine.Debug.LogError("Global trigger with name " + triggerName + " was not found.");
			return this;
		}

		public void PushEvent(string eventName)
		{
			bool eventWasPresent = FindPushedEvent(eventName) != -1;

			if (onLogMessage != null)
			{
				onLogMessage(string.Format("Pushed event {0}, current state [{1}], event was present {2}.",
							eventName, CurrentStateName, eventWasPresent));
			}

			// Events are queued once; pushing one that is still pending is only logged.
			if (!eventWasPresent)
				pushedEvents.Add(eventName);
		}

		public void Clear()
		{
			// Events stay queued until a trigger named after them consumes them or this is called.
			pushedEvents.Clear();
		}

		public void Update()
		{
			// Check for start
			if (!started)
			{
				Execute(currentState.entryActions);
				started = true;
				if (onLogMessage != null)
				{
					onLogMessage(string.Format("Started from state [{0}].", CurrentStateName));
				}
			}

			// Pefrom current state action
			Execute(currentState.currentActions);

			// Find next state by triggers
			bool viaEvent = false;
			Trigger nextTrigger = CheckTriggers(globalTriggers, ref viaEvent) ?? CheckTriggers(currentState.triggers, ref viaEvent);

			// Switch states with exit and entry next states
			if (nextTrigger != null)
			{
				if (onLogMessage != null)
				{
					onLogMessage(string.Format("Triggered {0}, transition [{1}] -> [{2}], {3}.",
						nextTrigger.name, CurrentStateName, nextTrigger.targetState, viaEvent ? "via event" : "via condition"));	
				}

				// Exit and entry actions run before currentState changes, so during them
				// CurrentStateName still reports the old state. A target name with no state throws
				// KeyNotFoundException.
				State state = states[nextTrigger.targetState];
				Execute(currentState.exitActions);
				Execute(state.entryActions);
				currentState = state;
			}
		}

		private void Execute(List<Action> actions)
		{
			foreach (Action action in actions)
			{
				action();
			}
		}

		private Trigger CheckTriggers(List<Trigger> triggers, ref bool viaEvent)
		{
			foreach (Trigger trigger in triggers)
			{
				int index;
				// A pending event is checked before the condition, and only a trigger that
				// consumes an event sets viaEvent.
				if ((index = FindPushedEvent(trigger.name)) != -1)
				{	
					viaEvent = true;	
					pushedEvents.RemoveAt(index);
					return trigger;
				}
				if (trigger.condition != null && trigger.condition())
				{
					return trigger;
				}
			}
			return null;
		}

		public override string ToString()
		{
			return string.Format("Current state [{0}], pushed events: {1}", CurrentStateName, string.Join(",", pushedEvents.ToArray()));
		}

		private int FindPushedEvent(string eventName)
		{
			for (int i = 0; i < pushedEvents.Count; i++)
			{
				if (pushedEvents[i].Equals(eventName))
				{	
					return i;
				}
			}
			return -1;
		}
	}
}
