/*
 * Drives whole battles through EngineHost and checks turn flow, tag-ins, revives, damage delivery
 * and the end-of-bout rules. Each test calls Start, which resets the engine and loads a battle
 * scene. It then advances frames with EngineHost.RunUntil until a game condition holds, and
 * asserts that the condition was reached within the limit. Human moves are typed as text commands
 * to TouchInput.Execute. Swap reads a copy of the live board through Gems and HasRun to pick a
 * drag that does or does not line up three. Non-public WPGame checks are reached by reflection
 * through Call.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Tests in the shared "Engine" collection are run one after another by xUnit, so they never drive
/// the engine at the same time.
/// </summary>
[Collection("Engine")]
public class BattleTests {
	/// <summary>
	/// Resets the engine before loading so the new battle starts from a fresh host, then asserts
	/// that a current player appears within a limit of 30.
	/// </summary>
	static WPGame Start(string mode, int seed, bool aiVsAi) {
		EngineHost.Reset();
		WPGame game = BattleScene.Load(mode, seed, aiVsAi);
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer != null, 30f));
		return game;
	}

	/// <summary>
	/// A bout counts as over on either victory state or on WaitForRetry, so a loss that offers a
	/// retry also ends a wait.
	/// </summary>
	static bool Over(WPGame game) {
		GameState state = game.GetCurrentGameState();
		return state == GameState.P1Victory || state == GameState.P2Victory || state == GameState.WaitForRetry;
	}

	/// <summary>
	/// The human can act only when it is P1's turn and the puzzle is also in its Play state; both
	/// must hold.
	/// </summary>
	static bool WaitingForPlayer(WPGame game) {
		return game.GetCurrentGameState() == GameState.P1Turn && PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Play;
	}

	/// <summary>
	/// Picks the non-public instance overload whose parameter types match the runtime types of args
	/// exactly, so a boxed 1 selects an int parameter; arguments must be non-null because their
	/// types come from GetType.
	/// </summary>
	static T Call<T>(WPGame game, string method, params object[] args) {
		return (T)typeof(WPGame).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(game, args);
	}

	/// <summary>
	/// Copies each cell's gem type into an [x, y] array so that candidate swaps can be tried
	/// without touching the live board.
	/// </summary>
	static GemType[,] Gems() {
		PZGameBoard board = PZGameBoard.Instance;
		GemType[,] gems = new GemType[board.gridWidth, board.gridHeight];
		for (int x = 0; x < board.gridWidth; x++)
			for (int y = 0; y < board.gridHeight; y++)
				gems[x, y] = board.GetGridCell(x, y).block.gemType;
		return gems;
	}

	/// <summary>
	/// Checks every cell for three equal gems along increasing x or increasing y; the bounds tests
	/// keep x + 2 and y + 2 inside the grid, so on a width of 5 horizontal runs start only at x 0
	/// to 2.
	/// </summary>
	static bool HasRun(GemType[,] g) {
		for (int x = 0; x < g.GetLength(0); x++)
			for (int y = 0; y < g.GetLength(1); y++)
				if ((x + 2 < g.GetLength(0) && g[x, y] == g[x + 1, y] && g[x, y] == g[x + 2, y]) || (y + 2 < g.GetLength(1) && g[x, y] == g[x, y + 1] && g[x, y] == g[x, y + 2]))
					return true;
		return false;
	}

	// The first swap of a cell with its right-hand neighbour that does (or does not) line up three.
	static string Swap(bool matching) {
		GemType[,] g = Gems();
		for (int y = 0; y < g.GetLength(1); y++)
			for (int x = 0; x + 1 < g.GetLength(0); x++) {
				// Swap the pair in the copy so that HasRun sees the board as the drag would leave
				// it.
				GemType t = g[x, y]; g[x, y] = g[x + 1, y]; g[x + 1, y] = t;
				bool run = HasRun(g);
				// Undo the swap: t still holds the original left gem, so the right cell takes back
				// the gem that moved left and the left cell gets t.
				g[x + 1, y] = g[x, y]; g[x, y] = t;
				// Pairs of equal gems are skipped because swapping them changes nothing; rows are
				// scanned bottom to top and left to right, so the first pair that fits wins.
				if (run == matching && g[x, y] != g[x + 1, y])
					return "drag Cell_" + x + "_" + y + " Cell_" + (x + 1) + "_" + y;
			}
		// null when no neighbouring pair gives the wanted result.
		return null;
	}

	/// <summary>
	/// Plays each mode AI against AI with seed 7 to a finish, then checks that the losing side is
	/// fully eliminated and that the banner shows the matching localized text.
	/// </summary>
	[Theory]
	[InlineData("road")]
	[InlineData("vs")]
	[InlineData("fightcard")]
	[InlineData("feud")]
	public void AiBattleRunsFromTheStartToAWinOrALoss(string mode) {
		WPGame game = Start(mode, 7, true);
		Assert.True(EngineHost.RunUntil(() => Over(game), 1500f));
		// One further step runs before the checks, so they see the frame after the end state was
		// reached.
		EngineHost.Step();
		bool won = game.GetCurrentGameState() == GameState.P1Victory;
		// If P1 won, every opponent must be eliminated; otherwise, every user player must be, and
		// WaitForRetry counts as a loss here.
		Assert.True((won ? game.OpponentPlayers : game.UserPlayers).All(p => (bool)p.Eliminated));
		Assert.Equal(LORNETIALocalization.Get(won ? "!!YOU_WIN" : "!!YOU_LOSE"), BattleHudController.Instance.bannerText.text);
	}

	[Fact]
	public void PlayersTypedSwapIsUndoneWhenInvalidAndPassesTheTurnWhenValid() {
		WPGame game = Start("road", 3, false);
		Assert.True(EngineHost.RunUntil(() => WaitingForPlayer(game), 30f));
		GemType[,] before = Gems();
		// A non-matching swap must pass through P1InvalidMove and back to waiting, leaving the
		// board as before and P1 still current.
		TouchInput.Execute(Swap(false), new StringWriter());
		Assert.True(EngineHost.RunUntil(() => game.GetCurrentGameState() == GameState.P1InvalidMove, 5f));
		Assert.True(EngineHost.RunUntil(() => WaitingForPlayer(game), 5f));
		Assert.Equal(before, Gems());
		Assert.Same(game.Players[0], game.CurrentPlayer);

		// Opponent HP is sampled before the valid swap so that the drop can be measured after the
		// turn passes.
		int opponentHP = game.Players[1].HP;
		TouchInput.Execute(Swap(true), new StringWriter());
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer == game.Players[1], 20f));
		Assert.True(game.Players[1].HP < opponentHP);
	}

	[Fact]
	public void EliminationsBringInTheAIsChoiceThenThePlayersTapAndAnEmptyTeamEndsTheMatch() {
		WPGame game = Start("road", 5, true);
		PlayerState first = game.Players[1];
		// The expected replacement is the remaining opponent with the most HP; OrderByDescending
		// is stable, so a tie goes to the earlier one in list order.
		PlayerState best = game.OpponentPlayers.Where(p => p != first).OrderByDescending(p => (int)p.HP).First();
		first.HP = 0;
		Assert.True(EngineHost.RunUntil(() => game.Players[1] != first, 60f));
		Assert.True((bool)first.Eliminated);
		Assert.Same(best, game.Players[1]);

		// With AI versus AI off, P1's knockout must stop at P1TagSwitchChoice and wait for the
		// portrait tap that brings in vixen.
		game.useAIvsAISettings = false;
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer == game.Players[1], 60f));
		PlayerState user = game.Players[0];
		user.HP = 0;
		Assert.True(EngineHost.RunUntil(() => game.GetCurrentGameState() == GameState.P1TagSwitchChoice, 60f));
		TouchInput.Execute("tap portrait_vixen", new StringWriter());
		Assert.Equal("vixen", game.Players[0].Wrestler.Form.ID);
		Assert.True((bool)user.Eliminated);

		// With the AI back on, the loop zeroes each newly tagged-in opponent until the bout ends,
		// which must be a P1 victory with the whole opposing team eliminated.
		game.useAIvsAISettings = true;
		Assert.True(EngineHost.RunUntil(() => {
			// HP is zeroed only while the bout runs and the current Players[1] still has HP, so
			// the same player is not knocked out twice.
			if (!Over(game) && (int)game.Players[1].HP > 0)
				game.Players[1].HP = 0;
			return Over(game);
		}, 200f));
		Assert.Equal(GameState.P1Victory, game.GetCurrentGameState());
		Assert.All(game.OpponentPlayers, p => Assert.True((bool)p.Eliminated));
	}

	[Fact]
	public void APlayersKnockedOutLastWrestlerIsOfferedAReviveThenCanGiveUp() {
		WPGame game = Start("road", 5, true);
		PlayerState user = game.Players[0];
		// Marking every other teammate eliminated leaves the user as the team's last wrestler
		// before the knockout.
		foreach (PlayerState mate in game.UserPlayers.Where(p => p != user))
			mate.Eliminated = true;
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer == game.Players[1], 60f));
		game.useAIvsAISettings = false;
		user.HP = 0;
		Assert.True(EngineHost.RunUntil(() => EngineHost.FindActiveByNameOrPath("reviveButton") != null, 60f));
		Assert.Contains("keep fighting?", EngineHost.PrintScreen());
		TouchInput.Execute("tap reviveButton", new StringWriter());
		Assert.True(EngineHost.RunUntil(() => WaitingForPlayer(game), 30f));
		// A revive must restore HP to MaxHP, return to the human's turn and then hide the button.
		Assert.Equal((int)user.MaxHP, (int)user.HP);
		Assert.True(EngineHost.RunUntil(() => EngineHost.FindActiveByNameOrPath("reviveButton") == null, 5f));

		// The second knockout is set while the AI still runs so the turn passes to Players[1].
		// Switching the AI off again lets the give-up button appear, and tapping it must end the
		// bout as P2Victory.
		user.HP = 0;
		game.useAIvsAISettings = true;
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer == game.Players[1], 60f));
		game.useAIvsAISettings = false;
		Assert.True(EngineHost.RunUntil(() => EngineHost.FindActiveByNameOrPath("giveUpButton") != null, 60f));
		TouchInput.Execute("tap giveUpButton", new StringWriter());
		Assert.True(EngineHost.RunUntil(() => Over(game), 60f));
		Assert.Equal(GameState.P2Victory, game.GetCurrentGameState());
	}

	[Fact]
	public void AttackAnimationEventsDealTheMovesWholeDamage() {
		WPGame game = Start("road", 11, true);
		PlayerState target = game.Players[1];
		// A very large HP pool keeps the target alive, so the whole move lands and the exact total
		// can be compared with 100000 - damage.
		target.MaxHP = 100000;
		target.HP = 100000;
		// The damage is read only once P1 is playing a move and the puzzle reports ready, so
		// TotalGemDamage holds the move's full value.
		Assert.True(EngineHost.RunUntil(() => game.GetCurrentGameState() == GameState.P1PlayingMove && PZGame.Instance.IsReady(), 30f));
		int damage = (int)PZGame.Instance.TotalGemDamage;
		int drops = 0, hp = target.HP;
		// Steps one frame at a time until the turn passes, counting frames where HP fell while the
		// game was Idle. At least two such drops show the damage arrives in parts that still sum
		// to the whole.
		while (game.CurrentPlayer != game.Players[1]) {
			EngineHost.Step();
			if ((int)target.HP < hp && game.GetCurrentGameState() == GameState.Idle)
				drops++;
			hp = target.HP;
		}
		Assert.True(damage > 0);
		Assert.Equal(100000 - damage, (int)target.HP);
		Assert.True(drops >= 2);
	}

	[Fact]
	public void AFiveMatchGivesAnExtraTurn() {
		WPGame game = Start("road", 2, false);
		Assert.True(EngineHost.RunUntil(() => WaitingForPlayer(game), 30f));
		PZGameBoard board = PZGameBoard.Instance;
		// Filler colours come from (column + 2 * row) % 4, so cell (1, 2) gets palette[5 % 4],
		// which is Blue. Along a row the index steps by 1 and along a column by 2, so every line
		// of three holds at least two colours and no match stands.
		GemType[] palette = { GemType.Black, GemType.Blue, GemType.Green, GemType.Yellow };
		foreach (PZGameGridCell cell in board.GetGridCells())
			cell.block.ChangeGemType(palette[(cell.gridColumn + 2 * cell.gridRow) % 4]);
		// Red at x 0, 1, 3 and 4 of row 0 leaves a gap at x 2; dragging the Red at (2, 1) down
		// fills it and makes five in a row.
		foreach (int x in new[] { 0, 1, 3, 4 })
			board.GetGridCell(x, 0).block.ChangeGemType(GemType.Red);
		board.GetGridCell(2, 1).block.ChangeGemType(GemType.Red);
		TouchInput.Execute("drag Cell_2_1 Cell_2_0", new StringWriter());
		bool opponentMoved = false;
		Assert.True(EngineHost.RunUntil(() => {
			// The flag latches if the opponent is ever current before P1's turn comes back; after
			// a five-match, it must stay false.
			opponentMoved |= game.CurrentPlayer == game.Players[1];
			return game.GetCurrentGameState() == GameState.P1Turn;
		}, 30f));
		Assert.False(opponentMoved);
	}

	[Fact]
	public void BestTeammateFollowsTheTagRules() {
		WPGame game = Start("road", 1, true);
		PlayerState[] team = game.UserPlayers;
		// At the start of the bout, an unforced pick for player 0 must return -1 and a forced pick
		// must return 1.
		Assert.Equal(-1, game.getBestTeammateIndex(0, false));
		Assert.Equal(1, game.getBestTeammateIndex(0, true));

		// With HP 10, 60 and 120, the healthiest teammate, index 2, must be picked even without
		// forcing.
		team[0].HP = 10;
		team[1].HP = 60;
		team[2].HP = 120;
		Assert.Equal(2, game.getBestTeammateIndex(0, false));

		// With full health restored, filling one ability of teammate 1 to its maximum cost must
		// make that teammate the pick.
		foreach (PlayerState player in team)
			player.HP = player.MaxHP;
		AbilityState usable = team[1].AbilitySet[0];
		usable.CostFilled = usable.GetMaxFillAmount();
		Assert.Equal(1, game.getBestTeammateIndex(0, false));
	}

	[Fact]
	public void PinsAndZeroHealthEndTheBout() {
		WPGame game = Start("road", 4, true);
		PlayerState p = game.Players[1];
		// The argument 1 is boxed as an int, which selects the int overloads of both non-public
		// checks, and it matches the index of p.
		Assert.False(Call<bool>(game, "IsEndGame", 1));
		// A pin with its counter still running must not end the bout, though the pinned icon
		// shows; once pinnedCounter reaches 0, it does.
		p.BeginPin(3, GemType.Rainbow, 10);
		Assert.False(Call<bool>(game, "IsEndGame", 1));
		Assert.False(Call<bool>(game, "CheckForEndGame", 1));
		Assert.True(BattleHudController.Instance.pinnedIcon.activeSelf);
		p.pinnedCounter = 0;
		Assert.True(Call<bool>(game, "IsEndGame", 1));
		// Submission alone must not end the bout, but zero HP does. CheckForEndGame then
		// eliminates the player and moves the game to P2Defeated.
		p.pinned = false;
		p.inSubmission = true;
		Assert.False(Call<bool>(game, "IsEndGame", 1));
		p.HP = 0;
		Assert.True(Call<bool>(game, "IsEndGame", 1));
		Assert.True(Call<bool>(game, "CheckForEndGame", 1));
		Assert.True((bool)p.Eliminated);
		Assert.Equal(GameState.P2Defeated, game.GetCurrentGameState());
	}
}
