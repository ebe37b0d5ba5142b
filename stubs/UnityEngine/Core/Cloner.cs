// Stand-in for the engine's Instantiate: copies a hierarchy, its components and their serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType());
				// Every field is copied for an object that is neither a GameObject nor a
				// component, including fields that are not serialized, whereas Unity's Instantiate
				// copies only serialized data.
				CopyFields(original, copy, map, true);
				copy.destroyed = copy.destroyQueued = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject root = Build(source, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component c) CopyComponent(c, (Component)pair.Value, map);
			foreach (object o in map.Values)
				if (o is GameObject g) g.isTemplate = false;
			root.name = source.name + "(Clone)";
			Transform rt = root.transform;
			if (parent != null) { rt.parentT = parent; parent.children.Add(rt); }
			else World.AddRoot(rt);
			if (root.activeInHierarchy) Lifecycle.ActivityChanged(root, true);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject Build(GameObject source, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(source.name, source.transform is RectTransform, true);
			g.activeSelfFlag = source.activeSelfFlag;
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				g.AddComponentSilently(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				if (child.destroyed) continue;
				Transform ct = Build(child.gameObject, map).transform;
				ct.parentT = g.transform;
				g.transform.children.Add(ct);
			}
			return g;
		}

		static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Transform ft)
			{
				Transform tt = (Transform)to;
				tt.localPos = ft.localPos; tt.localRot = ft.localRot; tt.localScl = ft.localScl;
				if (ft is RectTransform fr && tt is RectTransform tr)
				{
					tr.anchorMinV = fr.anchorMinV; tr.anchorMaxV = fr.anchorMaxV; tr.pivotV = fr.pivotV; tr.sizeDeltaV = fr.sizeDeltaV;
				}
				return;
			}
			if (from is Behaviour fb) ((Behaviour)to).enabledFlag = fb.enabledFlag;
			CopyFields(from, to, map, false);
		}

		static bool IsCore(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, bool all)
		{
			for (Type k = from.GetType(); k != null && !IsCore(k); k = k.BaseType)
			{
				bool engine = all || k.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in k.GetFields(Fields))
				{
					if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && !Serialized(f)) continue;
					if (Copy(f.GetValue(from), map, engine, 0, out object value)) f.SetValue(to, value);
				}
			}
			if (all && from is Object fo) ((Object)to).name = fo.name;
		}

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static bool IsSystem(Type t)
		{
			return t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
		}

		static bool Copy(object v, Dictionary<object, object> map, bool engine, int depth, out object result)
		{
			result = v;
			if (v == null || v is string || v is Type) return true;
			if (v is Object o) { if (map.TryGetValue(o, out object m)) result = m; return true; }
			if (v is Delegate) return false;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum) return true;
			if (t.IsValueType)
			{
				if (IsSystem(t) || t.Assembly == typeof(Object).Assembly) return true;
				return CopyPlain(v, v, map, engine, depth, out result);
			}
			if (t.IsArray)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return engine;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				if (!typeof(Delegate).IsAssignableFrom(t.GetElementType()))
					for (int i = 0; i < a.Length; i++)
						if (Copy(a.GetValue(i), map, engine, depth + 1, out object e)) copy.SetValue(e, i);
				result = copy;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				if (!typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]))
					foreach (object item in (IList)v)
						copy.Add(Copy(item, map, engine, depth + 1, out object e) ? e : null);
				result = copy;
				return true;
			}
			if (engine && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v)
					if (Copy(e.Value, map, engine, depth + 1, out object ev)) copy[Copy(e.Key, map, engine, depth + 1, out object ek) ? ek : e.Key] = ev;
				result = copy;
				return true;
			}
			if (t.IsSerializable && !IsSystem(t) && depth < 10)
			{
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				return CopyPlain(v, copy, map, engine || t.Assembly == typeof(Object).Assembly, depth, out result);
			}
			return engine;
		}

		static bool CopyPlain(object from, object to, Dictionary<object, object> map, bool engine, int depth, out object result)
		{
			for (Type k = from.GetType(); k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Fields))
				{
					if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && !Serialized(f)) continue;
					if (Copy(f.GetValue(from), map, engine, depth + 1, out object value)) f.SetValue(to, value);
				}
			result = to;
			return true;
		}
	}
}
