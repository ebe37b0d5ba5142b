// Stand-in for UnityEngine.UI.LayoutElement (size wishes of one element to its layout).
namespace UnityEngine.UI
{
	public class LayoutElement : MonoBehaviour
	{
		public float minHeight { get; set; } = -1f;
		public float preferredWidth { get; set; } = -1f;
	}
}
