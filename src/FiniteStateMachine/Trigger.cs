/*
 * Builds transitions through chained calls: a name that pushed events match, a target state name,
 * and an optional condition that And and Or can extend.
 */
namespace FiniteStateMachine
{
	public class Trigger 
	{
		public string name;
		public string targetState;
		public Condition condition;

		private Trigger(string name)
		{
			this.name = name;
		}

		public static Trigger WithName(string name)
		{
			return new Trigger(name);
		}

		public Trigger ToState(string targetState)
		{
			this.targetState = targetState;
			return this;
		}

		public Trigger WithCondition(Condition condition)
		{
			this.condition = condition;
			return this;
		}

		public Trigger And(Condition otherCondition)
		{
			Condition previousCondition = condition;
			// Calling And or Or before WithCondition leaves previousCondition null, so the
			// combined condition throws when it is checked.
			condition = () => previousCondition() && otherCondition();
			return this;
		}

		public Trigger Or(Condition otherCondition)
		{
			Condition previousCondition = condition;
			condition = () => previousCondition() || otherCondition();
			return this;
		}

		public override string ToString()
		{
			return string.Format("Event {0} to state [{1}], has condition {2}", name, targetState, condition != null);
		}
	}
}
