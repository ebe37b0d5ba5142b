/*
 * Each subcommand's onComplete raises completeCount and starts the next one, and the chain
 * completes after the last one (at once when it is empty). Skipping unhooks the running command
 * and then skips it and every later one in order.
 */
using System.Collections.Generic;

namespace Commands
{
	// Runs its commands one after another; completeCount is the index of the running one.
	public class GenericSerialCommand<T> : Command where T : Command
	{
		protected List<T> commands;
		protected int completeCount;

		public GenericSerialCommand(params T[] commands)
		{
			this.commands = new List<T>(commands);
		}

		public bool Add(T command)
		{
			// Null commands are refused and are not added.
			if (command == null)
			{
				return false;
			}
			commands.Add(command);
			return true;
		}

		protected override void OnStart()
		{
			StartCurrent();
		}

		protected void OnSubcommandComplete(Command command)
		{
			command.onComplete -= OnSubcommandComplete;
			completeCount++;
			StartCurrent();
		}

		void StartCurrent()
		{
			if (completeCount < commands.Count)
			{
				commands[completeCount].onComplete += OnSubcommandComplete;
				commands[completeCount].Start();
			}
			else
			{
				Complete();
			}
		}

		protected override void OnSkipToEnd()
		{
			// Unhooking first keeps the running command's completion, fired during its skip, from
			// advancing the chain and starting the next one.
			if (inProgress && completeCount < commands.Count)
			{
				commands[completeCount].onComplete -= OnSubcommandComplete;
			}
			// Afterwards completeCount equals the count, and the base class completes this command
			// if it was running.
			for (; completeCount < commands.Count; completeCount++)
			{
				commands[completeCount].SkipToEnd();
			}
		}
	}
}
