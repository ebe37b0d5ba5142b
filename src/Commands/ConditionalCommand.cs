using System;

namespace Commands
{
	// Asks its condition when it starts (or is skipped to its end) and runs the branch it picks; a
	// missing branch ends at once.
	public class ConditionalCommand : Command
	{
		readonly Func<bool> condition;
		readonly Command ifTrueCommand;
		readonly Command ifFalseCommand;
		bool decided;
		Command chosen;

		public ConditionalCommand(Func<bool> condition, Command ifTrueCommand, Command ifFalseCommand = null)
		{
			this.condition = condition;
			this.ifTrueCommand = ifTrueCommand;
			this.ifFalseCommand = ifFalseCommand;
		}

		void Decide()
		{
			decided = true;
			chosen = condition() ? ifTrueCommand : ifFalseCommand;
		}

		protected override void OnStart()
		{
			Decide();
			if (chosen == null)
			{
				Complete();
				return;
			}
			chosen.onComplete += OnChosenComplete;
			chosen.Start();
		}

		void OnChosenComplete(Command command)
		{
			command.onComplete -= OnChosenComplete;
			Complete();
		}

		protected override void OnSkipToEnd()
		{
			if (!decided)
			{
				Decide();
			}
			if (chosen != null)
			{
				chosen.onComplete -= OnChosenComplete;
				chosen.SkipToEnd();
			}
		}
	}
}
