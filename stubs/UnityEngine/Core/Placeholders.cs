// Stand-in for scene and prefab contents: blank placeholders for the serialized fields a scene would fill.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		const int MaxDepth = 3, MaxObjects = 400;
		static int budget;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();

		internal static GameObject Create(string name, Transform parent, bool template, Type[] types)
		{
			budget = MaxObjects;
			GameObject g = new GameObject(name, true, true);
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			foreach (Type t in types) AddSilently(g, t);
			Fill(g, 0);
			// An object created under a prefab's object belongs to the prefab.
			if (!template && (parent == null || !parent.gameObject.isTemplate)) MarkScene(g, parent == null);
			return g;
		}

		static void MarkScene(GameObject g, bool root)
		{
			g.isTemplate = false;
			if (root) World.AddRoot(g.transform);
			foreach (Transform c in g.transform.children) if (c.gameObject.isTemplate && !c.gameObject.keepTemplate) MarkScene(c.gameObject, false);
		}

		static Component AddSilently(GameObject g, Type type)
		{
			if (type == typeof(Transform) || type == typeof(RectTransform)) return g.transform;
			foreach (Type req in Lifecycle.RequiredTypes(type))
				if (g.GetComponent(req) == null) AddSilently(g, req);
			Type ct = Concrete(type);
			if (ct == null) return null;
			Component c = (Component)Activator.CreateInstance(ct);
			g.AddComponentSilently(c);
			return c;
		}

		static Type Concrete(Type type)
		{
			if (!type.IsAbstract) return type;
			if (!concrete.TryGetValue(type, out Type found))
			{
				found = type.Assembly.GetTypes().Where(t => !t.IsAbstract && type.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
					.OrderBy(t => t.FullName, StringComparer.Ordinal).FirstOrDefault();
				concrete[type] = found;
			}
			return found;
		}

		static void Fill(GameObject g, int depth)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour) FillObject(c, g, depth, 0);
		}

		static void FillObject(object target, GameObject owner, int depth, int nesting)
		{
			for (Type k = target.GetType(); k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Fields))
				{
					if (!Cloner.Serialized(f) || (object)f.GetValue(target) != null) continue;
					object value = Make(f.FieldType, f.Name, owner, depth, nesting);
					if (value != null) f.SetValue(target, value);
				}
		}

		static object Make(Type type, string name, GameObject owner, int depth, int nesting)
		{
			if (type == typeof(string)) return "";
			if (type.IsArray) return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			// A GameObject or component field gets a new placeholder object, within the depth and
			// object limits, whereas in a Unity scene an unassigned reference of this kind stays
			// null.
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (depth >= MaxDepth || budget-- <= 0) return null;
				bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
				GameObject child = new GameObject(name, true, true);
				child.keepTemplate = prefab;
				if (!prefab) { child.transform.parentT = owner.transform; owner.transform.children.Add(child.transform); }
				if (type == typeof(GameObject)) return child;
				Component c = AddSilently(child, type);
				Fill(child, depth + 1);
				return c;
			}
			// An asset field gets a fresh blank instance named after the field, whereas Unity
			// leaves an unassigned asset reference null.
			if (typeof(Object).IsAssignableFrom(type))
			{
				Type ct = Concrete(type);
				if (ct == null || ct.GetConstructor(Type.EmptyTypes) == null) return null;
				Object asset = (Object)Activator.CreateInstance(ct);
				asset.name = name;
				return asset;
			}
			if (type.IsClass && type.IsSerializable && !type.IsAbstract && nesting < 5 && type.Namespace?.StartsWith("System") != true
				&& type.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(type) && !typeof(IEnumerable).IsAssignableFrom(type))
			{
				object o = Activator.CreateInstance(type);
				FillObject(o, owner, depth, nesting + 1);
				return o;
			}
			return null;
		}
	}
}
