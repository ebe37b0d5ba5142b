// Stand-in for UnityEngine.WaitWhile (resume once the condition stops holding).
using System;

namespace UnityEngine
{
	public sealed class WaitWhile
	{
		internal readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
	}
}
