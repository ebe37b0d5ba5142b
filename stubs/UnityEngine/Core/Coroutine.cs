// Stand-in for UnityEngine.Coroutine (a running coroutine and the engine's coroutine scheduler).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		long yieldFrame;
		double resumeAt;
		bool endOfFrame;
		Func<bool> whilePredicate;
		Coroutine waitFor;

		Coroutine() { }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, methodName = methodName };
			c.stack.Push(routine);
			running.Add(c);
			c.Advance();
			return c;
		}

		internal static void StopWhere(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner == (object)owner && !c.done && match(c)) c.Stop();
		}

		internal void Stop() { End(); }

		void End()
		{
			if (done) return;
			done = true;
			stack.Clear();
			running.Remove(this);
			foreach (Coroutine c in running.ToArray())
				if (c.waitFor == this && !c.done && c.OwnerAlive()) c.Advance();
		}

		bool OwnerAlive() { return !owner.destroyed && owner.go != null && owner.go.activeInHierarchy; }

		internal static void RunPhase(bool endOfFramePhase)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				if (!c.OwnerAlive()) { c.Stop(); continue; }
				if (c.Ready(endOfFramePhase)) c.Advance();
			}
		}

		bool Ready(bool endOfFramePhase)
		{
			if (endOfFramePhase || endOfFrame) return endOfFramePhase && endOfFrame;
			if (World.frameCount <= yieldFrame) return false;
			if (waitFor != null) return waitFor.done;
			if (whilePredicate != null) return !whilePredicate();
			return World.time >= resumeAt - 1e-6;
		}

		void Advance()
		{
			waitFor = null; whilePredicate = null; endOfFrame = false; resumeAt = 0;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { World.ReportException(e); End(); return; }
				if (done) return;
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) { End(); return; }
					continue;
				}
				object y = top.Current;
				yieldFrame = World.frameCount;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				// Any other yielded value is treated like null in this stub and resumes on the
				// next frame, whereas Unity gives some such values their own wait, as with
				// WaitForFixedUpdate.
				if (y is Coroutine co) waitFor = co;
				else if (y is WaitForSeconds w) resumeAt = World.time + w.seconds;
				else if (y is WaitForEndOfFrame) endOfFrame = true;
				else if (y is WaitWhile ww) whilePredicate = ww.predicate;
				return;
			}
		}
	}
}
