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

		internal override void Describe(StringBuilder sb)
		{
			if (enabled && (color.r != 1f || color.g != 1f || color.b != 1f || color.a != 1f))
				sb.Append(" color=(").Append(Num(color.r)).Append(',').Append(Num(color.g)).Append(',')
					.Append(Num(color.b)).Append(',').Append(Num(color.a)).Append(')');
		}
	}
}
