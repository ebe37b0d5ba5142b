/*
 * Counts its parts down. running is set to the number of commands, each part's completion lowers
 * it, and the last one completes this command. A positive delay runs StartAll from a coroutine
 * after that many seconds; skipping stops that pause and skips every part.
 */
using System.Collections;
using UnityEngine;

namespace Commands
{
	// Starts all its commands together (after an optional pause) and ends when the last of them ends.
	public class ParallelCommand : Command
	{
		readonly Command[] commands;
		readonly float delay;
		Coroutine pause;
		int running;

		public ParallelCommand(params Command[] commands)
		{
			this.commands = commands;
		}

		public ParallelCommand(float delay, params Command[] commands) : this(commands)
		{
			this.delay = delay;
		}

		protected override void OnStart()
		{
			if (delay > 0f)
			{
				pause = Run(StartAfterPause());
			}
			else
			{
				StartAll();
			}
		}

		IEnumerator StartAfterPause()
		{
			yield return new WaitForSeconds(delay);
			pause = null;
			StartAll();
		}

		void StartAll()
		{
			running = commands.Length;
			// An empty list completes at once, since no part would ever count running down.
			if (running == 0)
			{
				Complete();
				return;
			}
			foreach (Command command in commands)
			{
				command.onComplete += OnPartComplete;
				command.Start();
			}
		}

		void OnPartComplete(Command command)
		{
			command.onComplete -= OnPartComplete;
			if (--running == 0)
			{
				Complete();
			}
		}

		protected override void OnSkipToEnd()
		{
			Stop(pause);
			pause = null;
			foreach (Command command in commands)
			{
				// Unhooking first keeps parts that finish during their skip from counting down and
				// completing this command a second time.
				command.onComplete -= OnPartComplete;
				command.SkipToEnd();
			}
		}
	}
}
