// Stand-in for UnityEngine.UI.InputField (an editable text box).
using System.Text;

namespace UnityEngine.UI
{
	public class InputField : MonoBehaviour
	{
		public delegate char OnValidateInput(string text, int charIndex, char addedChar);

		public OnValidateInput onValidateInput;

		public string text { get; set; } = "";

		internal override void Describe(StringBuilder sb)
		{
			if (enabled)
				sb.Append(" input \"").Append(text).Append('"');
		}
	}
}
