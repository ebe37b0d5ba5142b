// Stand-in for UnityEngine.UI.VerticalLayoutGroup (stacks its children top to bottom).
namespace UnityEngine.UI
{
	public class VerticalLayoutGroup : MonoBehaviour
	{
	}
}
