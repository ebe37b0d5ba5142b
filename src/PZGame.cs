/*
 * Runs the match-three turn flow as a state machine on top of the board singleton. A move comes in
 * through SwapByPlayer (a drag) or PlayMove (a chosen GemMatch). Both store the two cells in
 * SwappedGridCells and call SetPuzzleState(SwapBlocks), which starts the Resolve coroutine.
 * Resolve plays the swap. A swap that matches nothing is held in InvalidMove_Swapped until
 * UndoSwap reverses it; otherwise matches are destroyed level by level, and DestroyMatch adds up
 * damage, healing and ability charge. Shuffle reorders gems in an area and can hand over to
 * Resolve. StartGame or BeginPuzzleGameplay must run first so the board is filled and the totals
 * are reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PZGame : Singleton<PZGame>
{
	/// <summary>
	/// IsReady treats Ready and Play as ready. Resolve runs while the state is SwapBlocks or
	/// DestroyExistingMatches, and ShuffleRoutine holds Reshuffling.
	/// </summary>
	public enum PuzzleState
	{
		None,
		Ready,
		Play,
		SwapBlocks,
		InvalidMove_Swapped,
		DestroyExistingMatches,
		Reshuffling
	}

	/// <summary>
	/// Only SwapBlocks lets SwapByPlayer accept a drag. Resolve turns input off while a swap plays,
	/// and Undo turns it back on.
	/// </summary>
	public enum InputMode
	{
		None,
		SwapBlocks
	}

	public enum ScriptNames
	{
		AnythingGoes,
		ChooseColumnAndDestroy,
		ChooseColumnAndModify,
		ChooseRowAndDestroy,
		ChooseRowAndModify,
		ChooseGemsAndDestroy,
		ChooseModifiedGemAndDestroy,
		ChooseGemsByColorAndDestroy,
		ChooseGemsAndModify,
		ChooseGemsByColorAndModify,
		ChooseGemsAndSwapColor,
		ChooseGemsByColorAndSwapColor,
		ChooseAreaAndDestroy,
		ChooseAreaAndModify,
		ChooseAreaAndSwapColor,
		ChooseAreaAndShuffle,
		GenericSubmission,
		StealGems
	}

	/// <summary>
	/// Waits in seconds between the animated steps of Resolve, Undo and ShuffleRoutine.
	/// </summary>
	const float SwapTime = 0.2f;
	const float DestroyTime = 0.3f;
	const float FallTime = 0.3f;
	const float ShuffleTime = 0.5f;

	/// <summary>
	/// The two cells of the move being played. Resolve and Undo swap exactly these, and
	/// SetPuzzleState can clear them.
	/// </summary>
	public PZGameGridCell[] SwappedGridCells = new PZGameGridCell[2];
	/// <summary>
	/// Sums of what the gems destroyed since the last StartGame or BeginPuzzleGameplay deal and
	/// heal, cascades included.
	/// </summary>
	public float TotalGemDamage;
	public float TotalGemHealing;
	public InputMode inputMode;

	PuzzleState puzzleState = PuzzleState.None;
	/// <summary>
	/// The level of the current cascade in Resolve: 0 for the matches a swap makes, 1 for those
	/// made by the first refill, and so on.
	/// </summary>
	int cascadeCount;

	/// <summary>
	/// Returns null for a null object instead of throwing. Otherwise it uses GetComponentInParent,
	/// which also checks the object itself.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? go.GetComponentInParent<T>() : null;
	}

	public PuzzleState GetPuzzleState()
	{
		return puzzleState;
	}

	public bool IsReady()
	{
		return puzzleState == PuzzleState.Ready || puzzleState == PuzzleState.Play;
	}

	public float GetCascadeMultiplier()
	{
		// With CascadeBonus at 0.25, level 0 gives 1 and level 2 gives 1 + 0.5 = 1.5.
		return 1f + PZGameBlock.CascadeBonus * cascadeCount;
	}

	public void StartGame()
	{
		// The board is filled before anything else, because FillBoard builds the cells on its
		// first call and deals gems with no standing match.
		PZGameBoard.Instance.FillBoard();
		TotalGemDamage = 0f;
		TotalGemHealing = 0f;
		cascadeCount = 0;
		puzzleState = PuzzleState.Ready;
	}

	// Starts a move's play: the totals start over and a board with no possible match is reshuffled first.
	public void BeginPuzzleGameplay(bool acceptInput = false)
	{
		TotalGemDamage = 0f;
		TotalGemHealing = 0f;
		cascadeCount = 0;
		// With acceptInput false, drags are refused, because SwapByPlayer needs the SwapBlocks
		// input mode; moves then come through PlayMove.
		inputMode = acceptInput ? InputMode.SwapBlocks : InputMode.None;
		puzzleState = PuzzleState.Play;
		// Negative corners select the whole board. The shuffle keeps Play as the next state,
		// leaves no standing match and ensures a possible one, without resolving.
		if (PZGameBoard.Instance.FindPotentialMatches(0, false, false, 3, null, null, null, false).Count == 0)
			Shuffle(PuzzleState.Play, -1, -1, -1, -1, true, true, false);
	}

	public void SetPuzzleState(PuzzleState state, bool clearSwap = false)
	{
		// Clearing the cells before a SwapBlocks state makes Resolve skip the swap and only clear
		// matches already on the board.
		if (clearSwap)
		{
			SwappedGridCells[0] = null;
			SwappedGridCells[1] = null;
		}
		puzzleState = state;
		// Only these two states start work; any other state is just recorded.
		if (state == PuzzleState.SwapBlocks || state == PuzzleState.DestroyExistingMatches)
			StartCoroutine(Resolve(state == PuzzleState.SwapBlocks && SwappedGridCells[0] != null && SwappedGridCells[1] != null));
	}

	public void PlayMove(GemMatch match)
	{
		// These cells come from FindPotentialMatches. There the moving gem starts in the first
		// cell and ends in the second, and the second is the cell Resolve's rainbow check looks
		// for first.
		SwappedGridCells[0] = match.SwappedGridCells[0];
		SwappedGridCells[1] = match.SwappedGridCells[1];
		SetPuzzleState(PuzzleState.SwapBlocks);
	}

	// A drag on the board: the human player's swap, taken only while the board waits for their move.
	internal void SwapByPlayer(PZGameGridCell from, PZGameGridCell to)
	{
		// A gem can be immobile for one player and not the other, so CanMove is asked for the
		// player whose turn it is.
		int player = PZGameBoard.Instance.TurnPlayerIndex;
		// Any failed check drops the drag silently: the wrong state, input turned off, not the
		// human's turn, an empty cell or a gem that cannot move.
		if (puzzleState != PuzzleState.Play || inputMode != InputMode.SwapBlocks || !IsHumanTurn() || from.block == null || to.block == null || !from.block.CanMove(player) || !to.block.CanMove(player))
			return;
		SwappedGridCells[0] = from;
		SwappedGridCells[1] = to;
		SetPuzzleState(PuzzleState.SwapBlocks);
	}

	// The side whose turn the board was last turned to plays the swaps.
	bool IsHumanTurn()
	{
		// Without a WPGame every turn counts as human, so the board can be played on its own.
		return !WPGame.HasInstance || WPGame.Instance.IsHuman(PZGameBoard.Instance.TurnPlayerIndex);
	}

	PlayerState CurrentPlayer()
	{
		// Returns null without a WPGame. DestroyMatch then falls back to TurnPlayerIndex and skips
		// ability charge.
		return WPGame.HasInstance ? WPGame.Instance.Players[PZGameBoard.Instance.TurnPlayerIndex] : null;
	}

	// Plays the swap (when there is one), then destroys what lines up, lets the rest fall and refills
	// from the top until no match is left; a swap that lines up nothing waits to be undone.
	IEnumerator Resolve(bool swap)
	{
		PZGameBoard board = PZGameBoard.Instance;
		if (swap)
		{
			// Input stays off until Undo or the next BeginPuzzleGameplay turns it back on.
			inputMode = InputMode.None;
			board.SwapBlocks(SwappedGridCells[0].gridColumn, SwappedGridCells[0].gridRow, SwappedGridCells[1].gridColumn, SwappedGridCells[1].gridRow);
			yield return new WaitForSeconds(SwapTime);
			// A swap counts only if some run of three or more stands anywhere on the board
			// afterwards. Otherwise the gems stay swapped and UndoSwap must reverse them.
			if (board.FindRuns(board.Snapshot(), 3).Count == 0)
			{
				puzzleState = PuzzleState.InvalidMove_Swapped;
				yield break;
			}
		}
		List<GemMatch> found = new List<GemMatch>();
		PZGameGridCell rainbowCell = null;
		// There is no upper bound: the loop ends only when a refill lines up nothing new. Level 0
		// matches are searched as non-combo and later levels as combo.
		for (int level = 0; ; level++)
		{
			found.Clear();
			board.FillListWithMatches(found, 3, level > 0, 0);
			if (found.Count == 0)
				break;
			cascadeCount = level;
			// The snapshot is taken once per level, before any gem is marked, so overlapping
			// matches see the same blocks. DestroyMatch then skips the gems an earlier match
			// already marked.
			PZGameBlock[] grid = board.Snapshot();
			foreach (GemMatch match in found)
			{
				// A swap that lines up five or more leaves a rainbow gem where the swapped gem stood.
				if (swap && level == 0 && rainbowCell == null && match.matches.Count >= 5)
					rainbowCell = match.matches.Contains(SwappedGridCells[1]) ? SwappedGridCells[1] : SwappedGridCells[0];
				DestroyMatch(board, grid, match);
				if (WPGame.HasInstance)
					WPGame.Instance.matchList.Add(match);
			}
			// Marked gems stay on the board for DestroyTime. Only then are they destroyed,
			// iterating over a copy of the block list, since DestroyBlock empties their cells.
			yield return new WaitForSeconds(DestroyTime);
			foreach (PZGameBlock block in new List<PZGameBlock>(board.Blocks))
				if (block.isBeingDestroyed)
					block.DestroyBlock();
			board.FallAndRefill();
			yield return new WaitForSeconds(FallTime);
		}
		// When a rainbow is to be spawned, Resolve ends without setting Ready and leaves the state
		// as it was when the routine started.
		if (rainbowCell != null && WPGame.HasInstance)
		{
			WPGame.Instance.SpawnRainbowGem(rainbowCell.gridColumn, rainbowCell.gridRow);
			yield break;
		}
		puzzleState = PuzzleState.Ready;
	}

	// Counts what each destroyed gem deals, heals and fills; reinforced gems lose their modifier instead.
	void DestroyMatch(PZGameBoard board, PZGameBlock[] grid, GemMatch match)
	{
		PlayerState player = CurrentPlayer();
		// p is the player's type value when there is a WPGame, and the board's turn index
		// otherwise. Modifiers, multipliers and blasts are all read for it.
		int p = player != null ? player.Type.IntValue : board.TurnPlayerIndex;
		match.playerIndex = p;
		match.cascade = cascadeCount;
		// Cells are turned into flat indexes so AddBlastedCells can add the cells that directional
		// and blast gems take along.
		List<int> cells = new List<int>();
		foreach (PZGameGridCell cell in match.matches)
			cells.Add(board.IndexOf(cell));
		board.AddBlastedCells(grid, cells, p);
		match.destroyedGems.Clear();
		foreach (int i in cells)
		{
			PZGameBlock block = grid[i];
			// Empty cells are skipped, and so are gems already marked by another match of this
			// level, so each gem counts once.
			if (block == null || block.isBeingDestroyed)
				continue;
			GemModifier modifier = block.GetGemModifier(p);
			// For example, a reinforced gem in a run of three survives. Only its modifier goes,
			// with a bounce, and it adds nothing to the totals.
			if (modifier == GemModifier.Reinforced)
			{
				block.SetGemModifier(GemModifier.None, null, null, null, -1, true);
				continue;
			}
			block.isBeingDestroyed = true;
			match.destroyedGems.Add(block);
			// For example, base damage 10 with multiplier 2 at cascade 2 gives 10 * 2 * (1 + 0.25
			// * 2) = 30.
			TotalGemDamage += PZGameBlock.CalculateDamage(player, block.gemType, block.Multiplier(p), cascadeCount, modifier);
			TotalGemHealing += block.CalculateHealing(p, cascadeCount);
			// Each ability whose colour shares a bit with the gem's type gets the gem's fill,
			// capped at that ability's maximum.
			if (player != null)
				foreach (AbilityState ability in player.AbilitySet)
					if (PZGameBlock.DoBlockColorsMatch(block.gemType, ability.Item.Form.CType))
						ability.CostFilled = Mathf.Min(ability.GetMaxFillAmount(), ability.CostFilled + block.AbilityFill(p));
		}
	}

	public void UndoSwap()
	{
		// Ignored unless Resolve stopped on a swap that matched nothing.
		if (puzzleState == PuzzleState.InvalidMove_Swapped)
			StartCoroutine(Undo());
	}

	IEnumerator Undo()
	{
		// Setting SwapBlocks directly keeps IsReady false and SwapByPlayer out during the swap
		// back, without starting Resolve.
		puzzleState = PuzzleState.SwapBlocks;
		PZGameBoard.Instance.SwapBlocks(SwappedGridCells[0].gridColumn, SwappedGridCells[0].gridRow, SwappedGridCells[1].gridColumn, SwappedGridCells[1].gridRow);
		yield return new WaitForSeconds(SwapTime);
		inputMode = InputMode.SwapBlocks;
		puzzleState = PuzzleState.Play;
	}

	// Moves the gems of an area (the whole board with negative corners) to random cells, until no
	// match stands and one is possible when asked; then the board rests in the next state.
	public void Shuffle(PuzzleState nextState, int column0, int row0, int column1, int row1, bool ensurePossibleMatch, bool preventMatches, bool resolveMatches)
	{
		// A nextState of None keeps the current state. It is read here, before the routine
		// switches to Reshuffling.
		StartCoroutine(ShuffleRoutine(nextState == PuzzleState.None ? puzzleState : nextState, column0, row0, column1, row1, ensurePossibleMatch, preventMatches, resolveMatches));
	}

	IEnumerator ShuffleRoutine(PuzzleState nextState, int column0, int row0, int column1, int row1, bool ensurePossibleMatch, bool preventMatches, bool resolveMatches)
	{
		PZGameBoard board = PZGameBoard.Instance;
		puzzleState = PuzzleState.Reshuffling;
		List<PZGameGridCell> area = new List<PZGameGridCell>();
		// Only occupied cells take part. A negative column0 takes the whole board; otherwise the
		// rectangle between the two corners is used, inclusive.
		foreach (PZGameGridCell cell in board.GetGridCells())
			if (cell.block != null && (column0 < 0 || (cell.gridColumn >= column0 && cell.gridColumn <= column1 && cell.gridRow >= row0 && cell.gridRow <= row1)))
				area.Add(cell);
		List<PZGameBlock> blocks = area.ConvertAll(c => c.block);
		for (int attempt = 1; ; attempt++)
		{
			// A Fisher–Yates pass over the blocks, with LORNETIARandom picking the partner index
			// for each position.
			for (int i = blocks.Count - 1; i > 0; i--)
			{
				int j = LORNETIARandom.GetRandomIndex(i + 1);
				PZGameBlock t = blocks[i];
				blocks[i] = blocks[j];
				blocks[j] = t;
			}
			// All cells are emptied before any block is placed, so no block is left listed in two
			// cells.
			for (int i = 0; i < area.Count; i++)
				area[i].block = null;
			for (int i = 0; i < area.Count; i++)
				board.PlaceBlock(blocks[i], area[i]);
			// A condition that was not asked for always passes, so with neither asked the first
			// shuffle is kept.
			if ((!preventMatches || board.FindRuns(board.Snapshot(), 3).Count == 0) && (!ensurePossibleMatch || board.FindPotentialMatches(0, false, false, 3, null, null, null, false).Count > 0))
				break;
			// Colours that cannot make a match in any order are dealt again.
			if (attempt % 20 == 0)
				foreach (PZGameBlock block in blocks)
					block.ChangeGemType(PZGameBoard.RandomGemType());
		}
		// The blocks moved at once; this wait holds the Reshuffling state for ShuffleTime.
		yield return new WaitForSeconds(ShuffleTime);
		board.RefreshPossibleMatches();
		// resolveMatches hands over to Resolve without a swap, which clears any matches the
		// shuffle left; nextState is then not used.
		if (resolveMatches)
			SetPuzzleState(PuzzleState.DestroyExistingMatches);
		else
			puzzleState = nextState;
	}
}
