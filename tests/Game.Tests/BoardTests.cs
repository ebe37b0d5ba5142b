/*
 * Lays out small puzzle boards by hand and checks swaps, clearing and refill, AI move ranking,
 * reshuffles, cascades, damage modifiers and save and restore. Board builds a disabled WPGame with
 * one user wrestler holding a red ability, sizes a PZGameBoard to the rows, starts the puzzle and
 * paints each cell from a letter. Rows are written top first while grid y counts up from the
 * bottom, so Board and Layout both flip y. Tests then drive moves with TouchInput drags or PZGame
 * calls, and Settle waits for the board to return to Ready.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[Collection("Engine")]
public class BoardTests {
	/// <summary>
	/// Letters and Types are parallel arrays: the letter at index i names Types[i], so 'G' at index
	/// 3 is Green and 'W' is Rainbow.
	/// </summary>
	const string Letters = "KRBGYPW";
	static readonly GemType[] Types = { GemType.Black, GemType.Red, GemType.Blue, GemType.Green, GemType.Yellow, GemType.Purple, GemType.Rainbow };

	// A battle with player 1 human and a board laid out from the rows given top first (K R B G Y P for the colours).
	static PZGameBoard Board(params string[] rows) {
		EngineHost.Reset();
		// A fixed seed for Unity's Random makes any randomness in board setup and refill repeat
		// from run to run.
		Random.InitState(5);
		WPGame game = new GameObject("WPGame").AddComponent<WPGame>();
		// A disabled MonoBehaviour gets no Update calls, so WPGame's own per-frame logic stays
		// idle while the tests drive the puzzle directly.
		game.enabled = false;
		game.Players[0] = new PlayerState(new WrestlerItem(WrestlerDataManager.Instance.GetData("blaze"), 1), PlayerType.User, 0);
		// A Red ability costing 12 lets the tests count destroyed red gems through its CostFilled.
		game.Players[0].AbilitySet.Add(new AbilityState(new AbilityItem(new AbilityData { ID = "red", Gem = "Red", Cost = 12, Script = "AnythingGoes" })));
		PZGameBoard board = EngineHost.CreateSceneObject("Board", null, typeof(PZGameBoard)).GetComponent<PZGameBoard>();
		board.gridWidth = rows[0].Length;
		board.gridHeight = rows.Length;
		PZGame.Instance.StartGame();
		for (int y = 0; y < rows.Length; y++)
			for (int x = 0; x < rows[0].Length; x++)
				board.GetGridCell(x, rows.Length - 1 - y).block.ChangeGemType(Types[Letters.IndexOf(rows[y][x])]);
		board.FlipGems(0);
		return board;
	}

	static string Layout(PZGameBoard board) {
		// Reads the board back in the same top-first letters, rows joined by '/', so it can be
		// compared with the strings given to Board.
		return string.Join("/", Enumerable.Range(0, board.gridHeight).Reverse().Select(y => new string(Enumerable.Range(0, board.gridWidth).Select(x => Letters[System.Array.IndexOf(Types, board.GetGridCell(x, y).block.gemType)]).ToArray())));
	}

	static void Settle() {
		// Asserts that the puzzle reaches Ready within a limit of 30, which is after clearing,
		// falling and any cascades of a move.
		Assert.True(EngineHost.RunUntil(() => PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Ready, 30f));
	}

	static List<List<GemMatch>> PossibleMatches(PZGameBoard board) {
		// Runs the board's possible-match search as a coroutine and gives it two frames before
		// reading the list it fills.
		board.StartCoroutine(board.AreThereAnyPotentialMatchesCoroutine(true, true, true, null, 0, false, false, 3));
		EngineHost.RunFrames(2);
		return board.GetPossibleMatchList();
	}

	[Fact]
	public void DraggedSwapIsPlayedDestroyedRefilledWithDamageAndFillsCounted() {
		PZGameBoard board = Board("GYPKB", "BKGYP", "YPBGK", "KRGBY", "RGRPG");
		PZGame.Instance.BeginPuzzleGameplay(true);
		// These are the three reds that should line up: (0,0) and (2,0) on the bottom row, plus
		// (1,1), which the drag swaps down into (1,0).
		PZGameBlock[] reds = { board.GetGridCell(0, 0).block, board.GetGridCell(1, 1).block, board.GetGridCell(2, 0).block };
		TouchInput.Execute("drag Cell_1_0 Cell_1_1", new StringWriter());
		Assert.Equal(PZGame.PuzzleState.SwapBlocks, PZGame.Instance.GetPuzzleState());
		Settle();
		List<GemMatch> played = WPGame.Instance.matchList;
		Assert.Equal(3, played[0].origMatchCount);
		// Unity's overloaded == makes destroyed blocks compare equal to null, so all three must be
		// gone while every cell holds a block again after refill.
		Assert.All(reds, r => Assert.True(r == null));
		Assert.All(board.GetGridCells(), c => Assert.NotNull(c.block));
		List<GemMatch> standing = new List<GemMatch>();
		board.FillListWithMatches(standing, 3, false, 0);
		Assert.Empty(standing);
		// Each red gem destroyed across all matches, cascades included, must add one to the red
		// ability's CostFilled.
		int redGems = played.Sum(m => m.destroyedGems.Count(g => g.gemType == GemType.Red));
		Assert.Equal(redGems, (int)WPGame.Instance.Players[0].AbilitySet.Last().CostFilled);
		Assert.True(PZGame.Instance.TotalGemDamage >= 9f);
		// A lone three-match must deal exactly 9, so any total above 9 needs a further match in
		// the list.
		Assert.True(played.Count > 1 || PZGame.Instance.TotalGemDamage == 9f);
	}

	[Fact]
	public void SwapThatLinesUpNothingIsUndone() {
		PZGameBoard board = Board("GYPKB", "BKGYP", "YPBGK", "KRGBY", "RGRPG");
		string before = Layout(board);
		PZGame.Instance.BeginPuzzleGameplay(true);
		// Swapping K and B in the top row (y 4) lines up nothing; the board must show GYPBK until
		// UndoSwap restores the layout and returns to Play with no damage dealt.
		TouchInput.Execute("drag Cell_3_4 Cell_4_4", new StringWriter());
		Assert.True(EngineHost.RunUntil(() => PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.InvalidMove_Swapped, 5f));
		Assert.Equal("GYPBK", Layout(board).Substring(0, 5));
		PZGame.Instance.UndoSwap();
		Assert.True(EngineHost.RunUntil(() => PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Play, 5f));
		Assert.Equal(before, Layout(board));
		Assert.Equal(0f, PZGame.Instance.TotalGemDamage);
	}

	[Fact]
	public void AIListsEveryMatchingSwapRankedByWhatItDeals() {
		PZGameBoard board = Board("GYPKB", "BKGYP", "YPBGK", "KRGBY", "RGRPG");
		List<List<GemMatch>> list = PossibleMatches(board);
		Assert.True(PZGameBoard.areThereAnyPotentialMatchesResult);
		List<GemMatch> all = list.SelectMany(g => g).ToList();
		// This layout must yield exactly two matching swaps, the red one and a green one. The red
		// one comes first with the higher cached AI priority, and playing list[0][0] must resolve
		// it.
		Assert.Equal(2, all.Count);
		Assert.Equal(GemType.Red, all[0].GetGemType(0));
		Assert.Equal(new[] { board.GetGridCell(1, 1), board.GetGridCell(1, 0) }, all[0].SwappedGridCells);
		Assert.Equal(GemType.Green, all[1].GetGemType(0));
		Assert.True(all[0].CachedAIPriority > all[1].CachedAIPriority);
		PZGame.Instance.BeginPuzzleGameplay();
		PZGame.Instance.PlayMove(list[0][0]);
		Settle();
		Assert.Equal(GemType.Red, WPGame.Instance.matchList[0].GetGemType(0));
	}

	[Fact]
	public void FourMatchRanksAboveThreeMatchThatDealsMore() {
		PZGameBoard board = Board("BYRKY", "YPBRK", "RBYBK", "PRGPB", "GGYGR");
		List<GemMatch> all = PossibleMatches(board).SelectMany(g => g).ToList();
		// The top-ranked swap must be a four-match, even though the black three-match computes
		// more damage.
		Assert.Equal(4, all[0].origMatchCount);
		GemMatch black = all.Single(m => m.GetGemType(0) == GemType.Black);
		Assert.True(black.CalculateDamage(null, -1) > all[0].CalculateDamage(null, -1));
		Assert.True(all[0].CachedAIPriority > black.CachedAIPriority);
	}

	[Fact]
	public void BoardWithNoPossibleMatchIsReshuffled() {
		// Each row is the row above it shifted, and this layout must offer no matching swap.
		// Starting play must reshuffle it into a new order of the same gems with a possible move
		// and no standing match.
		PZGameBoard board = Board("RBGYP", "GYPRB", "PRBGY", "BGYPR", "YPRBG");
		string before = Layout(board);
		PZGame.Instance.BeginPuzzleGameplay(true);
		Assert.Equal(PZGame.PuzzleState.Reshuffling, PZGame.Instance.GetPuzzleState());
		Assert.True(EngineHost.RunUntil(() => PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Play, 5f));
		Assert.NotEqual(before, Layout(board));
		Assert.Equal(before.OrderBy(c => c), Layout(board).OrderBy(c => c));
		Assert.NotEmpty(PossibleMatches(board));
		List<GemMatch> standing = new List<GemMatch>();
		board.FillListWithMatches(standing, 3, false, 0);
		Assert.Empty(standing);
	}

	[Fact]
	public void FallThatLinesUpGemsResolvesAsCombo() {
		PZGameBoard board = Board("YPKGY", "KGYPB", "PYGKG", "RBBYP", "GRRBK");
		PZGame.Instance.BeginPuzzleGameplay(true);
		// The drag makes R R R on the bottom row. When it clears, G B B from row 1 falls onto the
		// B at x 3, giving B B B as the combo.
		TouchInput.Execute("drag Cell_0_0 Cell_0_1", new StringWriter());
		Settle();
		List<GemMatch> played = WPGame.Instance.matchList;
		Assert.False(played[0].isCombo);
		GemMatch combo = played[1];
		Assert.True(combo.isCombo);
		Assert.Equal(GemType.Blue, combo.GetGemType(0));
		Assert.True(PZGame.Instance.GetCascadeMultiplier() > 1f);
		Assert.True(WPGame.Instance.GetComboCount() >= 1);
	}

	[Fact]
	public void ModifiersChangeWhatAMatchDeals() {
		PZGameBoard board = Board("GYPKB", "BKGYP", "YPBGK", "KRGBY", "RRRPG");
		PlayerState user = WPGame.Instance.Players[0];
		GemMatch match = new GemMatch(false);
		// The three reds of the bottom row go into match.gems in order x 0, 1, 2.
		for (int x = 0; x < 3; x++)
			match.Add(board.GetGridCell(x, 0));
		// A plain red three-match must deal 9 for the user. Each later step builds on the one
		// before, giving 12, then 9, then 6, and the last step changes the first gem's Multiplier
		// to owner 1.
		Assert.Equal(9, match.CalculateDamage(user, -1));
		match.gems[0].SetGemModifier(GemModifier.Multiplier, 2, null, null, 0, false);
		Assert.Equal(12, match.CalculateDamage(user, -1));
		match.gems[1].SetGemModifier(GemModifier.Injured, null, null, null, 1, false);
		Assert.Equal(9, match.CalculateDamage(user, -1));
		match.gems[0].SetGemModifier(GemModifier.Multiplier, 2, null, null, 1, false);
		Assert.Equal(6, match.CalculateDamage(user, -1));
	}

	[Fact]
	public void RestoreBlocksGivesTheSavedBoardBack() {
		PZGameBoard board = Board("GYPKB", "BKGYP", "YPBGK", "KRGBY", "RGRPG");
		// The Strike with counter 3 for owner 1 must survive a save, two swaps, a recolour and a
		// cleared modifier. Each block must also point back to the cell holding it after
		// RestoreBlocks.
		board.GetGridCell(2, 2).block.SetGemModifier(GemModifier.Strike, 3, null, null, 1, false);
		string before = Layout(board);
		PZGameBoard.SavedBlockInfo[] saved = board.SaveBlocks();
		board.SwapBlocks(0, 0, 0, 1);
		board.SwapBlocks(2, 2, 3, 2);
		board.GetGridCell(4, 4).block.ChangeGemType(GemType.Red);
		board.GetGridCell(3, 2).block.SetGemModifier(GemModifier.None, null, null, null, -1, false);
		board.RestoreBlocks(saved);
		Assert.Equal(before, Layout(board));
		PZGameBlock strike = board.GetGridCell(2, 2).block;
		Assert.Equal(GemModifier.Strike, strike.GetGemModifierForOwner(1));
		Assert.Equal(3, strike.Counter);
		Assert.All(board.GetGridCells(), c => Assert.Same(c, c.block.gridCell));
	}
}
