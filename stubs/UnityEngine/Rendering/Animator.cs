// Stand-in for UnityEngine.Animator (keeps the parameters the code sets and reports them back; nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) { parameters[name] = value; }

		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }

		public void SetInteger(string name, int value) { parameters[name] = value; }

		public void SetFloat(string name, float value) { parameters[name] = value; }

		// A trigger stays set until the state machine would consume it; with no clips it stays set.
		public void SetTrigger(string name) { parameters[name] = true; }
	}
}
