// Stand-in for the engine's scene and player loop (objects, clock, frame phases, end-of-frame destruction).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class World
	{
		/// <summary>
		/// Each frame advances time by a fixed 1/30 s, and time is frameCount times this step,
		/// unlike Unity's measured frame times.
		/// </summary>
		internal const double FrameStep = 1.0 / 30.0;
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
		internal static readonly List<Behaviour> loadingPending = new List<Behaviour>();
		internal static readonly List<string> log = new List<string>();
		internal static bool loading;
		internal static long frameCount;
		internal static double time;

		internal static void Reset()
		{
			foreach (Transform t in roots.ToArray()) MarkDestroyed(t.gameObject);
			roots.Clear();
			scripts.Clear();
			pendingDestroy.Clear();
			loadingPending.Clear();
			Coroutine.running.Clear();
			log.Clear();
			loading = false;
			frameCount = 0;
			time = 0;
		}

		internal static void AddRoot(Transform t) { roots.Add(t); }

		internal static void ReportException(Exception e)
		{
			string text = "Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			log.Add(text);
			Console.Error.WriteLine(text);
		}

		/// <summary>
		/// No FixedUpdate, physics or rendering phase runs here, unlike Unity's player loop.
		/// </summary>
		internal static void Frame()
		{
			frameCount++;
			time = frameCount * FrameStep;
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Lifecycle.Send(mb, "Start"); }
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (mb.started && mb.isActiveAndEnabled) Lifecycle.Send(mb, "Update");
			Coroutine.RunPhase(false);
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (mb.started && mb.isActiveAndEnabled) Lifecycle.Send(mb, "LateUpdate");
			Coroutine.RunPhase(true);
			ProcessDestroys();
		}

		internal static void QueueDestroy(Object obj, double due) { pendingDestroy.Add((obj, due)); }

		static void ProcessDestroys()
		{
			while (true)
			{
				int i = pendingDestroy.FindIndex(p => p.due <= time + 1e-6);
				if (i < 0) return;
				Object obj = pendingDestroy[i].obj;
				pendingDestroy.RemoveAt(i);
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				List<GameObject> all = new List<GameObject>();
				Collect(g, all);
				foreach (GameObject o in all)
					foreach (Component c in o.components.ToArray())
						if (c is Behaviour b && b.onEnabled) { b.onEnabled = false; Lifecycle.Send(b, "OnDisable"); }
				foreach (GameObject o in all)
					foreach (Component c in o.components.ToArray())
						if (c is Behaviour b && b.awoken && !b.destroyed) Lifecycle.Send(b, "OnDestroy");
				if (g.transform.parentT != null || roots.Contains(g.transform)) g.transform.Siblings.Remove(g.transform);
				g.transform.parentT = null;
				MarkDestroyed(g);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform is silently ignored here, while Unity refuses it with an
				// error message.
				if (c is Transform) return;
				if (c is Behaviour b)
				{
					if (b.onEnabled) { b.onEnabled = false; Lifecycle.Send(b, "OnDisable"); }
					if (b.awoken) Lifecycle.Send(b, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
				MarkComponent(c);
			}
			else obj.destroyed = true;
		}

		static void Collect(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (Transform t in g.transform.children) Collect(t.gameObject, all);
		}

		static void MarkDestroyed(GameObject g)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(g, all);
			foreach (GameObject o in all)
			{
				foreach (Component c in o.components) MarkComponent(c);
				o.destroyed = true;
			}
		}

		static void MarkComponent(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				scripts.Remove(mb);
				Coroutine.StopWhere(mb, x => true);
			}
		}

		internal static void FinishLoading()
		{
			loading = false;
			Behaviour[] pending = loadingPending.ToArray();
			loadingPending.Clear();
			foreach (Behaviour b in pending) Lifecycle.ComeAlive(b);
		}

		internal static List<GameObject> FindAllActive(string nameOrPath)
		{
			string[] parts = nameOrPath.Split('/');
			List<GameObject> found = new List<GameObject>();
			foreach (Transform r in roots.ToArray()) Search(r, parts, found);
			return found;
		}

		static void Search(Transform t, string[] parts, List<GameObject> found)
		{
			if (!t.gameObject.activeSelfFlag || t.destroyed) return;
			if (t.gameObject.name == parts[parts.Length - 1] && PathMatches(t, parts)) found.Add(t.gameObject);
			foreach (Transform c in t.children) Search(c, parts, found);
		}

		static bool PathMatches(Transform t, string[] parts)
		{
			for (int i = parts.Length - 2; i >= 0; i--)
			{
				t = t.parentT;
				if (t == null || t.gameObject.name != parts[i]) return false;
			}
			return true;
		}
	}
}
