// Stand-in for TMPro.TextMeshProUGUI (a TextMeshPro label on the UI canvas).
namespace TMPro
{
	public class TextMeshProUGUI : TMP_Text
	{
	}
}
