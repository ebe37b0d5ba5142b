// Stand-in for UnityEngine.Object (engine object base: name, Instantiate, Destroy, null semantics).
using System;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;
		internal bool destroyQueued;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public override bool Equals(object other) { return other == null ? destroyed : ReferenceEquals(this, other); }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		/// <summary>
		/// Gives only the name here, whereas Unity's ToString adds the type in parentheses after
		/// it.
		/// </summary>
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }

		// The first object of that type in the active scene hierarchy.
		public static T FindObjectOfType<T>() where T : Object
		{
			// Only components are searched, so asking for GameObject finds nothing in this stub,
			// whereas Unity also returns active GameObjects.
			foreach (Transform root in World.roots.ToArray())
				foreach (Component c in root.gameObject.GetComponentsInChildren<Component>())
					if (c is T found) return found;
			return null;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj == null || obj.destroyQueued) return;
			if (t <= 0f) obj.destroyQueued = true;
			World.QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null) return;
			World.DestroyNow(obj);
		}
	}
}
