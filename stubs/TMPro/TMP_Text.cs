// Stand-in for TMPro.TMP_Text (TextMeshPro's label base).
using System.Text;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : Graphic
	{
		public string text { get; set; } = "";

		internal override void Describe(StringBuilder sb)
		{
			if (enabled && !string.IsNullOrEmpty(text))
				sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
			base.Describe(sb);
		}
	}
}
