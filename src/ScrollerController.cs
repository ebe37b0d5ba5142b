/*
 * Lays out the data as a vertical list, sized by each item's prefab height: Layout walks the items
 * from top to bottom from the scroll position, activating cells that enter the view and pooling
 * those that leave it. LateUpdate redoes the layout whenever the scroll position or top padding
 * has changed since the last one.
 */
using System.Collections.Generic;
using UnityEngine;

// Shows a data array in its scroller: only the cells in view are active, and cells that leave the
// view go back to a pool to be reused for other data.
public abstract class ScrollerController : MonoBehaviour
{
	public RecyclingScroller myScroller;

	ScrollerDataBase[] data = new ScrollerDataBase[0];
	readonly Dictionary<int, GameObject> activeCells = new Dictionary<int, GameObject>();
	readonly Dictionary<GameObject, GameObject> prefabOfCell = new Dictionary<GameObject, GameObject>();
	readonly List<GameObject> pool = new List<GameObject>();
	float laidOutPosition = -1f;
	int laidOutPadding = -1;

	public void SetData(ScrollerDataBase[] newData)
	{
		// New data does not rebuild cells by itself; call Reset afterwards so that the cell
		// heights and active cells match it.
		data = newData;
	}

	public IEnumerable<ScrollerDataBase> GetData()
	{
		return data;
	}

	// Returns every cell to the pool and lays out the data again, keeping the scroll position
	// (within the new size) or going back to the top.
	public void Reset(bool keepPosition)
	{
		foreach (GameObject cell in activeCells.Values)
			Recycle(cell);
		activeCells.Clear();
		List<float> heights = new List<float>();
		foreach (ScrollerDataBase item in data)
			heights.Add(((RectTransform)GetCellPrefab(item).transform).rect.height);
		myScroller.SetCellHeights(heights);
		myScroller.ScrollPosition = keepPosition ? myScroller.ScrollPosition : 0f;
		Layout();
	}

	public GameObject[] GetActiveCells()
	{
		return new List<GameObject>(activeCells.Values).ToArray();
	}

	public float GetScrollerPos()
	{
		return myScroller.ScrollPosition;
	}

	public void ScrollToPosition(float position)
	{
		myScroller.ScrollPosition = position;
		Layout();
	}

	protected abstract GameObject GetCellPrefab(ScrollerDataBase item);

	protected abstract void PopulateCell(GameObject cell, ScrollerDataBase item);

	protected virtual void OnReachedTop()
	{
	}

	void LateUpdate()
	{
		if (myScroller.ScrollPosition != laidOutPosition || myScroller.mPaddingResource.top != laidOutPadding)
			Layout();
	}

	void Layout()
	{
		float position = myScroller.ScrollPosition;
		// OnReachedTop fires only on the layout that moves from below the top to the top, not on
		// every layout at 0.
		bool arrivedAtTop = position <= 0f && laidOutPosition > 0f;
		laidOutPosition = position;
		laidOutPadding = myScroller.mPaddingResource.top;
		float view = myScroller.ViewHeight;
		// y is each cell's top relative to the view's top: with padding 10 and scroll 50, the
		// first cell starts at -40, so a 30-high cell ends at -10 and is out of view.
		float y = laidOutPadding - position;
		int sibling = 0;
		for (int i = 0; i < data.Length; i++)
		{
			GameObject prefab = GetCellPrefab(data[i]);
			float height = ((RectTransform)prefab.transform).rect.height;
			bool visible = y + height > 0f && y < view;
			GameObject cell;
			bool shown = activeCells.TryGetValue(i, out cell);
			if (visible && !shown)
			{
				// Cells are populated only when they come into view.
				activeCells[i] = cell = TakeCell(prefab);
				PopulateCell(cell, data[i]);
			}
			else if (!visible && shown)
			{
				Recycle(cell);
				activeCells.Remove(i);
			}
			if (visible)
			{
				cell.transform.localPosition = new Vector3(0f, -y, 0f);
				// Among the visible cells, sibling order follows data order.
				cell.transform.SetSiblingIndex(sibling++);
			}
			y += height;
		}
		if (arrivedAtTop)
			OnReachedTop();
	}

	GameObject TakeCell(GameObject prefab)
	{
		// A pooled cell is reused only for the same prefab, so items with different prefabs never
		// share cells.
		GameObject cell = pool.Find(c => prefabOfCell[c] == prefab);
		if (cell != null)
			pool.Remove(cell);
		else
		{
			cell = myScroller.GetContainer.InstantiateAsChild(prefab);
			prefabOfCell[cell] = prefab;
		}
		cell.SetActive(true);
		return cell;
	}

	void Recycle(GameObject cell)
	{
		cell.SetActive(false);
		pool.Add(cell);
	}
}
