// Stand-in for TMPro.TMP_Text (TextMeshPro's label base).
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : Graphic
	{
		public string text { get; set; } = "";

		internal override string Label { get { return text; } }
	}
}
