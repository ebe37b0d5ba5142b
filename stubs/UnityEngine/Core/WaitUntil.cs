// Stand-in for UnityEngine.WaitUntil (resume once the condition holds).
using System;

namespace UnityEngine
{
	public sealed class WaitUntil
	{
		internal readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}
}
