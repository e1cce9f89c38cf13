/*
 * A state of the finite state machine: a name, lists of entry, per-update and exit actions, and an
 * ordered list of triggers. It is built through chained calls that start from WithName.
 */
using System.Collections.Generic;

namespace FiniteStateMachine
{
	public class State
	{
		public string name;
		public List<Action> entryActions = new List<Action>();
		public List<Action> currentActions = new List<Action>();
		public List<Action> exitActions = new List<Action>();
		public List<Trigger> triggers = new List<Trigger>();

		private State(string name)
		{
			this.name = name;
		}

		public State Clear()
		{
			triggers.Clear();
			// Clear also drops the triggers; ClearActions keeps them.
			return ClearActions();
		}

		public State ClearActions()
		{
			entryActions.Clear();
			currentActions.Clear();
			exitActions.Clear();
			return this;
		}

		public State AddEntryActions(params Action[] entryActions)
		{
			this.entryActions.AddRange(entryActions);
			return this;
		}

		public State AddCurrentActions(params Action[] currentActions)
		{
			this.currentActions.AddRange(currentActions);
			return this;
		}

		public State AddExitActions(params Action[] exitActions)
		{
			this.exitActions.AddRange(exitActions);
			return this;
		}

		public State AddTriggers(params Trigger[] triggers)
		{
			this.triggers.AddRange(triggers);
			return this;
		}

		public State AddTriggersBefore(params Trigger[] triggers)
		{
			// Inserting at the front makes these triggers win, since the machine takes the first
			// trigger that fires.
			this.triggers.InsertRange(0, triggers);
			return this;
		}

		public State RemoveTrigger(string name)
		{
			// Only the first trigger with the name is removed; a missing name is logged, not
			// thrown.
			for (int i = 0; i < triggers.Count; i++)
			{
				if (triggers[i].name.Equals(name))
				{
					triggers.RemoveAt(i);
					return this;
				}
			}
			UnityEngine.Debug.LogError("Failed to find trigger " + name + " in state " + this);
			return this;
		}

		public static State WithName(string name)
		{
			return new State(name);
		}

		public override string ToString()
		{
			return string.Format("State [{0}], has {1} triggers.", name, triggers.Count);
		}
	}
}
