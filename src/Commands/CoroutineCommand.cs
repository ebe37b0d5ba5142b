using System;
using System.Collections;
using UnityEngine;

namespace Commands
{
	// Runs a coroutine and ends with it; skipped, the coroutine stops and skipToEndState sets what its
	// end would have left.
	public class CoroutineCommand : Command
	{
		readonly Func<IEnumerator> routine;
		readonly Action skipToEndState;
		Coroutine running;

		public CoroutineCommand(Func<IEnumerator> routine, Action skipToEndState)
		{
			this.routine = routine;
			this.skipToEndState = skipToEndState;
		}

		protected override void OnStart()
		{
			running = Run(RunToEnd());
		}

		IEnumerator RunToEnd()
		{
			yield return routine();
			running = null;
			Complete();
		}

		protected override void OnSkipToEnd()
		{
			Stop(running);
			running = null;
			skipToEndState();
		}
	}
}
