// Stand-in for UnityEngine.EventSystems.PointerEventData (where a touch is and how far it moved).
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 delta;
	}
}
