// Stand-in for UnityEngine.UI.ScrollRect (a scrolling view; keeps its scroll position and speed).
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform viewport;

		public float horizontalNormalizedPosition { get; set; }
		public float verticalNormalizedPosition { get; set; }
		public Vector2 velocity { get; set; }
	}
}
