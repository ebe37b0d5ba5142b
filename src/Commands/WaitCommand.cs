/*
 * Completes after the given number of seconds through a coroutine on the shared runner. Skipping
 * stops that coroutine, and the base class then completes it.
 */
using System.Collections;
using UnityEngine;

namespace Commands
{
	public class WaitCommand : Command
	{
		readonly float seconds;
		Coroutine wait;

		public WaitCommand(float seconds)
		{
			this.seconds = seconds;
		}

		protected override void OnStart()
		{
			wait = Run(Wait());
		}

		IEnumerator Wait()
		{
			yield return new WaitForSeconds(seconds);
			wait = null;
			Complete();
		}

		protected override void OnSkipToEnd()
		{
			Stop(wait);
			wait = null;
		}
	}
}
