// Stand-in for the touch screen: typed commands (tap, drag, wait, show, quit) turned into pointer events.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public static class TouchInput
	{
		// Handles one typed line; returns false once the run should end.
		public static bool Execute(string line, TextWriter output)
		{
			var words = new List<string>();
			foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
				words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
			if (words.Count == 0 || words[0].StartsWith("#"))
				return true;
			string rest = words.Count < 2 ? null : line.Contains("\"") ? words[1] : line.Trim().Substring(words[0].Length).Trim();
			switch (words[0])
			{
				case "tap":
					Tap(Find(rest, output), output);
					break;
				case "drag":
					if (words.Count != 3)
						output.WriteLine("usage: drag FROM TO");
					else
						Drag(Find(words[1], output), Find(words[2], output), output);
					break;
				case "wait":
					float seconds;
					if (rest != null && float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
						EngineHost.RunSeconds(seconds);
					else
						output.WriteLine("usage: wait SECONDS");
					break;
				case "show":
					if (rest == null)
						output.Write(EngineHost.PrintScreen());
					else
					{
						GameObject shown = Find(rest, output);
						if (shown != null)
							output.Write(EngineHost.PrintScreen(shown.transform));
					}
					break;
				case "quit":
					EngineHost.QuitRequested = true;
					break;
				default:
					output.WriteLine("unknown command: " + words[0] + " (tap NAME, drag FROM TO, wait SECONDS, show [NAME], quit)");
					break;
			}
			return !EngineHost.QuitRequested;
		}

		static GameObject Find(string name, TextWriter output)
		{
			if (string.IsNullOrEmpty(name))
			{
				output.WriteLine("a name is needed");
				return null;
			}
			GameObject found = EngineHost.FindActiveByNameOrPath(name);
			if (found == null)
				output.WriteLine("no active object named " + name);
			return found;
		}

		static void Tap(GameObject target, TextWriter output)
		{
			if (target == null)
				return;
			// One receiver is chosen for all three events, with no raycast, whereas Unity bubbles
			// each event to its own nearest handler.
			GameObject receiver = FirstWith<IPointerClickHandler, IPointerDownHandler, IPointerUpHandler>(target);
			if (receiver == null)
			{
				output.WriteLine("nothing to tap on " + target.name);
				return;
			}
			foreach (Button button in Handlers<Button>(receiver))
				if (!button.interactable)
					output.WriteLine(receiver.name + " is not interactable");
			var data = new PointerEventData { position = Position(receiver) };
			foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(receiver))
				h.OnPointerDown(data);
			foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(receiver))
				h.OnPointerUp(data);
			foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(receiver))
				h.OnPointerClick(data);
		}

		static void Drag(GameObject from, GameObject to, TextWriter output)
		{
			if (from == null || to == null)
				return;
			GameObject receiver = FirstWith<IBeginDragHandler, IDragHandler, IEndDragHandler>(from);
			if (receiver == null)
			{
				output.WriteLine("nothing to drag on " + from.name);
				return;
			}
			// Positions are the world x and y of the transforms, not screen pixels, and the drag
			// comes as one move carrying the whole delta, not one OnDrag per pointer move as in
			// Unity.
			Vector2 start = Position(from);
			Vector2 end = Position(to);
			var data = new PointerEventData { position = start, delta = Vector2.zero };
			foreach (IBeginDragHandler h in Handlers<IBeginDragHandler>(receiver))
				h.OnBeginDrag(data);
			data.position = end;
			data.delta = new Vector2(end.x - start.x, end.y - start.y);
			foreach (IDragHandler h in Handlers<IDragHandler>(receiver))
				h.OnDrag(data);
			data.delta = Vector2.zero;
			foreach (IEndDragHandler h in Handlers<IEndDragHandler>(receiver))
				h.OnEndDrag(data);
		}

		static Vector2 Position(GameObject go)
		{
			Vector3 p = go.transform.position;
			return new Vector2(p.x, p.y);
		}

		// The object itself or its nearest ancestor with an enabled handler of one of the three kinds.
		static GameObject FirstWith<A, B, C>(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (Handlers<A>(t.gameObject).Count + Handlers<B>(t.gameObject).Count + Handlers<C>(t.gameObject).Count > 0)
					return t.gameObject;
			return null;
		}

		static List<T> Handlers<T>(GameObject go)
		{
			var list = new List<T>();
			foreach (T h in go.GetComponents<T>())
				if (!(h is Behaviour b && !b.enabled))
					list.Add(h);
			return list;
		}
	}
}
