using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[Collection("Engine")]
public class AbilityTests {
	/// <summary>
	/// Every test starts from a fresh engine, and the battle counts as ready once a current player
	/// is set, within 30 s.
	/// </summary>
	static WPGame Start(string mode, int seed, bool aiVsAi) {
		EngineHost.Reset();
		WPGame game = BattleScene.Load(mode, seed, aiVsAi);
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer != null, 30f));
		return game;
	}

	/// <summary>
	/// True only on P1's turn with the board in Play, the point at which taps and drags take
	/// effect.
	/// </summary>
	static bool WaitingForPlayer(WPGame game) {
		return game.GetCurrentGameState() == GameState.P1Turn && PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Play;
	}

	// The player's only ability becomes the one named, fully charged.
	static AbilityState Give(PlayerState player, string id) {
		AbilityState ability = new AbilityState(new AbilityItem(DataManager<AbilityDataManager, AbilityData>.Instance.GetData(id)));
		ability.CostFilled = ability.GetMaxFillAmount();
		player.AbilitySet.Clear();
		player.AbilitySet.Add(ability);
		return ability;
	}

	/// <summary>
	/// Returns whatever TouchInput printed. An empty string means the tap reached a handler, since
	/// TouchInput prints only for an unknown name, a missing handler or a non-interactable button.
	/// </summary>
	static string Tap(string name) {
		StringWriter output = new StringWriter();
		TouchInput.Execute("tap " + name, output);
		return output.ToString();
	}

	static int Count(Func<PZGameBlock, bool> match) {
		return PZGameBoard.Instance.Blocks.Count(match);
	}

	// A board with no line of three: four colours in diagonal stripes.
	static void Paint() {
		GemType[] palette = { GemType.Black, GemType.Blue, GemType.Green, GemType.Yellow };
		// The colour index is (column + 2*row) % 4. Along a row it steps 0,1,2,3, and down a
		// column it alternates two colours, e.g. Black, Green, Black at column 0.
		foreach (PZGameGridCell cell in PZGameBoard.Instance.GetGridCells())
			cell.block.ChangeGemType(palette[(cell.gridColumn + 2 * cell.gridRow) % 4]);
	}

	static void Set(int x, int y, GemType type) {
		PZGameBoard.Instance.GetGridCell(x, y).block.ChangeGemType(type);
	}

	[Fact]
	public void TheTraysTileFillsWithTheMatchedGemsOfItsColourAndShowsReady() {
		WPGame game = Start("road", 2, false);
		Assert.True(EngineHost.RunUntil(() => WaitingForPlayer(game), 30f));
		AbilityFillTileScript tile = BattleHudController.Instance.PlayerAbilitiesController.TileScripts[0];
		AbilityState sky_dive = game.Players[0].AbilitySet[0];
		Assert.Same(sky_dive, tile.Ability);
		Assert.Equal("ability_sky_dive", tile.name);
		// 9 of the 12 needed shows as a 0.75 fill, and the glow stays off until the bar is full.
		sky_dive.CostFilled = 9;
		EngineHost.RunSeconds(1f);
		Assert.Equal(0.75f, tile.FillBar.transform.localScale.x);
		Assert.False(tile.AbilityBGGlow.gameObject.activeSelf);

		Paint();
		// On the striped board (1,0) is already Blue. With Blue at (0,0) and (2,1), dragging (2,1)
		// up to (2,0) lines up three Blues in row 0.
		Set(0, 0, GemType.Blue);
		Set(2, 1, GemType.Blue);
		TouchInput.Execute("drag Cell_2_1 Cell_2_0", new StringWriter());
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer == game.Players[1], 30f));
		// Three matched Blues take the charge from 9 to 12, a full bar.
		Assert.Equal(12, (int)sky_dive.CostFilled);
		Assert.Equal(1f, tile.FillBar.transform.localScale.x);
		Assert.True(tile.CanBeUsed());
		Assert.True(tile.AbilityBGGlow.gameObject.activeSelf);

		// A tile for an empty slot has no ability to colour it by.
		AbilityFillTileScript empty = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("MoveTile"), tile.transform.parent).GetComponent<AbilityFillTileScript>();
		empty.Init(null, 1, 0, false, AbilityFillTileScript.UseType.staticDisplay);
		EngineHost.Step();
		Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void PlayerOpensTheAbilityPopupUsesTheMoveAndTapsItsTargets() {
		WPGame game = Start("road", 3, false);
		Assert.True(EngineHost.RunUntil(() => WaitingForPlayer(game), 30f));
		AbilityState twist = game.Players[0].AbilitySet[1];
		twist.CostFilled = twist.GetMaxFillAmount();
		EngineHost.RunSeconds(1f);
		Assert.Equal("", Tap("ability_fate_twister"));
		EngineHost.RunSeconds(0.5f);
		AbilityPopupController popup = Singleton<UIManager>.Instance.TryGetScreen<AbilityPopupController>();
		Assert.Equal("Fate Twister Lv.1", popup.MoveName.text);
		Assert.Equal("Destroys 3 gems of the board\nYour strike gems hit for 1 more\nYour block gems block 1 more", popup.MoveDesc.text);
		Assert.Equal("Charge: 9/9", popup.MoveCost.text);
		Assert.True(popup.UseButton.activeSelf);

		Assert.Equal("", Tap("UseButton"));
		Assert.True(EngineHost.RunUntil(() => Singleton<UIManager>.Instance.TryGetScreen<AbilityPopupController>() == null, 5f));
		Assert.Equal(0, (int)twist.CostFilled);
		Assert.True(WaitingForPlayer(game));
		int hp = game.Players[1].HP;
		PZGameBlock[] picked = { PZGameBoard.Instance.GetGridCell(1, 1).block, PZGameBoard.Instance.GetGridCell(4, 2).block, PZGameBoard.Instance.GetGridCell(6, 6).block };
		// The second tap on the same cell adds no pick. The turn stays P1Turn after (4,2), and the
		// ability fires only at the third distinct cell, (6,6).
		Tap("Cell_1_1");
		Tap("Cell_1_1");
		Tap("Cell_4_2");
		Assert.Equal(GameState.P1Turn, game.GetCurrentGameState());
		Tap("Cell_6_6");
		Assert.Equal(GameState.P1Ability, game.GetCurrentGameState());
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer == game.Players[1], 30f));
		Assert.All(picked, b => Assert.True(b == null));
		Assert.True((int)game.Players[1].HP < hp);
	}

	[Theory]
	[InlineData("sky_dive", 1)]
	[InlineData("sledgehammer", 1)]
	[InlineData("side_slam", 3)]
	[InlineData("spinebuster", 2)]
	[InlineData("low_blow", 2)]
	[InlineData("moonsault", 1)]
	[InlineData("elbow_drop", 1)]
	[InlineData("clothesline", 1)]
	[InlineData("headbutt", 2)]
	[InlineData("suplex", 1)]
	[InlineData("powerbomb", 1)]
	[InlineData("hip_toss", 3)]
	[InlineData("body_slam", 3)]
	[InlineData("dropkick", 2)]
	public void TheAiFiresItsAbilityChoosingCellsForItsScript(string id, int cells) {
		// The AI plays both sides; player 2's only ability is the one under test, fully charged.
		WPGame game = Start("road", 6, true);
		AbilityState ability = Give(game.Players[1], id);
		List<PZGameBlock> stolen = new List<PZGameBlock>();
		int chosen = 0, hp = 0, multiplied = 0;
		bool fired = false;
		Assert.True(EngineHost.RunUntil(() => {
			GameState state = game.GetCurrentGameState();
			// This runs only on the first pass at P2's turn start, while stolen is still empty. It
			// comes before the strike gems below, which fill stolen.
			if (state == GameState.P2TurnStart && stolen.Count == 0 && id == "headbutt") {
				Paint();
				Set(3, 0, GemType.Green);
			}
			if (state == GameState.P2TurnStart && stolen.Count == 0)
				foreach (PZGameGridCell cell in PZGameBoard.Instance.GetGridCells().Where(c => c.gridRow == 6 && c.gridColumn < 2)) {
					cell.block.SetGemModifier(GemModifier.Strike, 3, null, null, 0, false);
					stolen.Add(cell.block);
				}
			// Both are kept as maxima over the whole run, since the selection and the multipliers
			// need not last until the loop ends.
			chosen = Math.Max(chosen, AbilityHelp.Instance.SelectedGridCells.Count);
			multiplied = Math.Max(multiplied, Count(b => b.GetGemModifierForOwner(1) == GemModifier.Multiplier && b.gemType == GemType.Green));
			// HP is read at the first P2Ability frame, so the ability's damage shows as a drop
			// from this value.
			if (state == GameState.P2Ability && !fired) {
				fired = true;
				hp = game.Players[0].HP;
			}
			// The run ends once the turn is back with player 0 after the ability has fired.
			return fired && game.CurrentPlayer == game.Players[0];
		}, 60f));
		Assert.Equal(cells, chosen);
		Assert.Equal(0, (int)ability.CostFilled);
		if (id == "sky_dive" || id == "sledgehammer" || id == "body_slam")
			Assert.True((int)game.Players[0].HP < hp);
		if (id == "spinebuster" || id == "elbow_drop" || id == "clothesline")
			Assert.True(Count(b => b.GetGemModifierForOwner(1) == GemModifier.Strike) > 0);
		if (id == "suplex")
			Assert.True(Count(b => b.GetGemModifierForOwner(1) == GemModifier.Multiplier) > 0);
		if (id == "headbutt")
			Assert.Equal(2, multiplied);
		if (id == "dropkick")
			Assert.All(stolen, b => Assert.True(b == null));
		if (id == "low_blow")
			Assert.Equal(2, stolen.Count(b => b != null && b.ownerPlayerIndex == 1));
	}

	[Fact]
	public void AFinisherPinsTheOpponentWhoseTurnsCountDownUntilThePinWins() {
		WPGame game = Start("road", 2, true);
		PlayerState target = game.Players[1];
		// 1000 HP keeps the finisher from eliminating the target, so the pin is what decides the
		// match.
		target.MaxHP = target.HP = 1000;
		Give(game.Players[0], "sky_dive");
		List<int> counters = new List<int>();
		Assert.True(EngineHost.RunUntil(() => (bool)target.pinned, 30f));
		Assert.True((int)target.HP > 0);
		Assert.Equal(3, (int)target.pinnedCounter);
		Assert.True(BattleHudController.Instance.pinnedIcon.activeSelf);
		// A gem count of 1000 is out of reach, so the pin runs its turns down (3, 2, 1, 0) and
		// wins.
		target.pinnedGemCount = 1000;
		Assert.True(EngineHost.RunUntil(() => {
			if (counters.Count == 0 || counters[counters.Count - 1] != (int)target.pinnedCounter)
				counters.Add(target.pinnedCounter);
			return (bool)target.Eliminated;
		}, 120f));
		Assert.Equal(new[] { 3, 2, 1, 0 }, counters);
		Assert.True((bool)target.pinned);
		Assert.True(BattleHudController.Instance.turnCounterText.text == "" && !BattleHudController.Instance.pinnedGemCountText.gameObject.activeInHierarchy);
	}

	[Fact]
	public void APinIsBrokenOnceThePinnedSideDealsItsGemCount() {
		WPGame game = Start("road", 2, true);
		PlayerState target = game.Players[1];
		BattleHudController hud = BattleHudController.Instance;
		Give(game.Players[0], "sky_dive");
		Assert.True(EngineHost.RunUntil(() => (bool)target.pinned, 30f));
		// At each of the pinned side's moves the labels show its turns left and the damage it still
		// needs; its last turn needs only 1, so it kicks out.
		List<string> shown = new List<string>(), expected = new List<string>();
		List<int> needs = new List<int>();
		Assert.True(EngineHost.RunUntil(() => {
			// This records once per counter value: with the counter at 3, 2 and 1, the list holds
			// 0, 1 and 2 entries in turn.
			if (game.GetCurrentGameState() == GameState.P2AI && shown.Count == 3 - (int)target.pinnedCounter) {
				shown.Add(hud.turnCounterText.text + " / " + (hud.pinnedGemCountText.gameObject.activeInHierarchy ? hud.pinnedGemCountText.text : ""));
				expected.Add((int)target.pinnedCounter + " turns to kick out / " + target.Wrestler.Form.Name + " needs " + (int)target.pinnedGemCount + " damage to kick out");
				needs.Add(target.pinnedGemCount);
				if ((int)target.pinnedCounter == 1)
					target.pinnedGemCount = 1;
			}
			return !(bool)target.pinned;
		}, 90f));
		Assert.Equal(expected, shown);
		Assert.Equal(3, needs.Count);
		Assert.True(needs[0] > needs[1] && needs[1] > needs[2]);
		Assert.True(hud.turnCounterText.text == "" && !hud.pinnedGemCountText.gameObject.activeInHierarchy);
		Assert.True((int)target.HP > 0);
		Assert.False((bool)target.Eliminated);
		Assert.Same(target, game.Players[1]);
	}

	[Fact]
	public void InTheLadderAPinIsWornDownByThePinnedSidesMatchedGems() {
		WPGame game = Start("road", 2, true);
		PlayerState target = game.Players[1];
		game.inLadderState = true;
		target.BeginPin(3, GemType.Rainbow, 1000);
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer == target, 30f));
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer != target, 30f));
		// Starting from 1000, one turn must take off at least 3 (one line of three) without
		// clearing the count.
		Assert.InRange((int)target.pinnedGemCount, 1, 997);
	}

	[Fact]
	public void ASubmissionHurtsTheHeldSideEachTurnUntilItsGemsAreGone() {
		WPGame game = Start("road", 4, true);
		PlayerState target = game.Players[1];
		// 1000 HP means 8 a turn cannot eliminate the held side before its submission gems clear.
		target.MaxHP = target.HP = 1000;
		Give(game.Players[0], "jaw_claw");
		Assert.True(EngineHost.RunUntil(() => (bool)target.inSubmission, 30f));
		// jaw_claw leaves three submission gems for player index 0, each with counter 3, and 8
		// damage a turn.
		Assert.Equal(3, Count(b => b.GetGemModifierForOwner(0) == GemModifier.Submission && b.Counter == 3));
		Assert.Equal(8, target.submissionDamage);
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer == target, 30f));
		int hp = target.HP;
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer != target, 30f));
		// One full turn of the held side costs exactly the submission damage.
		Assert.Equal(hp - 8, (int)target.HP);
		Assert.True(EngineHost.RunUntil(() => !(bool)target.inSubmission, 60f));
		Assert.Equal(0, Count(b => b.gemModifier == GemModifier.Submission));
		Assert.False((bool)target.Eliminated);
	}

	[Fact]
	public void AFiveMatchLeavesARainbowGemAndAWinTurnsTheHealthLeftIntoLootGems() {
		WPGame game = Start("road", 2, false);
		Assert.True(EngineHost.RunUntil(() => WaitingForPlayer(game), 30f));
		Paint();
		// Reds at columns 0, 1, 3 and 4 of row 0 and at (2,1). Dragging (2,1) up fills the gap for
		// a line of five.
		foreach (int x in new[] { 0, 1, 3, 4 })
			Set(x, 0, GemType.Red);
		Set(2, 1, GemType.Red);
		TouchInput.Execute("drag Cell_2_1 Cell_2_0", new StringWriter());
		Assert.True(EngineHost.RunUntil(() => WaitingForPlayer(game), 30f));
		Assert.Equal(GemType.Rainbow, PZGameBoard.Instance.GetGridCell(2, 0).block.gemType);

		game.useAIvsAISettings = true;
		int loot = 0;
		Assert.True(EngineHost.RunUntil(() => {
			// This relies on GameState order. In every state before P2Defeated, player 2's HP is
			// forced back to 0 whenever it is above it.
			if (game.GetCurrentGameState() < GameState.P2Defeated && (int)game.Players[1].HP > 0)
				game.Players[1].HP = 0;
			// Loot gems are counted at their peak, which must reach MaxLootGemCount.
			loot = Math.Max(loot, Count(b => b.gemType == GemType.Loot));
			return game.GetCurrentGameState() == GameState.P1Victory;
		}, 200f));
		Assert.Equal(game.MaxLootGemCount, loot);
	}

	// The cells the AI picks for the player's ability: its own choice, before the ability fires.
	static List<PZGameGridCell> AiPicks(WPGame game, string id, int count) {
		Give(game.Players[0], id);
		// Give put the ability in slot 0, so that slot is the selected one.
		BattleHudController.Instance.SelectedSlot = 0;
		List<PZGameGridCell> picks = new List<PZGameGridCell>();
		bool done = false;
		// A null cell marks the end of the picks. Each pick also joins the selection, which is
		// cleared afterwards so calls do not carry picks over.
		game.RunSelectGridCellAI(0, count, cell => {
			if (cell == null)
				done = true;
			else {
				picks.Add(cell);
				AbilityHelp.Instance.SelectedGridCells.Add(cell);
			}
		}, null, GemType.None);
		Assert.True(EngineHost.RunUntil(() => done, 10f));
		AbilityHelp.Instance.SelectedGridCells.Clear();
		return picks;
	}

	[Fact]
	public void TheAiTakesTheRichestColumnTheSwapThatLinesUpAndAStrikeGemInItsOwnNextMatch() {
		WPGame game = Start("road", 8, false);
		Assert.True(EngineHost.RunUntil(() => WaitingForPlayer(game), 30f));
		PZGameBoard board = PZGameBoard.Instance;
		PlayerState player = game.Players[0];
		// This fills the possible-match list read below, and the Step gives the coroutine a frame
		// to run.
		board.StartCoroutine(board.AreThereAnyPotentialMatchesCoroutine(true, true, true, null, 0, false, false, 3, player));
		EngineHost.Step();
		List<List<GemMatch>> matches = board.GetPossibleMatchList();
		PZGameBlock strike = AiPicks(game, "spinebuster", 1)[0].block;
		// The strike gem must sit in a later possible match, not in the first one.
		Assert.False(matches[0][0].IsInGemMatch(strike));
		Assert.Contains(matches.SelectMany(g => g).Skip(1), m => m.IsInGemMatch(strike));

		Paint();
		// Column 5 alternates Purple and Black top to bottom, and sky_dive's single pick must land
		// in it.
		for (int y = 0; y < board.gridHeight; y++)
			Set(5, y, y % 2 == 0 ? GemType.Purple : GemType.Black);
		PZGameGridCell column = AiPicks(game, "sky_dive", 1)[0];
		Assert.Equal(5, column.gridColumn);

		Paint();
		// With Reds at (0,0) and (1,0), side_slam's pick must be (2,0), and that gem stays Green
		// after the pick.
		Set(0, 0, GemType.Red);
		Set(1, 0, GemType.Red);
		Assert.Same(board.GetGridCell(2, 0), AiPicks(game, "side_slam", 1)[0]);
		Assert.Equal(GemType.Green, board.GetGridCell(2, 0).block.gemType);

		// With no possible match, the multiplier's cell is left to the fallback.
		board.GetPossibleMatchList().Clear();
		Assert.Single(AiPicks(game, "suplex", 1));
		Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void NoAbilityIsEligibleWhilePinnedOrInASubmission() {
		WPGame game = Start("road", 3, false);
		Assert.True(EngineHost.RunUntil(() => WaitingForPlayer(game), 30f));
		PlayerState user = game.Players[0];
		AbilityState twist = user.AbilitySet[1];
		twist.CostFilled = twist.GetMaxFillAmount();
		Assert.True(user.CanUseAbility(twist));
		// A pin alone makes the fully charged ability unusable, and the popup shows the
		// pinned-or-submitted tooltip.
		user.BeginPin(3, GemType.Rainbow, 10);
		Assert.False(user.CanUseAbility(twist));
		Tap("ability_fate_twister");
		EngineHost.RunSeconds(0.5f);
		AbilityPopupController popup = Singleton<UIManager>.Instance.TryGetScreen<AbilityPopupController>();
		Assert.False(popup.UseButton.activeSelf);
		Assert.True(popup.CantUseGroup.activeSelf);
		Assert.False(popup.selectedTile.CanBeUsed());
		Assert.Equal(LORNETIALocalization.Get("!!CANT_USE_ABILITY_WHEN_PINNED_OR_SUBMITTED"), popup.selectedTile.TooltipText.text);

		// Clearing the pin and starting a submission checks the same rule for submissions.
		user.pinned = false;
		user.BeginSubmission(8, 3, GemType.Rainbow, GemType.None, GemSelectionType.Manual, GemModifier.Submission, 3, null);
		Assert.False(user.IsAbilityEligible(twist));
		user.inSubmission = false;
		Assert.True(user.IsAbilityEligible(twist));
	}

	[Fact]
	public void ATileIsUsableOnlyOnceItsShownChargeReachesTheCost() {
		WPGame game = Start("road", 3, false);
		Assert.True(EngineHost.RunUntil(() => WaitingForPlayer(game), 30f));
		AbilityState twist = game.Players[0].AbilitySet[1];
		twist.CostFilled = twist.GetMaxFillAmount() - 1;
		Tap("ability_fate_twister");
		EngineHost.RunSeconds(0.5f);
		AbilityPopupController popup = Singleton<UIManager>.Instance.TryGetScreen<AbilityPopupController>();
		AbilityFillTileScript tile = popup.selectedTile;
		Assert.Same(twist, tile.Ability);
		Assert.False(tile.CanBeUsed());
		Assert.True(popup.NotReadyGroup.activeSelf);
		Assert.False(popup.UseButton.activeSelf);

		twist.CostFilled = twist.GetMaxFillAmount();
		// The tile follows its shown fill, not the charge. It becomes usable only once the fill
		// animation reaches the new target, within half a second.
		tile.SetTargetValue(twist.CostFilled);
		Assert.False(tile.CanBeUsed());
		EngineHost.RunSeconds(0.5f);
		Assert.True(tile.CanBeUsed());
		Assert.Equal(1f, tile.FillBar.transform.localScale.x);
	}
}

