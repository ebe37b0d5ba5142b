using System;

namespace Commands
{
	// Runs its action and ends; skipped to its end, it runs the action too.
	public class ActionCommand : Command
	{
		readonly Action action;

		public ActionCommand(Action action)
		{
			this.action = action;
		}

		protected override void OnStart()
		{
			action();
			Complete();
		}

		protected override void OnSkipToEnd()
		{
			action();
		}
	}
}
