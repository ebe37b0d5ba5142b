/*
 * Owns the grid of cells and the gems in them. It handles filling, swapping, falling and
 * refilling, plus the match searches that PZGame and the AI use. Searches work on a flat array
 * from Snapshot, indexed column + row * width with row 0 at the bottom, so FindRuns and
 * AddBlastedCells can be run on any grid. FindPotentialMatches instead swaps the real blocks,
 * searches and swaps back. Possible matches are ranked into priority groups in possibleMatchList,
 * and the last search is kept so it can be repeated after a reshuffle. TurnPlayerIndex, set by
 * FlipGems, is the player whose modifiers apply when no player is given.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PZGameBoard : Singleton<PZGameBoard>
{
	/// <summary>
	/// One cell's saved state. block is null for a cell that was empty.
	/// </summary>
	public class SavedBlockInfo
	{
		public PZGameBlock block;
		public PZGameGridCell cell;
		public GemType gemType;
		public GemModifier gemModifier;
		public int ownerPlayerIndex;
		public object param1;
		public object param2;
		public int counter;
	}

	/// <summary>
	/// FindRuns can line up Loot, and ChooseRandomGemID can pick it, but RandomGemType never deals
	/// it because it draws from SpawnColors.
	/// </summary>
	static readonly GemType[] MatchColors = { GemType.Black, GemType.Red, GemType.Blue, GemType.Green, GemType.Yellow, GemType.Purple, GemType.Loot };
	static readonly GemType[] SpawnColors = { GemType.Black, GemType.Red, GemType.Blue, GemType.Green, GemType.Yellow, GemType.Purple };
	/// <summary>
	/// How long IsFlippingGems stays true after FlipGems.
	/// </summary>
	const float FlipTime = 0.5f;

	/// <summary>
	/// Shared result of the last potential-match search: true when at least one swap makes a match.
	/// </summary>
	public static bool areThereAnyPotentialMatchesResult;

	/// <summary>
	/// Read when the cells are first built. CellSize is the spacing in local units.
	/// </summary>
	public int gridWidth = 7;
	public int gridHeight = 7;
	const float CellSize = 60f;

	/// <summary>
	/// Indexed [column, row]. It stays null until FillBoard first builds it.
	/// </summary>
	PZGameGridCell[,] cells;
	List<List<GemMatch>> possibleMatchList = new List<List<GemMatch>>();
	float flipEndTime;
	/// <summary>
	/// The last search run through AreThereAnyPotentialMatchesCoroutine, with its arguments
	/// captured, so RefreshPossibleMatches can repeat it.
	/// </summary>
	System.Func<List<GemMatch>> lastSearch;
	/// <summary>
	/// The player whose modifiers apply when no player is given; set by FlipGems.
	/// </summary>
	internal int TurnPlayerIndex;

	public IEnumerable<PZGameBlock> Blocks
	{
		get
		{
			// Yields blocks from a fresh cell list. Callers that destroy blocks while iterating,
			// as Resolve does, copy the sequence first.
			foreach (PZGameGridCell cell in GetGridCells())
				if (cell.block != null)
					yield return cell.block;
		}
	}

	// Lays out the cells top row first, named Cell_COLUMN_ROW for typed input, once the grid size is known.
	void CreateCells()
	{
		cells = new PZGameGridCell[gridWidth, gridHeight];
		for (int y = gridHeight - 1; y >= 0; y--)
		{
			for (int x = 0; x < gridWidth; x++)
			{
				GameObject go = new GameObject("Cell_" + x + "_" + y);
				go.transform.SetParent(transform, false);
				go.transform.localPosition = new Vector3(GetBlockX(x), GetBlockY(y), 0f);
				PZGameGridCell cell = go.AddComponent<PZGameGridCell>();
				cell.gridColumn = x;
				cell.gridRow = y;
				cells[x, y] = cell;
			}
		}
	}

	// Fills the board with gems that make no match yet but leave at least one swap that does.
	internal void FillBoard()
	{
		if (cells == null)
			CreateCells();
		// The whole deal repeats until some swap can make a match, which the per-cell rerolls
		// alone do not ensure.
		do
		{
			// Each pass blanks every gem's modifier and colour, spawning any missing gem first.
			foreach (PZGameGridCell cell in GetGridCells())
			{
				if (cell.block == null)
					SpawnBlock(cell.gridColumn, cell.gridRow, transform.position.x + GetBlockX(cell.gridColumn), transform.position.y + GetBlockY(cell.gridRow), null, GemType.None);
				cell.block.SetGemModifier(GemModifier.None, null, null, null, -1, false);
				cell.block.ChangeGemType(GemType.None);
			}
			foreach (PZGameGridCell cell in GetGridCells())
			{
				// Each cell is rerolled until no run of three stands. Any new run must involve
				// this cell, since none stood after the previous cell was dealt.
				do
					cell.block.ChangeGemType(RandomGemType());
				while (FindRuns(Snapshot(), 3).Count > 0);
			}
		}
		while (FindPotentialMatches(0, false, false, 3, null, null, null, false).Count == 0);
	}

	internal static GemType RandomGemType()
	{
		return SpawnColors[LORNETIARandom.GetRandomIndex(SpawnColors.Length)];
	}

	public float GetBlockX(int column)
	{
		// Centres the grid: with a width of 7, column 0 sits at -180 and column 6 at 180.
		return (column - (gridWidth - 1) * 0.5f) * CellSize;
	}

	public float GetBlockY(int row)
	{
		return (row - (gridHeight - 1) * 0.5f) * CellSize;
	}

	public PZGameGridCell GetGridCell(int x, int y)
	{
		// Returns null outside the grid or before the cells exist; neighbour lookups rely on this
		// at the edges.
		if (cells == null || x < 0 || y < 0 || x >= gridWidth || y >= gridHeight)
			return null;
		return cells[x, y];
	}

	public IEnumerable<PZGameGridCell> GetGridCells()
	{
		// Builds a new list on each call, row 0 first and left to right within a row.
		List<PZGameGridCell> list = new List<PZGameGridCell>();
		if (cells != null)
			for (int y = 0; y < gridHeight; y++)
				for (int x = 0; x < gridWidth; x++)
					list.Add(cells[x, y]);
		return list;
	}

	public PZGameBlock SpawnBlock(int column, int row, float x, float y, GameObject prefab, GemType type)
	{
		PZGameGridCell cell = GetGridCell(column, row);
		// Without a prefab, a bare object named after the type is made and given a PZGameBlock.
		GameObject go = prefab != null ? Instantiate(prefab) : new GameObject(type.ToString());
		PZGameBlock block = go.GetComponent<PZGameBlock>() ?? go.AddComponent<PZGameBlock>();
		// The column and row must name an existing cell. The world position is set after
		// parenting, so it is not changed by the parent.
		go.transform.SetParent(cell.transform, false);
		go.transform.position = new Vector3(x, y, 0f);
		cell.block = block;
		block.gridCell = cell;
		block.ChangeGemType(type);
		return block;
	}

	internal void PlaceBlock(PZGameBlock block, PZGameGridCell cell)
	{
		// A null block just empties the cell. The block's old cell is not touched, so callers
		// clear or overwrite it themselves.
		cell.block = block;
		if (block == null)
			return;
		block.gridCell = cell;
		block.transform.SetParent(cell.transform, false);
		block.transform.localPosition = Vector3.zero;
	}

	public void SwapBlocks(int column0, int row0, int column1, int row1)
	{
		PZGameGridCell a = GetGridCell(column0, row0);
		PZGameGridCell b = GetGridCell(column1, row1);
		// The first block is held before its cell is overwritten. Either cell may be empty.
		PZGameBlock blockA = a.block;
		PlaceBlock(b.block, a);
		PlaceBlock(blockA, b);
	}

	// Points a match's cells at where its gems are after the swap of the two cells.
	public static void SwapGridCells(GemMatch match, int column0, int row0, int column1, int row1)
	{
		PZGameGridCell a = Instance.GetGridCell(column0, row0);
		PZGameGridCell b = Instance.GetGridCell(column1, row1);
		for (int i = 0; i < match.matches.Count; i++)
			match.matches[i] = match.matches[i] == a ? b : match.matches[i] == b ? a : match.matches[i];
		for (int i = 0; i < match.SwappedGridCells.Length; i++)
			match.SwappedGridCells[i] = match.SwappedGridCells[i] == a ? b : match.SwappedGridCells[i] == b ? a : match.SwappedGridCells[i];
	}

	public SavedBlockInfo[] SaveBlocks()
	{
		List<SavedBlockInfo> saved = new List<SavedBlockInfo>();
		foreach (PZGameGridCell cell in GetGridCells())
			saved.Add(cell.block != null ? cell.block.SaveBlock() : new SavedBlockInfo { cell = cell });
		return saved.ToArray();
	}

	public void RestoreBlocks(SavedBlockInfo[] saved)
	{
		// The listed cells are emptied first. Then each saved block goes back to its saved cell
		// with its saved colour, modifier and owner.
		foreach (SavedBlockInfo info in saved)
			info.cell.block = null;
		foreach (SavedBlockInfo info in saved)
		{
			PlaceBlock(info.block, info.cell);
			if (info.block != null)
				info.block.RestoreBlock(info);
		}
	}

	public List<List<GemMatch>> GetPossibleMatchList()
	{
		return possibleMatchList;
	}

	public void SetPossibleMatchList(List<List<GemMatch>> list)
	{
		possibleMatchList = list;
	}

	public IEnumerator AreThereAnyPotentialMatchesCoroutine(bool storeList, bool calcPriority, bool sortList, List<PZGameBlock> ignoredBlocks, int? lookahead, bool pinned, bool inSubmission, int minMatchLength, PlayerState player = null, List<PZGameBlock> excludedBlocks = null)
	{
		// Waits one frame before searching.
		yield return null;
		// A null lookahead is searched as 0.
		lastSearch = () => FindPotentialMatches(lookahead ?? 0, pinned, inSubmission, minMatchLength, player, ignoredBlocks, excludedBlocks, calcPriority);
		List<GemMatch> found = lastSearch();
		areThereAnyPotentialMatchesResult = found.Count > 0;
		if (storeList)
			possibleMatchList = sortList ? Rank(found) : new List<List<GemMatch>> { found };
	}

	// After a reshuffle the last search is run again on the new board.
	internal void RefreshPossibleMatches()
	{
		// With no stored search, a default search is used: the turn player, runs of three,
		// priorities included.
		List<GemMatch> found = lastSearch != null ? lastSearch() : FindPotentialMatches(0, false, false, 3, null, null, null, true);
		areThereAnyPotentialMatchesResult = found.Count > 0;
		possibleMatchList = Rank(found);
	}

	// Matches grouped by equal priority, best group first.
	internal static List<List<GemMatch>> Rank(List<GemMatch> found)
	{
		// Sorts the given list in place, highest priority first.
		found.Sort((m1, m2) => m2.CachedAIPriority.CompareTo(m1.CachedAIPriority));
		List<List<GemMatch>> groups = new List<List<GemMatch>>();
		foreach (GemMatch match in found)
		{
			// For example, priorities 5, 5, 3 give [[5, 5], [3]]. An empty list gives no groups.
			if (groups.Count == 0 || groups[groups.Count - 1][0].CachedAIPriority != match.CachedAIPriority)
				groups.Add(new List<GemMatch>());
			groups[groups.Count - 1].Add(match);
		}
		return groups;
	}

	// Every swap of two neighbours that lines up gems, rated for the player when asked.
	internal List<GemMatch> FindPotentialMatches(int lookahead, bool pinned, bool inSubmission, int minMatchLength, PlayerState player, List<PZGameBlock> ignoredBlocks, List<PZGameBlock> excludedBlocks, bool calcPriority)
	{
		int p = player != null ? player.Type.IntValue : TurnPlayerIndex;
		List<GemMatch> found = new List<GemMatch>();
		for (int y = 0; y < gridHeight; y++)
		{
			for (int x = 0; x < gridWidth; x++)
			{
				// d 0 pairs the cell with its right neighbour and d 1 with the one above, so each
				// adjacent pair is tried once.
				for (int d = 0; d < 2; d++)
				{
					PZGameGridCell a = cells[x, y];
					PZGameGridCell b = GetGridCell(x + 1 - d, y + d);
					if (b == null || a.block == null || b.block == null || !a.block.CanMove(p) || !b.block.CanMove(p))
						continue;
					// The swap is made on the real board and undone after the search. Only runs
					// that include one of the two cells count.
					SwapBlocks(a.gridColumn, a.gridRow, b.gridColumn, b.gridRow);
					GemMatch match = new GemMatch(false);
					match.playerIndex = p;
					foreach (List<int> run in FindRuns(Snapshot(), minMatchLength))
						if (run.Contains(IndexOf(a)) || run.Contains(IndexOf(b)))
							foreach (int i in run)
								match.Add(cells[i % gridWidth, i / gridWidth]);
					// b.block now holds the gem that came from a.
					bool moverMatches = match.IsInGemMatch(b.block);
					SwapBlocks(a.gridColumn, a.gridRow, b.gridColumn, b.gridRow);
					if (match.matches.Count == 0)
						continue;
					// The cells are where the gems stand now; the first swapped cell holds the gem that moves into the match.
					for (int i = 0; i < match.matches.Count; i++)
						match.matches[i] = match.gems[i].gridCell;
					match.SwappedGridCells[0] = moverMatches ? a : b;
					match.SwappedGridCells[1] = moverMatches ? b : a;
					if (calcPriority)
						match.CacheAIPriority(true, lookahead, pinned, inSubmission, ignoredBlocks, excludedBlocks, player);
					found.Add(match);
				}
			}
		}
		return found;
	}

	// The matches lined up on the board now, best first.
	public void FillListWithMatches(List<GemMatch> list, int minMatchLength, bool isCombo, int lookahead)
	{
		List<GemMatch> found = new List<GemMatch>();
		foreach (List<int> run in FindRuns(Snapshot(), minMatchLength))
		{
			GemMatch match = new GemMatch(isCombo);
			// Matches already on the board are credited to the turn player and scored for sorting.
			match.playerIndex = TurnPlayerIndex;
			foreach (int i in run)
				match.Add(cells[i % gridWidth, i / gridWidth]);
			match.CacheAIPriority(false, lookahead, false, false, null, null);
			found.Add(match);
		}
		found.Sort((m1, m2) => m2.CachedAIPriority.CompareTo(m1.CachedAIPriority));
		// Results are appended, not replaced; Resolve clears the list before each level.
		list.AddRange(found);
	}

	internal int IndexOf(PZGameGridCell cell)
	{
		// For example, column 2, row 3 on a width of 7 gives 23.
		return cell.gridColumn + cell.gridRow * gridWidth;
	}

	// The board's blocks by cell index (column + row * width), without those on their way out.
	internal PZGameBlock[] Snapshot()
	{
		PZGameBlock[] grid = new PZGameBlock[gridWidth * gridHeight];
		foreach (PZGameGridCell cell in GetGridCells())
			if (cell.block != null && !cell.block.isBeingDestroyed)
				grid[IndexOf(cell)] = cell.block;
		return grid;
	}

	// Runs of at least minLength gems of one colour (rainbows join any), touching runs of a colour joined into one group.
	internal List<List<int>> FindRuns(PZGameBlock[] grid, int minLength)
	{
		List<List<int>> groups = new List<List<int>>();
		// Each colour is searched on its own, so one gem can belong to groups of several colours.
		foreach (GemType color in MatchColors)
		{
			List<List<int>> runs = new List<List<int>>();
			for (int d = 0; d < 2; d++)
			{
				// d 0 scans rows along the width, and d 1 scans columns along the height.
				int lines = d == 0 ? gridHeight : gridWidth, length = d == 0 ? gridWidth : gridHeight;
				for (int line = 0; line < lines; line++)
				{
					List<int> run = new List<int>();
					bool exact = false;
					// k runs one past the end, so the empty slot there closes the last run.
					for (int k = 0; k <= length; k++)
					{
						PZGameBlock block = k < length ? grid[d == 0 ? k + line * gridWidth : line + k * gridWidth] : null;
						if (block != null && PZGameBlock.DoBlockColorsMatch(block.gemType, color))
						{
							run.Add(d == 0 ? k + line * gridWidth : line + k * gridWidth);
							exact |= block.gemType == color;
							continue;
						}
						// A run needs at least minLength cells and one gem of the exact colour. So
						// a line whose gems only share bits with the colour does not count for it.
						if (run.Count >= minLength && exact)
							runs.Add(run);
						run = new List<int>();
						exact = false;
					}
				}
			}
			for (int i = 0; i < runs.Count; i++)
			{
				for (int j = i + 1; j < runs.Count; j++)
				{
					// Runs that share a cell merge. For example, on width 7 a row run 0, 1, 2 and
					// a column run 2, 9, 16 become one L-shaped group of five.
					if (!runs[i].Exists(runs[j].Contains))
						continue;
					foreach (int c in runs[j])
						if (!runs[i].Contains(c))
							runs[i].Add(c);
					runs.RemoveAt(j);
					// Setting j = i restarts the scan from i + 1, since the grown run may now
					// touch runs already passed.
					j = i;
				}
			}
			groups.AddRange(runs);
		}
		return groups;
	}

	// Adds the cells that directional and blast gems among the given ones take with them.
	internal void AddBlastedCells(PZGameBlock[] grid, List<int> list, int playerIndex)
	{
		for (int n = 0; n < list.Count; n++)
		{
			// Duplicates are removed as they are met. The list grows during the loop, so a hit on
			// another special gem sets that gem off too.
			if (list.IndexOf(list[n]) != n)
			{
				list.RemoveAt(n--);
				continue;
			}
			PZGameBlock block = grid[list[n]];
			// Modifiers are read for the matching player, so a gem whose modifier acts only for
			// the other side does not blast.
			GemModifier modifier = block != null ? block.GetGemModifier(playerIndex) : GemModifier.None;
			int cx = list[n] % gridWidth, cy = list[n] / gridWidth;
			for (int y = 0; y < gridHeight; y++)
			{
				for (int x = 0; x < gridWidth; x++)
				{
					int dx = x - cx, dy = y - cy;
					// Horizontal takes the whole row, Vertical the whole column, and Cross both. X
					// takes both diagonals, and Blast takes the 3×3 square around the gem.
					bool hit = (modifier == GemModifier.Directional_Horizontal || modifier == GemModifier.Directional_Cross) && dy == 0
						|| (modifier == GemModifier.Directional_Vertical || modifier == GemModifier.Directional_Cross) && dx == 0
						|| modifier == GemModifier.Directional_X && (dx == dy || dx == -dy)
						|| modifier == GemModifier.Blast && dx * dx <= 1 && dy * dy <= 1;
					// Only occupied cells of the grid are added, each once.
					if (hit && grid[x + y * gridWidth] != null && !list.Contains(x + y * gridWidth))
						list.Add(x + y * gridWidth);
				}
			}
		}
	}

	// Lets the gems of a grid fall into the gaps below them.
	internal void Settle(PZGameBlock[] grid)
	{
		for (int x = 0; x < gridWidth; x++)
		{
			// write is the next free row from the bottom. It never passes y, so no unread entry is
			// overwritten.
			int write = 0;
			for (int y = 0; y < gridHeight; y++)
			{
				PZGameBlock block = grid[x + y * gridWidth];
				if (block == null)
					continue;
				grid[x + y * gridWidth] = null;
				grid[x + write++ * gridWidth] = block;
			}
		}
	}

	// Moves the board's gems down into the gaps and spawns new ones above them.
	internal void FallAndRefill()
	{
		for (int x = 0; x < gridWidth; x++)
		{
			// Blocks keep their order within the column as they move down.
			int write = 0;
			for (int y = 0; y < gridHeight; y++)
			{
				PZGameBlock block = cells[x, y].block;
				if (block == null)
					continue;
				if (y != write)
				{
					cells[x, y].block = null;
					PlaceBlock(block, cells[x, write]);
				}
				write++;
			}
			// The cells from write upward are empty after the fall, and each gets a new random gem
			// at its own place.
			for (int y = write; y < gridHeight; y++)
				SpawnBlock(x, y, transform.position.x + GetBlockX(x), transform.position.y + GetBlockY(y), null, RandomGemType());
		}
	}

	public int GetBlockCount(GemType type, PZGameBlock.BlockColorMatchType matchType, bool includeBeingDestroyed)
	{
		int count = 0;
		foreach (PZGameBlock block in Blocks)
			if ((includeBeingDestroyed || !block.isBeingDestroyed) && (matchType == PZGameBlock.BlockColorMatchType.MatchAny ? PZGameBlock.DoBlockColorsMatch(block.gemType, type) : block.gemType == type))
				count++;
		return count;
	}

	public List<PZGameBlock> GetModifiedGems(GemModifier modifier, int owner)
	{
		List<PZGameBlock> list = new List<PZGameBlock>();
		foreach (PZGameBlock block in Blocks)
			if (block.gemModifier == modifier && (owner < 0 || block.ownerPlayerIndex == owner))
				list.Add(block);
		return list;
	}

	public int GetModifiedGemCount(GemModifier modifier, int owner = -1)
	{
		return GetModifiedGems(modifier, owner).Count;
	}

	// Each submission gem counts down a turn; at zero it turns back into a plain gem.
	public void ProcessCountdownSubmissionGems()
	{
		foreach (PZGameBlock block in GetModifiedGems(GemModifier.Submission, -1))
		{
			if (--block.Counter <= 0)
				block.SetGemModifier(GemModifier.None, null, null, null, -1, true);
		}
	}

	// The id of a random gem colour on the board; an easy pin takes the colour the board holds most of.
	public static string ChooseRandomGemID(bool coloredOnly, bool easyPin, bool onBoardOnly, List<GemType> excluded)
	{
		List<GemType> types = new List<GemType>();
		int most = 0;
		foreach (GemType type in MatchColors)
		{
			// Counts gems that share any bit with the type, skipping those on their way out.
			int count = Instance.GetBlockCount(type, PZGameBlock.BlockColorMatchType.MatchAny, false);
			if ((coloredOnly && !WPGame.IsColoredGem(type)) || (onBoardOnly && count == 0) || (excluded != null && excluded.Contains(type)))
				continue;
			types.Add(type);
			// most is taken over the kept types only.
			most = Mathf.Max(most, count);
		}
		if (easyPin)
			types.RemoveAll(t => Instance.GetBlockCount(t, PZGameBlock.BlockColorMatchType.MatchAny, false) < most);
		if (types.Count == 0)
			return null;
		GemData data = GemDataManager.Instance.GetDataByGemType(types[LORNETIARandom.GetRandomIndex(types.Count)]);
		// Null when no type is left or the chosen type has no data.
		return data != null ? data.ID : null;
	}

	// Turns the board to the side whose turn starts; the flip takes a moment.
	public void FlipGems(int playerIndex)
	{
		// The turn player changes at once; only the flip's timing runs on.
		TurnPlayerIndex = playerIndex;
		flipEndTime = Time.time + FlipTime;
	}

	public bool IsFlippingGems()
	{
		return Time.time < flipEndTime;
	}

	public void CancelFlipGems()
	{
		flipEndTime = 0f;
	}
}
