/*
 * Splits a horizontal ScrollRect into pages, one per active child of its content, and keeps a row
 * of pips in step with the current page. Init counts the pages, jumps to a start page and rebuilds
 * the pips. Dragging updates the pips as the view moves, and releasing snaps to a page with an
 * iTween value tween.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ScrollRect))]
public class BattleCharInfoPopupScroller : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
	[SerializeField]
	Transform scrollPipGrid;
	[SerializeField]
	GameObject scrollPip;

	[SerializeField]
	float scrollSnapTime = 0.25f;

	ScrollRect scrollRect;
	/// <summary>
	/// Stays -1 until Init first counts the pages.
	/// </summary>
	int pageCount = -1;
	int currentPageIndex;
	List<BattleCharInfoPopupPip> pips = new List<BattleCharInfoPopupPip>();

	public void Awake()
	{
		scrollRect = GetComponent<ScrollRect>();
	}

	public void Init(int startPage = 0)
	{
		CancelTween();
		OnSnapUpdate(0.0f);

		CalculatePageCount();
		currentPageIndex = Mathf.Clamp(startPage, 0, pageCount - 1);

		if (scrollRect != null)
		{
			// For example, page 2 of 4 gives a normalized position of 2/3; a single page stays at
			// 0.
			scrollRect.horizontalNormalizedPosition = pageCount > 1 ? (float)currentPageIndex / (pageCount - 1) : 0.0f;
		}

		if (scrollPipGrid != null)
		{
			for (int i = 0; i < pageCount; ++i)
			{
				BattleCharInfoPopupPip pip;
				if (i >= pips.Count)
				{
					var newPip = scrollPipGrid.InstantiateAsChild(scrollPip);
					newPip.SetActive(true);
					pip = newPip.GetComponent<BattleCharInfoPopupPip>();
					pips.Add(pip);
				}
				else
				{
					pip = pips[i];
				}

				pip.Populate(i == currentPageIndex);
			}

			for (int i = pips.Count - 1; i >= pageCount; i--)
			{
				var pip = pips[i];
				Destroy(pip.gameObject);
				pips.RemoveAt(i);
			}
		}
	}

	#region IBeginDragHandler, IEndDragHandler, IDragHandler

	public void OnBeginDrag(PointerEventData data)
	{
		CancelTween();
	}

	public void OnDrag(PointerEventData data)
	{
		var position = GetScrollIndex();
		UpdateScrollPips(position);
	}

	public void OnEndDrag(PointerEventData data)
	{
		SnapPosition();
	}

	float GetScrollIndex()
	{
		// Turns the normalized position into a fractional page, so 0.5 with 3 pages gives 1.0.
		return scrollRect.horizontalNormalizedPosition * (pageCount - 1);
	}

	void SnapPosition()
	{
		if (scrollRect == null || pageCount < 1)
		{
			return;
		}

		var currentPosition = scrollRect.horizontalNormalizedPosition;
		if (currentPosition < 0.0f || currentPosition > 1.0f)
		{
			// we're looping, so skip the "snapping" step
			return;
		}

		var position = GetScrollIndex();
		// A positive horizontal velocity rounds down, a negative one rounds up and no motion
		// rounds to the nearest page, so a release at 1.4 moving positive snaps to page 1.
		if (scrollRect.velocity.x > 0.0f)
		{
			position = Mathf.Floor(position);
		}
		else if (scrollRect.velocity.x < 0.0f)
		{
			position = Mathf.Ceil(position);
		}
		else
		{
			position = Mathf.Round(position);
		}

		scrollRect.velocity = Vector2.zero;
		UpdateScrollPips(position);

		var normalizedPosition = pageCount > 1 ? position / (pageCount - 1) : 0.0f;
		if (scrollSnapTime <= 0.0f)
		{
			scrollRect.horizontalNormalizedPosition = normalizedPosition;
		}
		else
		{
			// iTween calls OnSnapUpdate by name on each frame, so renaming that method stops the
			// snap animation.
			iTween.ValueTo(
				gameObject,
				iTween.Hash(
					"from", currentPosition,
					"to", normalizedPosition,
					"time", scrollSnapTime,
					"onupdate", "OnSnapUpdate",
					"easeType", iTween.EaseType.easeOutCirc));
		}
	}

	void CancelTween()
	{
		iTween.Stop(gameObject);
	}

	void OnSnapUpdate(float value)
	{
		scrollRect.horizontalNormalizedPosition = value;
	}

	#endregion Events

	void CalculatePageCount()
	{
		// The pages are the content's children; inactive ones are excluded so pips and snap points
		// match the visible pages.
		pageCount = scrollRect.content.childCount;

		// HACK for hiding the empty tab
		for (int i = pageCount - 1; i >= 0; --i)
		{
			if (scrollRect.content.GetChild(i).gameObject.activeSelf == false)
			{
				--pageCount;
			}
		}
	}

	void UpdateScrollPips(float position)
	{
		if (pips.Count <= 0)
		{
			return;
		}

		// The position is rounded and clamped to the pip range, so 1.6 lights pip 2.
		var pageIndex = Mathf.Max(0, Mathf.Min(pips.Count - 1, Mathf.RoundToInt(position)));
		if (currentPageIndex != pageIndex)
		{
			pips[currentPageIndex].Populate(false);
			currentPageIndex = pageIndex;
			pips[currentPageIndex].Populate(true);
		}
	}
}
