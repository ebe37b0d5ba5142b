// Stand-in for UnityEngine.Component (a part of a GameObject; forwards the GetComponent family).
using System;
using System.Text;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } internal set { go = value; } }

		public Transform transform { get { return go == null ? null : go.transform; } }

		public override string name { get { return go == null ? base.name : go.name; } set { if (go != null) go.name = value; else base.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		public Component GetComponent(Type type) { return go.GetComponent(type); }

		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		internal virtual void Describe(StringBuilder sb) { }
	}
}
