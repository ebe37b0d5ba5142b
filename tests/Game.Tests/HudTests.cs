/*
 * Plays the start of a loaded battle and checks the HUD cards, info popup, consumable screens,
 * damage numbers and page scroller by issuing text touch commands. Start resets the engine, loads
 * a battle of the given mode and waits up to 60 simulated seconds: for the user's turn with the
 * puzzle in play, or, when AI plays both sides, only until someone is the current player. Type
 * hands one command line to TouchInput and then runs half a second, so tweens finish and spawned
 * cards exist before anything is asserted. Find returns the named active object's component, or
 * null when none is active.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shares the "Engine" collection so these tests never overlap with others that reset the same
/// engine host.
/// </summary>
[Collection("Engine")]
public class HudTests {
	static WPGame Start(bool aiVsAi = false, string mode = "road") {
		EngineHost.Reset();
		WPGame game = BattleScene.Load(mode, 3, aiVsAi);
		Assert.True(EngineHost.RunUntil(() => aiVsAi ? game.CurrentPlayer != null : game.GetCurrentGameState() == GameState.P1Turn && PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Play, 60f));
		return game;
	}

	/// <summary>
	/// Returns whatever TouchInput wrote while running the command.
	/// </summary>
	static string Type(string line) {
		StringWriter output = new StringWriter();
		TouchInput.Execute(line, output);
		EngineHost.RunSeconds(0.5f);
		return output.ToString();
	}

	/// <summary>
	/// Returns null rather than throwing when nothing active matches, so tests can check a card has
	/// gone.
	/// </summary>
	static T Find<T>(string name) where T : Component {
		GameObject found = EngineHost.FindActiveByNameOrPath(name);
		return found != null ? found.GetComponent<T>() : null;
	}

	[Fact]
	public void TeammatesPortraitOpensTheirCardThatClosesOrTagsThemIn() {
		WPGame game = Start();
		PlayerState mate = game.UserPlayers[1];
		// Each teammate's portrait is named "portrait_" followed by its form ID.
		Type("tap portrait_" + mate.Wrestler.Form.ID);
		HUDCharacterFlyoutScript card = Find<HUDCharacterFlyoutScript>("CharacterCard(Clone)");
		Assert.Equal(mate.Wrestler.Form.Name, card.charNameText.text);
		Assert.Equal(mate.Wrestler.Form.Title, card.charTaglineText.text);
		Assert.Equal((int)mate.HP + "/" + (int)mate.MaxHP, card.charHealthText.text);
		Assert.Equal("Tap to deploy", card.tabText.text);
		// The card's ability tiles follow the order of the teammate's AbilitySet.
		Assert.Equal(mate.AbilitySet.Select(a => a.Item.Form.Name), card.GetComponentsInChildren<AbilityFillTileScript>().Select(t => t.Ability.Item.Form.Name));

		Type("tap CharacterCardClose");
		// Unity's overloaded == treats a destroyed object as null, which Assert.Null would not, so
		// the closed card is checked this way.
		Assert.True(card == null);

		Type("tap portrait_" + mate.Wrestler.Form.ID);
		// Tapping the card itself closes it and tags the teammate in; within 10 seconds the
		// teammate becomes Players[0].
		Type("tap CharacterCard(Clone)");
		Assert.Null(Find<HUDCharacterFlyoutScript>("CharacterCard(Clone)"));
		Assert.True(EngineHost.RunUntil(() => game.Players[0] == mate, 10f));
	}

	[Fact]
	public void EnemyTeamAndEnemyAbilitiesCardsShowEachEnemyAndTheirAbilitiesAndClose() {
		WPGame game = Start();
		Type("tap EnemyTeamController");
		HUDEnemyCharFlyoutScript team = Find<HUDEnemyCharFlyoutScript>("EnemyTeamCard(Clone)");
		// The team card lists every opponent but the first, by name and in order.
		Assert.Equal(game.OpponentPlayers.Skip(1).Select(p => p.Wrestler.Form.Name), team.GetComponentsInChildren<HUDCharacterFlyoutScript>().Select(c => c.charNameText.text));
		Type("tap EnemyTeamCardClose");
		Assert.True(team == null);

		// The abilities card describes Players[1], the enemy currently fighting.
		PlayerState enemy = game.Players[1];
		Type("tap EnemyAbilitiesController");
		HUDEnemyAbilityFlyoutScript abilities = Find<HUDEnemyAbilityFlyoutScript>("EnemyAbilitiesCard(Clone)");
		Assert.Equal(enemy.Wrestler.Form.Name + "'s Abilities", abilities.flyoutTitleText.text);
		HUDAbilityFlyoutScript[] tiles = abilities.GetComponentsInChildren<HUDAbilityFlyoutScript>();
		// Each tile shows the ability name with " Lv.1", and the first starts at zero charge out
		// of its link-based cost.
		Assert.Equal(enemy.AbilitySet.Select(a => a.Item.Form.Name + " Lv.1"), tiles.Select(t => t.nameText.text));
		Assert.Equal("Charge: 0/" + enemy.AbilitySet[0].GetLinkBasedCost(), tiles[0].chargeText.text);
		Type("tap EnemyAbilitiesCardClose");
		Assert.True(abilities == null);
	}

	[Fact]
	public void CharacterInfoPopupShowsTheWrestlerPagesByDraggingWithItsDotsAndCloses() {
		WPGame game = Start();
		PlayerState player = game.Players[0];
		Type("tap playerPortrait");
		BattleCharInfoPopupController popup = Find<BattleCharInfoPopupController>("battle_char_info_popup(Clone)");
		Assert.Equal(player.Wrestler.Form.Name, popup.charNameText.text);
		Assert.False(popup.statusGroupObj.activeSelf);
		Assert.Equal((int)player.HP + "/" + (int)player.MaxHP, popup.healthAmountText[0].text);
		Assert.False(popup.healthBarObjs[1].activeSelf);
		// The shown gem damage is CalculateDamage for one red gem with no modifier, truncated to a
		// whole number.
		Assert.Equal(((int)PZGameBlock.CalculateDamage(player, GemType.Red, 1, 0, GemModifier.None)).ToString(), popup.gemDamageText[0].text);
		Assert.Equal(player.AbilitySet.Count, popup.movesGrid.GetComponentsInChildren<BattleCharInfoPopupAbilityTile>().Length);
		BattleCharInfoPopupPip[] pips = popup.GetComponentsInChildren<BattleCharInfoPopupPip>();
		// A pip counts as lit when its pipHole is active; the drag swaps which of the two is lit
		// and leaves the pages at horizontal position 0.
		Assert.Equal(new[] { false, true }, pips.Select(Lit));

		Type("drag P1Obj P2Obj");
		Assert.Equal(new[] { true, false }, pips.Select(Lit));
		Assert.Equal(0f, popup.scroller.GetComponent<ScrollRect>().horizontalNormalizedPosition, 3);

		Type("tap CharInfoClose");
		Assert.True(popup == null);

		// A preview has no player; with no intro tween it takes the close tap at once.
		popup = Object.Instantiate(UIPrefabs.GetPrefab(BattleCharInfoPopupController.PREFAB_NAME)).GetComponent<BattleCharInfoPopupController>();
		popup.introTween = null;
		// With no intro tween, the close tap below finds the popup ready to close at once.
		popup.PopulateContent(player.Wrestler, false);
		popup.Show();
		Type("tap CharInfoClose");
		Assert.True(popup == null);
	}

	// Blaze's trainers give his side a strike and a block boost; Iron Duke's give his strike gems 2 more.
	[Theory]
	[InlineData("road", "Your strike gems hit for 1 more|Your block gems block 1 more", "Their strike gems hit for 2 more", 13)]
	[InlineData("vs", "", "", 12)]
	public void TrainersBoostsShowInTheInfoPopupAndCountOnStrikeAndBlockGemsButNotInPVP(string mode, string playerBoosts, string opponentBoosts, int damage) {
		WPGame game = Start(false, mode);
		Assert.Equal(playerBoosts, Boosts("playerPortrait"));
		Type("tap CharInfoClose");
		Assert.Equal(opponentBoosts, Boosts("opponentPortrait"));

		// The same board is set in both modes, a strike gem worth 3 at cell (0,0) and a block gem
		// worth 1 at (1,0); from base damage 10 road gives 13 and vs gives 12.
		PZGameBoard.Instance.GetGridCell(0, 0).block.SetGemModifier(GemModifier.Strike, 3, null, null, 1, false);
		PZGameBoard.Instance.GetGridCell(1, 0).block.SetGemModifier(GemModifier.Block, 1, null, null, 0, false);
		Assert.Equal(damage, game.GetAdjustedDamageForStrikeAndBlockGems(game.Players[0], 10));
	}

	/// <summary>
	/// The popup is left open; callers tap its close button themselves before opening another.
	/// </summary>
	static string Boosts(string portrait) {
		Type("tap " + portrait);
		BattleCharInfoPopupController popup = Find<BattleCharInfoPopupController>("battle_char_info_popup(Clone)");
		string boosts = string.Join("|", popup.GetComponentsInChildren<BattleSuperstarInfoBoostTileController>().Select(t => t.benefitText.text));
		// The no-boosts message must be shown exactly when no boost tile has text to join.
		Assert.Equal(boosts == "", popup.noBoostsMessageObj.activeSelf);
		return boosts;
	}

	/// <summary>
	/// Throws if the pip has no pipHole child.
	/// </summary>
	static bool Lit(BattleCharInfoPopupPip pip) {
		return pip.transform.Find("pipHole").gameObject.activeSelf;
	}

	[Fact]
	public void ConsumableScreenListsTheThreeShowsTheSelectedOneAndUsesIt() {
		WPGame game = Start();
		Type("tap consumableButton");
		HUDConsumableFlyoutScript card = Find<HUDConsumableFlyoutScript>("ConsumablesCard(Clone)");
		// With no hide tween the close tap destroys the card within Type's half second.
		card.hideTween = null;
		Type("tap ConsumablesCardClose");
		Assert.True(card == null);
		Type("tap consumableButton");
		// The flyout lists all three consumables in this order, which is also the index order used
		// with GetConsumableInfo below.
		Assert.Equal(new[] { "Energy Drink", "First Aid Kit", "Adrenaline Shot" }, EngineHost.FindActiveByNameOrPath("ConsumablesCard(Clone)").GetComponentsInChildren<HUDConsumableFlyoutTileScript>().Select(t => t.nameText.text));
		Type("tap consumable_flyout_adrenaline_shot");
		// Choosing one in the flyout closes the flyout and opens the use screen with all three
		// tiles filled.
		ConsumablesUseController screen = Find<ConsumablesUseController>("battle_consumable_use(Clone)");
		Assert.Null(EngineHost.FindActiveByNameOrPath("ConsumablesCard(Clone)"));
		Assert.Equal(3, screen.GetComponentsInChildren<ConsumableTileScript>().Count(t => t.Consumable != null));

		Type("tap consumable_adrenaline_shot");
		Assert.Equal("Adrenaline Shot", screen.Name.text);
		// Two are held before use; afterwards the count at index 2 drops to 1.
		Assert.Equal("Qty: 2", screen.Quantity.text);
		Assert.Equal("Charges each of your active Superstar's moves by 6.", screen.Description.text);
		Assert.True(screen.useButton.gameObject.activeSelf);

		// The copy spirals half a turn into the spawn point: as its distance shrinks to nothing, its
		// turn grows to 180 degrees.
		Transform spawn = ParticleCanvasController.Instance.VFXSpawnPointAbility;
		// The spawn point is set 100 units to the right of the selected tile, so the flying copy
		// starts at distance 100 with no turn: offset (-100, 0). At distance 50 the turn is half
		// of pi, giving offset (0, -50).
		spawn.position = ConsumableTileScript.SelectedTile.transform.position + new Vector3(100f, 0f, 0f);
		Type("tap useButton");
		// Checked on every frame the copy exists, within 0.05 of the spiral; done once both the
		// use screen and the copy are destroyed.
		Assert.True(EngineHost.RunUntil(() => {
			GameObject dup = BattleHudAbilityEffectsController.Instance.ConsumableDupTile;
			if (dup != null) {
				Vector3 off = dup.transform.position - spawn.position;
				double distance = System.Math.Sqrt(off.x * off.x + off.y * off.y), turn = System.Math.PI * (1 - distance / 100);
				Assert.Equal(-distance * System.Math.Cos(turn), off.x, 0.05);
				Assert.Equal(-distance * System.Math.Sin(turn), off.y, 0.05);
			}
			return screen == null && dup == null;
		}, 5f));
		// Each active ability gains 6 charge, capped at its own maximum.
		Assert.All(game.Players[0].AbilitySet, a => Assert.Equal(System.Math.Min(6, a.GetMaxFillAmount()), (int)a.CostFilled));
		Assert.Equal(1, game.Teams[0].GetConsumableInfo(2).count);
	}

	[Fact]
	public void ConsumableThatWouldNotHelpShowsCantUseWhichSaysWhy() {
		WPGame game = Start();
		Type("tap consumableButton");
		Type("tap consumable_flyout_energy_drink");
		ConsumablesUseController screen = Find<ConsumablesUseController>("battle_consumable_use(Clone)");
		Assert.Equal("Energy Drink", screen.Name.text);
		Assert.False(screen.useButton.gameObject.activeSelf);
		Assert.True(screen.cantUseButton.gameObject.activeSelf);
		Assert.True(screen.WarningIcon.activeSelf);

		Type("tap cantUseButton");
		// The popup gives the reason, and none of the three energy drinks at index 0 is used.
		Assert.Equal("Your Superstar already has full health.", SimplePopupController.Instance.messageText.text);
		Assert.Equal(3, game.Teams[0].GetConsumableInfo(0).count);
	}

	[Fact]
	public void DamageNumberFloatsOverTheHitWrestlerAndFades() {
		// Both sides are played by the AI here, so the test only waits, up to 120 seconds, for the
		// first hit to spawn a number.
		WPGame game = Start(true);
		Assert.True(EngineHost.RunUntil(() => EngineHost.FindActiveByNameOrPath("DamageNumber(Clone)") != null, 120f));
		DamageIndicator number = Find<DamageIndicator>("DamageNumber(Clone)");
		Assert.True(int.Parse(number.damageLabel.text) > 0);
		Assert.Equal(Color.red, number.damageLabel.color);
		// The number is red, shows positive damage, hangs under the particle canvas and is
		// destroyed within 1.1 seconds.
		Assert.Same(ParticleCanvasController.Instance.transform, number.transform.parent);
		EngineHost.RunSeconds(1.1f);
		Assert.True(number == null);
	}

	[Fact]
	public void ScrollerPageFollowsTheDragAndSnapsToWholePages() {
		EngineHost.Reset();
		BattleCharInfoPopupScroller scroller = EngineHost.CreateSceneObject("Scroller", null, typeof(BattleCharInfoPopupScroller)).GetComponent<BattleCharInfoPopupScroller>();
		// The scroller is prepared with null before its three pages are added.
		HudScene.PrepareScroller(scroller, null);
		ScrollRect rect = scroller.GetComponent<ScrollRect>();
		for (int i = 0; i < 3; i++)
			EngineHost.CreateSceneObject("Page" + i, rect.content).transform.localPosition = new Vector3(100f * i, 0f, 0f);
		scroller.Init(0);

		Type("drag Page1 Page0");
		Assert.Equal(0.5f, rect.horizontalNormalizedPosition, 3);
		Type("drag Page0 Page2");
		Assert.Equal(0f, rect.horizontalNormalizedPosition, 3);

		// With only one active page after the second Init, a drag must leave the position at
		// exactly 0.
		EngineHost.FindActiveByNameOrPath("Page1").SetActive(false);
		EngineHost.FindActiveByNameOrPath("Page2").SetActive(false);
		scroller.Init(0);
		Type("drag Page0 Page0");
		Assert.Equal(0f, rect.horizontalNormalizedPosition);
	}
}
