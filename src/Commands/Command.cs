using System;
using System.Collections;
using UnityEngine;

namespace Commands
{
	// A step of a timed sequence. Started, it raises onComplete when it ends; SkipToEnd puts it in its
	// end state at once, whether it is running (then it completes) or was never started.
	public abstract class Command
	{
		public event Action<Command> onComplete;

		protected bool inProgress;
		bool ended;

		public void Start()
		{
			inProgress = true;
			ended = false;
			OnStart();
		}

		public void SkipToEnd()
		{
			if (ended)
			{
				return;
			}
			OnSkipToEnd();
			if (inProgress)
			{
				Complete();
			}
			else
			{
				ended = true;
			}
		}

		protected void Complete()
		{
			inProgress = false;
			ended = true;
			if (onComplete != null)
			{
				onComplete(this);
			}
		}

		protected abstract void OnStart();

		protected abstract void OnSkipToEnd();

		// Timed commands run their coroutines on one scene object of their own.
		static Runner runner;

		protected static Coroutine Run(IEnumerator routine)
		{
			if (runner == null)
			{
				runner = new GameObject("Commands").AddComponent<Runner>();
			}
			return runner.StartCoroutine(routine);
		}

		protected static void Stop(Coroutine routine)
		{
			if (runner != null && routine != null)
			{
				runner.StopCoroutine(routine);
			}
		}

		class Runner : MonoBehaviour
		{
		}
	}
}
