// Stand-in for UnityEngine.UI.Text (a legacy UI label).
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text { get; set; } = "";

		internal override string Label { get { return text; } }
	}
}
