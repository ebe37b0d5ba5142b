/*
 * Collects the cells and gems of one match and scores them. Add keeps matches and gems in step,
 * and the query methods read gems, using playerIndex for per-player multipliers and fill.
 * CacheAIPriority works on a board snapshot: it may swap the two cells on the live board first. It
 * clears the matched gems and any cells added as blasted, settles the grid and follows the runs
 * FindRuns reports up to the lookahead depth. It then swaps back and stores the total in
 * CachedAIPriority.
 */
using System.Collections.Generic;
using UnityEngine;

public class GemMatch
{
	// Bigger matches rank above smaller ones whatever their colours deal.
	const int SizeBonus = 1000;

	public List<PZGameGridCell> matches = new List<PZGameGridCell>();
	public List<PZGameBlock> gems = new List<PZGameBlock>();
	public PZGameGridCell[] SwappedGridCells = new PZGameGridCell[2];
	public List<PZGameBlock> destroyedGems = new List<PZGameBlock>();
	public bool isCombo;
	public int origMatchCount;
	public int CachedAIPriority;
	internal int playerIndex = -1;
	internal int cascade;

	public GemMatch(bool isCombo)
	{
		this.isCombo = isCombo;
	}

	public IEnumerable<PZGameBlock> SwappedGems
	{
		get
		{
			foreach (PZGameGridCell cell in SwappedGridCells)
				if (cell != null && cell.block != null)
					yield return cell.block;
		}
	}

	public void Add(PZGameGridCell cell)
	{
		// A cell that is already in the match is skipped, so its block is not listed twice.
		if (matches.Contains(cell))
			return;
		matches.Add(cell);
		gems.Add(cell.block);
		// origMatchCount holds the size after the last Add; CacheAIPriority uses it for the size
		// bonus.
		origMatchCount = gems.Count;
	}

	public bool IsInGemMatch(PZGameBlock block)
	{
		return block != null && gems.Contains(block);
	}

	public bool IsInGemMatch(PZGameGridCell cell)
	{
		return cell != null && IsInGemMatch(cell.block);
	}

	public bool IsInGemMatch(IEnumerable<PZGameBlock> blocks)
	{
		foreach (PZGameBlock block in blocks)
			if (IsInGemMatch(block))
				return true;
		return false;
	}

	public bool ContainsGemModifier(GemModifier modifier, int owner = -1)
	{
		foreach (PZGameBlock gem in gems)
			if ((owner < 0 ? gem.gemModifier : gem.GetGemModifierForOwner(owner)) == modifier)
				return true;
		return false;
	}

	public int GetGemCount(GemType type, GemModifier modifier, int player)
	{
		int count = 0;
		foreach (PZGameBlock gem in gems)
			if ((type == GemType.None || PZGameBlock.DoBlockColorsMatch(gem.gemType, type)) && (modifier == GemModifier.None || gem.GetGemModifier(player) == modifier))
				count++;
		return count;
	}

	public List<int> GetGemIndices(GemType type)
	{
		List<int> indices = new List<int>();
		for (int i = 0; i < gems.Count; i++)
			if (gems[i].gemType == type)
				indices.Add(i);
		return indices;
	}

	public IEnumerable<GemType> GetUniqueGemTypes()
	{
		List<GemType> types = new List<GemType>();
		foreach (PZGameBlock gem in gems)
			if (!types.Contains(gem.gemType))
				types.Add(gem.gemType);
		return types;
	}

	public GemType GetGemType(int index)
	{
		return gems[index].gemType;
	}

	public GemModifier GetGemModifier(int index, int player)
	{
		return gems[index].GetGemModifier(player);
	}

	public int GetMultiplier(int index)
	{
		return gems[index].Multiplier(playerIndex);
	}

	public int CalcAbilityFillAmount(GemType abilityType)
	{
		int fill = 0;
		foreach (PZGameBlock gem in gems)
			if (PZGameBlock.DoBlockColorsMatch(gem.gemType, abilityType))
				fill += gem.AbilityFill(playerIndex);
		return fill;
	}

	// The damage of one gem, or of the whole match with a negative index.
	public int CalculateDamage(PlayerState player, int index)
	{
		float damage = 0f;
		for (int i = 0; i < gems.Count; i++)
			if (index < 0 || i == index)
				damage += PZGameBlock.CalculateDamage(player, this, i, null);
		return (int)damage;
	}

	// Rates the match for the AI: what its gems (and, with lookahead, the cascades their fall makes)
	// would deal, heal and fill for the player, with the swap played first when asked.
	public void CacheAIPriority(bool simulateSwap, int lookahead, bool pinned, bool inSubmission, List<PZGameBlock> ignoredBlocks, List<PZGameBlock> excludedBlocks, PlayerState player = null)
	{
		PZGameBoard board = PZGameBoard.Instance;
		// Uses the given player's index, else the match's own playerIndex, else the board's turn
		// player.
		int p = player != null ? player.Type.IntValue : playerIndex >= 0 ? playerIndex : board.TurnPlayerIndex;
		// The swap is only simulated when both swapped cells are set.
		bool swap = simulateSwap && SwappedGridCells[0] != null && SwappedGridCells[1] != null;
		if (swap)
			board.SwapBlocks(SwappedGridCells[0].gridColumn, SwappedGridCells[0].gridRow, SwappedGridCells[1].gridColumn, SwappedGridCells[1].gridRow);
		// The snapshot is taken after the swap, so the grid holds the swapped positions.
		PZGameBlock[] grid = board.Snapshot();
		List<int> step = new List<int>();
		foreach (PZGameBlock gem in gems)
			if (gem != null && gem.gridCell != null)
				step.Add(board.IndexOf(gem.gridCell));
		destroyedGems.Clear();
		float score = 0f;
		for (int level = 0; step.Count > 0; level++)
		{
			board.AddBlastedCells(grid, step, p);
			foreach (int i in step)
			{
				PZGameBlock gem = grid[i];
				// The cell is emptied even when its gem is then skipped, so Settle treats it as
				// empty.
				grid[i] = null;
				// Ignored and excluded gems are cleared, but they are neither scored nor listed in
				// destroyedGems.
				if (gem == null || (ignoredBlocks != null && ignoredBlocks.Contains(gem)) || (excludedBlocks != null && excludedBlocks.Contains(gem)))
					continue;
				destroyedGems.Add(gem);
				GemModifier modifier = gem.GetGemModifier(p);
				// Each gem adds its damage, healing and ability fill at this cascade level.
				score += PZGameBlock.CalculateDamage(player, gem.gemType, gem.Multiplier(p), level, modifier) + gem.CalculateHealing(p, level) + gem.AbilityFill(p);
				// Submission gems add a flat 100 while inSubmission, and pin-breaking modifiers
				// add 10 while pinned.
				if (inSubmission && gem.gemModifier == GemModifier.Submission)
					score += 100f;
				if (pinned && PZGameBlock.CanBreakPin(modifier))
					score += 10f;
			}
			// A lookahead of 0 scores only the match itself; a lookahead of 2 scores it and up to
			// two cascades after it.
			if (level >= lookahead)
				break;
			board.Settle(grid);
			step.Clear();
			foreach (List<int> run in board.FindRuns(grid, 3))
				step.AddRange(run);
		}
		// A swapped 5-gem match adds (5-3)*1000 = 2000, and matches of three or fewer add nothing.
		if (SwappedGridCells[0] != null)
			score += Mathf.Max(0, origMatchCount - 3) * SizeBonus;
		// Swapping the same two cells again puts the live board back.
		if (swap)
			board.SwapBlocks(SwappedGridCells[0].gridColumn, SwappedGridCells[0].gridRow, SwappedGridCells[1].gridColumn, SwappedGridCells[1].gridRow);
		// The float score is truncated to an int.
		CachedAIPriority = (int)score;
	}
}
