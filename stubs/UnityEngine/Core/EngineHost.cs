// Stand-in for the engine's player: world reset, frame loop, scene objects, prefab table, the screen print.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static bool QuitRequested { get; set; }

		public static IReadOnlyList<string> Log { get { return World.log; } }

		public static void Reset()
		{
			World.Reset();
			Resources.Reset();
			Input.Reset();
			QuitRequested = false;
		}

		public static void Step() { World.Frame(); }

		// The key counts as pressed down during the next frame.
		public static void PressKey(KeyCode key) { Input.Press(key); }

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) World.Frame(); }

		public static void RunSeconds(float seconds)
		{
			double end = World.time + seconds - 1e-6;
			while (World.time < end) World.Frame();
		}

		public static bool RunUntil(Func<bool> cond, float maxSeconds)
		{
			double end = World.time + maxSeconds - 1e-6;
			while (!cond())
			{
				if (World.time >= end) return false;
				World.Frame();
			}
			return true;
		}

		public static void LoadScene(Action build)
		{
			World.loading = true;
			try { build(); }
			finally { World.FinishLoading(); }
		}

		public static GameObject CreateSceneObject(string name, Transform parent, params Type[] components)
		{
			GameObject g = Placeholders.Create(name, parent, false, components);
			if (g.activeInHierarchy) Lifecycle.ActivityChanged(g, true);
			return g;
		}

		public static GameObject RegisterPrefab(string name, params Type[] components)
		{
			return Resources.prefabs[name] = Placeholders.Create(name, null, true, components);
		}

		public static GameObject FindActiveByNameOrPath(string nameOrPath)
		{
			List<GameObject> all = World.FindAllActive(nameOrPath);
			return all.Count > 0 ? all[all.Count - 1] : null;
		}

		public static string PrintScreen(Transform root = null)
		{
			StringBuilder sb = new StringBuilder();
			if (root != null) Print(root, 0, sb);
			else foreach (Transform t in World.roots.ToArray()) Print(t, 0, sb);
			return sb.ToString();
		}

		static void Print(Transform t, int level, StringBuilder sb)
		{
			GameObject g = t.gameObject;
			if (g.destroyed || !g.activeSelfFlag) return;
			sb.Append(' ', level * 2).Append(g.name);
			foreach (Component c in g.components) if (!c.destroyed) c.Describe(sb);
			sb.Append('\n');
			foreach (Transform child in t.children) Print(child, level + 1, sb);
		}
	}
}
