using UnityEngine;
using UnityEngine.EventSystems;

public class PZGameGridCell : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
	public PZGameBlock block;
	public int gridColumn;
	public int gridRow;

	Vector2 dragStart;

	public void OnBeginDrag(PointerEventData eventData)
	{
		dragStart = eventData.position;
	}

	public void OnDrag(PointerEventData eventData)
	{
	}

	// A tap picks this cell as a target of the ability being fired.
	public void OnPointerClick(PointerEventData eventData)
	{
		if (AbilityScriptRunner.HasInstance)
			AbilityScriptRunner.Instance.OnCellTapped(this);
	}

	// A drag swaps this cell's gem with the neighbour it points at.
	public void OnEndDrag(PointerEventData eventData)
	{
		float dx = eventData.position.x - dragStart.x, dy = eventData.position.y - dragStart.y;
		if (dx == 0f && dy == 0f)
			return;
		bool horizontal = Mathf.Abs(dx) >= Mathf.Abs(dy);
		PZGameGridCell target = PZGameBoard.Instance.GetGridCell(gridColumn + (horizontal ? (dx > 0f ? 1 : -1) : 0), gridRow + (horizontal ? 0 : (dy > 0f ? 1 : -1)));
		if (target != null)
			PZGame.Instance.SwapByPlayer(this, target);
	}
}
