/*
 * Subclasses TextMeshProUGUI inside the TMPro namespace and adds nothing.
 */
namespace TMPro
{
	public class LORNETIATextMeshProUGUI : TextMeshProUGUI
	{
	}
}
