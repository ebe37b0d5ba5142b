// Stand-in for the engine's script lifecycle (Awake, OnEnable, OnDisable, messages by reflection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) { found = m; break; }
				if (found != null) break;
			}
			methods[(type, name)] = found;
			return found;
		}

		internal static void Send(Component c, string message)
		{
			if (!(c is Behaviour)) return;
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m == null) return;
			object result;
			try { result = m.Invoke(c, null); }
			catch (TargetInvocationException e) { World.ReportException(e.InnerException ?? e); return; }
			// A message that returns an enumerator is started as a coroutine whatever its name, so
			// Awake, OnEnable and OnDisable run that way too here, whereas Unity does this for
			// Start but not for Awake or OnEnable.
			if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
		}

		internal static void ComeAlive(Component c)
		{
			if (!(c is Behaviour b) || b.destroyed || !b.go.activeInHierarchy) return;
			if (World.loading) { World.loadingPending.Add(b); return; }
			if (!b.awoken)
			{
				b.awoken = true;
				if (b is MonoBehaviour mb) World.scripts.Add(mb);
				Send(b, "Awake");
			}
			if (b.enabledFlag && !b.onEnabled && !b.destroyed && b.go.activeInHierarchy) { b.onEnabled = true; Send(b, "OnEnable"); }
		}

		internal static void SetEnabledState(Behaviour b, bool on)
		{
			if (on && !b.onEnabled) { b.onEnabled = true; Send(b, "OnEnable"); }
			else if (!on && b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
		}

		internal static void ActivityChanged(GameObject g, bool now)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (now) ComeAlive(c);
				else if (c is Behaviour b)
				{
					if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
					if (b is MonoBehaviour mb) mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in g.transform.children.ToArray())
				if (child.gameObject.activeSelfFlag && !child.destroyed) ActivityChanged(child.gameObject, now);
		}

		internal static IEnumerable<Type> RequiredTypes(Type type)
		{
			foreach (RequireComponent a in type.GetCustomAttributes(typeof(RequireComponent), true))
				yield return a.requiredType;
		}
	}
}
