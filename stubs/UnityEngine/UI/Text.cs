// Stand-in for UnityEngine.UI.Text (a legacy UI label).
using System.Text;

namespace UnityEngine.UI
{
	public class Text : Graphic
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
