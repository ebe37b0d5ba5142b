// Stand-in for UnityEngine.GameObject (activity, components, hierarchy access).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isTemplate, keepTemplate;
		Transform trans;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			Init(name, rect, false);
			foreach (Type t in components)
				if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
		}

		internal GameObject(string name, bool rect, bool template) { Init(name, rect, template); }

		void Init(string name, bool rect, bool template)
		{
			this.name = name;
			isTemplate = template;
			trans = rect ? new RectTransform() : new Transform();
			trans.gameObject = this;
			components.Add(trans);
			if (!template) World.AddRoot(trans);
		}

		public Transform transform { get { return trans; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				return !destroyed && !isTemplate && ActiveChain;
			}
		}

		internal bool ActiveChain
		{
			get
			{
				for (Transform t = trans; t != null; t = t.parentT)
					if (!t.gameObject.activeSelfFlag) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value || destroyed) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (was != now) Lifecycle.ActivityChanged(this, now);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (Type req in Lifecycle.RequiredTypes(type))
				if (GetComponent(req) == null && req != typeof(Transform) && req != typeof(RectTransform)) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Lifecycle.ComeAlive(c);
			return c;
		}

		internal void AddComponentSilently(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			List<Component> list = new List<Component>();
			Collect(trans, type, false, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			Collect(trans, typeof(T), includeInactive, list, false);
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++) result[i] = (T)(object)list[i];
			return result;
		}

		static void Collect(Transform t, Type type, bool includeInactive, List<Component> list, bool firstOnly)
		{
			if (!includeInactive && !t.gameObject.ActiveChain) return;
			foreach (Component c in t.gameObject.components)
				if (!c.destroyed && type.IsInstanceOfType(c)) { list.Add(c); if (firstOnly) return; }
			foreach (Transform child in t.children.ToArray())
			{
				Collect(child, type, includeInactive, list, firstOnly);
				if (firstOnly && list.Count > 0) return;
			}
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		internal Component GetComponentInParent(Type type)
		{
			for (Transform t = trans; t != null; t = t.parentT)
			{
				if (!t.gameObject.ActiveChain) continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
	}
}
