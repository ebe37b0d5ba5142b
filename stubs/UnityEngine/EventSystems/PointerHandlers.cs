// Stand-in for the pointer and drag handler interfaces of UnityEngine.EventSystems.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Unlike Unity's, these interfaces don't extend IEventSystemHandler.
	/// </summary>
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
