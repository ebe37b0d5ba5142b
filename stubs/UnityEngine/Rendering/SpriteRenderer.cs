// Stand-in for UnityEngine.SpriteRenderer (keeps its colour and reports it on the screen print).
using System.Text;
using UnityEngine.UI;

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
			sb.Append(" color=").Append(Graphic.Num(color));
		}
	}
}
