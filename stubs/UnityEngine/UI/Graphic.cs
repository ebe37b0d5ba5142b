// Stand-in for UnityEngine.UI.Graphic (a coloured UI element).
using System.Globalization;
using System.Text;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;

		public Material material { get; set; }

		internal static string Num(float v)
		{
			return v.ToString("0.##", CultureInfo.InvariantCulture);
		}

		internal static string Num(Color c)
		{
			return "(" + Num(c.r) + "," + Num(c.g) + "," + Num(c.b) + "," + Num(c.a) + ")";
		}

		// The text a label shows on the screen print (none for other graphics).
		internal virtual string Label { get { return null; } }

		internal override void Describe(StringBuilder sb)
		{
			if (enabled && !string.IsNullOrEmpty(Label))
				sb.Append(" \"").Append(Label.Replace("\n", "\\n")).Append('"');
			if (enabled && (color.r != 1f || color.g != 1f || color.b != 1f || color.a != 1f))
				sb.Append(" color=").Append(Num(color));
		}
	}
}
