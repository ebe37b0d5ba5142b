// Stand-in for UnityEngine.MonoBehaviour (script base: messages by reflection, coroutines).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// A null routine gives null here, unlike Unity, which throws NullReferenceException.
			if (routine == null || !Runnable()) return null;
			return Coroutine.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			if (!Runnable()) return null;
			MethodInfo m = Lifecycle.FindMethod(GetType(), methodName);
			IEnumerator routine = m == null ? null : m.Invoke(this, null) as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started"); return null; }
			return Coroutine.Start(this, routine, methodName);
		}

		bool Runnable()
		{
			if (go != null && go.activeInHierarchy && !destroyed) return true;
			Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive");
			return false;
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }

		public void StopCoroutine(string methodName) { Coroutine.StopWhere(this, c => c.methodName == methodName); }

		public void StopAllCoroutines() { Coroutine.StopWhere(this, c => true); }
	}
}
