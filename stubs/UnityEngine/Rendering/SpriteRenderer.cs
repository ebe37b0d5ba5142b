// Stand-in for UnityEngine.SpriteRenderer (keeps its colour and reports it on the screen print).
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;

		internal override void Describe(StringBuilder sb)
		{
			base.Describe(sb);
			if (color.r == 1f && color.g == 1f && color.b == 1f && color.a == 1f)
				return;
			sb.Append(string.Format(CultureInfo.InvariantCulture, " color=({0:0.##},{1:0.##},{2:0.##},{3:0.##})", color.r, color.g, color.b, color.a));
		}
	}
}
