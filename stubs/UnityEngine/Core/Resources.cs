// Stand-in for UnityEngine.Resources (text assets from the Resources folder, blank prefabs and art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, Type> prefabConstants;

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			if (loaded.TryGetValue(key, out Object cached) && cached != null) return cached;
			Object found = Find(path, systemTypeInstance);
			if (found == null) Debug.LogWarning("Resources.Load: nothing at " + path);
			else loaded[key] = found;
			return found;
		}

		static Object Find(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				foreach (string ext in new[] { "", ".json", ".txt", ".bytes" })
					if (File.Exists(basePath + ext))
						return new TextAsset { name = name, content = File.ReadAllText(basePath + ext) };
			}
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				// Prefabs here are blank placeholders built for component types with a static
				// prefabName or PREFAB_NAME string, tried by full path and then by last name, not
				// assets saved at that path as in Unity.
				GameObject prefab = Prefab(path) ?? Prefab(name);
				if (prefab == null) return null;
				return type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
			}
			// Other concrete types with a parameterless constructor get a fresh blank asset here,
			// while Unity returns null when no such asset exists.
			if (type.IsAbstract || type == typeof(TextAsset) || type.GetConstructor(Type.EmptyTypes) == null) return null;
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}

		internal static GameObject Prefab(string name)
		{
			if (prefabs.TryGetValue(name, out GameObject g)) return g;
			if (!Constants().TryGetValue(name, out Type type)) return null;
			return prefabs[name] = Placeholders.Create(name, null, true, new[] { type });
		}

		static Dictionary<string, Type> Constants()
		{
			if (prefabConstants != null) return prefabConstants;
			prefabConstants = new Dictionary<string, Type>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic || a.FullName.StartsWith("System") || a.FullName.StartsWith("Microsoft")) continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters) continue;
					foreach (string field in new[] { "prefabName", "PREFAB_NAME" })
					{
						FieldInfo f = t.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
						if (f != null && f.FieldType == typeof(string) && f.GetValue(null) is string value && value.Length > 0 && !prefabConstants.ContainsKey(value))
							prefabConstants[value] = t;
					}
				}
			}
			return prefabConstants;
		}

		internal static void Reset()
		{
			loaded.Clear();
			prefabs.Clear();
			prefabConstants = null;
		}
	}
}
