// Stand-in for UnityEngine.Material (keeps the colours and texture offsets set on it).
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		// A blank material has only the properties that have been set on it.
		public bool HasProperty(string name)
		{
			return colors.ContainsKey(name) || offsets.ContainsKey(name);
		}

		public Color GetColor(string name)
		{
			Color c;
			colors.TryGetValue(name, out c);
			return c;
		}

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			offsets[name] = value;
		}

		public Vector2 mainTextureOffset
		{
			get
			{
				Vector2 v;
				offsets.TryGetValue("_MainTex", out v);
				return v;
			}
			set { SetTextureOffset("_MainTex", value); }
		}

		// The colours and texture offsets set on it, as the screen print shows them.
		internal void Describe(StringBuilder sb)
		{
			foreach (var c in colors)
				sb.Append(' ').Append(c.Key).Append('=').Append(Graphic.Num(c.Value));
			foreach (var o in offsets)
				sb.Append(' ').Append(o.Key).Append(" offset=(").Append(Graphic.Num(o.Value.x)).Append(',').Append(Graphic.Num(o.Value.y)).Append(')');
		}

		internal Material Copy()
		{
			var m = new Material { name = name + " (Instance)" };
			m.colors = new Dictionary<string, Color>(colors);
			m.offsets = new Dictionary<string, Vector2>(offsets);
			return m;
		}
	}
}
