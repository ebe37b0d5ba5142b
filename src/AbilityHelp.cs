/*
 * Singleton list of cells chosen for an ability; Contains does the lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityHelp : Singleton<AbilityHelp>
{
	public List<PZGameGridCell> SelectedGridCells = new List<PZGameGridCell>();

	public bool IsGridCellSelected(PZGameGridCell cell)
	{
		return SelectedGridCells.Contains(cell);
	}
}
