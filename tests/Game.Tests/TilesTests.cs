/*
 * Drives fight club reward tiles, PvE prep slots, PvP opponent and offensive slots, the class info
 * popup and circuit cells through the engine host. It checks the texts, sprites, states and child
 * objects they render. Start resets the host and registers the frame, blade and superstar-info
 * prefabs the screens instantiate. PushRewards also wires a test reward tile into the rewards
 * prefab before pushing. The tests search PrintScreen dumps for object names, quoted texts and
 * bracketed sprite names. Most tests end with NoExceptions, which checks the host log as well as
 * thrown errors.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class TilesTests {
	/// <summary>
	/// Every test calls this first so that scene objects and prefabs from an earlier test are gone.
	/// It registers one frame prefab for each of the three listed themes, plus two character blade
	/// variants and the superstar info popup.
	/// </summary>
	static void Start() {
		EngineHost.Reset();
		foreach (PopupFrameController.Theme theme in new[] { PopupFrameController.Theme.Jaeger, PopupFrameController.Theme.Neon, PopupFrameController.Theme.Activate })
			EngineHost.RegisterPrefab(PopupFrameController.GetThemePrefabName(theme), typeof(PopupFrameController));
		EngineHost.RegisterPrefab("frontEnd_characterBlade_mini", typeof(CharacterBladeScript), typeof(LayoutElement));
		EngineHost.RegisterPrefab("frontEnd_characterBlade_opponent", typeof(CharacterBladeScript));
		EngineHost.RegisterPrefab("superstar_info", typeof(BattleSuperstarInfoPopupController));
	}

	static void Set(object target, string field, object value) {
		// Writes an instance field by reflection, public or private, to fill references a scene
		// would normally assign. GetField returns null for an unknown name, so a misspelt field
		// fails here with a NullReferenceException rather than silently.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	static T Push<T>(string prefabName, UIScreen.ScreenInfo info) where T : UIScreen {
		UIManager.Instance.QueuePush(prefabName, info);
		// Two frames run between queuing and lookup so the pushed screen has been set up by the
		// time TryGetScreen reads it.
		EngineHost.RunFrames(2);
		return UIManager.Instance.TryGetScreen<T>();
	}

	static UIScreen.ScreenInfo Info(params object[] pairs) {
		// Arguments alternate key then value, so Info("a", 1, "b", 2) adds a→1 and b→2. An odd
		// count throws IndexOutOfRangeException on the last key, and a non-string key fails the
		// cast.
		UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
		for (int i = 0; i < pairs.Length; i += 2)
			info.Add((string)pairs[i], pairs[i + 1]);
		return info;
	}

	static FightCard Card(string leagueID) {
		return Singleton<FightCardManager>.Instance.GetFightCardOfLeagueID(leagueID);
	}

	static FightClubRewardsScript PushRewards(UIScreen.ScreenInfo info) {
		// The tile prefab is registered anew on each push and becomes the rewards prefab's
		// rewardTilePrefab, so the popup builds its tiles from this test tile. Its opponent grid
		// gets a CanvasGroup before any copy is made.
		GameObject tile = EngineHost.RegisterPrefab("fc_reward_tile", typeof(FightClubRewardsTileScript));
		tile.GetComponent<FightClubRewardsTileScript>().opponentGrid.AddComponent<CanvasGroup>();
		UIPrefabs.GetPrefab<FightClubRewardsScript>(FightClubRewardsScript.prefabName).rewardTilePrefab = tile;
		return Push<FightClubRewardsScript>(FightClubRewardsScript.prefabName, info);
	}

	// The tiles' states from the first match to the last.
	static FightClubRewardsTileScript.State[] States(FightClubRewardsScript popup) {
		return popup.rewardTileRoot.GetComponentsInChildren<FightClubRewardsTileScript>().OrderBy(t => t.index).Select(t => t.state).ToArray();
	}

	static void NoExceptions() {
		// Fails on any log line starting with "Exception", so errors that were only logged, and
		// never thrown to the test, still fail it.
		Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void FightClubRewardsPopupShowsTheTierTilesAnimatesProgressShowsHelpAndCloses() {
		Start();
		// The tooltip controller exists before the popup so OnClickInfo later has a tooltip to
		// write the help text into.
		UIToolTipController tooltip = EngineHost.CreateSceneObject("ToolTips", null, typeof(UIToolTipController)).GetComponent<UIToolTipController>();
		FightClubRewardsScript popup = PushRewards(Info(FightClubRewardsScript.infoCurrentFightCard, Card("fc_summer_league")));
		// Three seconds let the progress animation finish before the line fills are read.
		EngineHost.RunSeconds(3f);

		string screen = EngineHost.PrintScreen();
		// For the summer card the popup shows tier 2 with a talent range of 2000 to 2999. Its tier
		// title and paging buttons stay hidden, unlike the winter card in the paging test.
		Assert.Contains("titleBarText \"Rewards: Tier 2\"", screen);
		Assert.Contains("minTalentText \"2000\"", screen);
		Assert.Contains("maxTalentText \"2999\"", screen);
		Assert.False(popup.tierTitleText.gameObject.activeSelf);
		Assert.All(popup.NextPrevButtons, b => Assert.False(b.activeSelf));
		FightClubRewardsTileScript[] tiles = popup.rewardTileRoot.GetComponentsInChildren<FightClubRewardsTileScript>().OrderBy(t => t.index).ToArray();
		// Tiles are ordered by index, so match titles count from 1 and each item tile sits in its
		// match's item spawn.
		Assert.Equal(new[] { "1", "2", "3", "4" }, tiles.Select(t => t.matchTitleText.text));
		Assert.Equal(new[] { "cash", "gold", "silver_loot_box", "vixen_token" }, tiles.Select(t => t.itemSpawn.GetComponentInChildren<ItemTileScript>().name));
		Assert.Equal("1000", tiles[0].itemSpawn.GetComponentInChildren<ItemTileScript>().countLabel.text);
		Assert.Equal(new[] { "Vixen", "Sky Valor" }, tiles[1].opponentGrid.GetComponentsInChildren<CharacterBladeScript>().Select(b => b.NameText.text));
		// Collected and reached matches have full lines, the next match a partial line, and the
		// locked last tile shows its mystery mark with an empty line.
		Assert.Equal(FightClubRewardsTileScript.State.Collected, tiles[0].state);
		Assert.Equal(1f, tiles[0].lineFill.fillAmount);
		Assert.Equal(1f, tiles[1].lineFill.fillAmount);
		Assert.Equal(0.165f, tiles[2].lineFill.fillAmount);
		Assert.True(tiles[3].LockedMyseryMark.activeSelf);
		Assert.Equal(0f, tiles[3].lineFill.fillAmount);

		popup.OnClickInfo();
		Assert.Equal(LORNETIALocalization.Get("!!FC_REWARDS_HELP"), tooltip.bodyText.text);
		Assert.True(tooltip.bodyText.gameObject.activeSelf);

		// Back closes through an outro, so a second of running passes before the screen is gone.
		popup.Back();
		EngineHost.RunSeconds(1f);
		Assert.Null(UIManager.Instance.TryGetScreen<FightClubRewardsScript>());
		NoExceptions();
	}

	[Fact]
	public void RewardTileStatesFollowTheUnlockedIndexAndTheJoinedFlag() {
		Start();
		// Summer has four matches with two already collected and the league joined. The third
		// match is the next one and the fourth stays locked.
		Assert.Equal(new[] { FightClubRewardsTileScript.State.Collected, FightClubRewardsTileScript.State.Collected, FightClubRewardsTileScript.State.NextMatch, FightClubRewardsTileScript.State.Locked },
			States(PushRewards(Info(FightClubRewardsScript.infoCurrentFightCard, Card("fc_summer_league")))));

		// Not joined: the next match stays locked.
		Start();
		Assert.Equal(new[] { FightClubRewardsTileScript.State.Collected, FightClubRewardsTileScript.State.Locked, FightClubRewardsTileScript.State.Locked },
			States(PushRewards(Info(FightClubRewardsScript.infoCurrentFightCard, Card("fc_winter_league")))));

		// Loose keys with nothing unlocked: the card is looked up from the quests' league and every tile is locked.
		Start();
		FightCard summer = Card("fc_summer_league");
		// With an unlocked index of −1 no match has been reached, so even the first tile is
		// locked. The tier key alone still gives the title its tier suffix.
		FightClubRewardsScript loose = PushRewards(Info(FightClubRewardsScript.infoRewardDataList, summer.Rewards, FightClubRewardsScript.infoCurrentTier, 2,
			FightClubRewardsScript.infoRewardCurrentUnlockedIndex, -1, FightClubRewardsScript.infoQuests, summer.League.Quests));
		Assert.All(States(loose), s => Assert.Equal(FightClubRewardsTileScript.State.Locked, s));
		Assert.Equal("Rewards: Tier 2", loose.GetComponentInChildren<PopupFrameController>().titleBarText.text);
		NoExceptions();

		// No info, or quests of a league with no card: the popup comes up all the same, a tile without opponents too.
		Start();
		// Without any info the title carries no tier suffix.
		Assert.Equal("Rewards", PushRewards(null).GetComponentInChildren<PopupFrameController>().titleBarText.text);
		NoExceptions();
		Start();
		// The four tiles still come from the summer rewards list even though the quests belong to
		// another league.
		Assert.Equal(Enumerable.Repeat(FightClubRewardsTileScript.State.Locked, 4), States(PushRewards(Info(FightClubRewardsScript.infoRewardDataList, summer.Rewards,
			FightClubRewardsScript.infoQuests, DataManager<LeagueDataManager, LeagueData>.Instance.GetData("golden_book_2").Quests))));
		FightClubRewardsTileScript tile = EngineHost.CreateSceneObject("Tile", null, typeof(FightClubRewardsTileScript)).GetComponent<FightClubRewardsTileScript>();
		// A tile populated on its own, outside any popup and with no opponents, turns index 0 into
		// the match title "1".
		tile.Populate(0, summer.Rewards[0].Items[0], Color.red);
		Assert.Equal("1", tile.matchTitleText.text);
		NoExceptions();
	}

	[Fact]
	public void TierPagingWrapsRoundBothEnds() {
		Start();
		// The winter card starts on tier 1 and has more than one tier, so the paging buttons and
		// tier texts are visible.
		FightClubRewardsScript popup = PushRewards(Info(FightClubRewardsScript.infoCurrentFightCard, Card("fc_winter_league")));
		Assert.All(popup.NextPrevButtons, b => Assert.True(b.activeSelf));
		Assert.True(popup.currentTierText.gameObject.activeSelf);
		Assert.Equal("Tier 1", popup.tierTitleText.text);

		// Prev from tier 1 wraps to tier 3, whose tiles are all locked and whose minimum talent is
		// 2500. Next then wraps back to tier 1, and a second Next reaches tier 2.
		popup.OnClickPrev();
		Assert.Equal("Tier 3", popup.tierTitleText.text);
		Assert.All(States(popup), s => Assert.Equal(FightClubRewardsTileScript.State.Locked, s));
		Assert.Equal("2500", popup.minTalentText.text);
		popup.OnClickNext();
		Assert.Equal("Tier 1", popup.tierTitleText.text);
		popup.OnClickNext();
		Assert.Equal("Tier 2", popup.tierTitleText.text);
		// Tier 2 ends at 2499, one below tier 3's 2500 minimum.
		Assert.Equal("2499", popup.maxTalentText.text);
		NoExceptions();
	}

	static PVEPrepScreenWrestlerSlot Slot(Transform screen, string name, int slot) {
		// Builds a prep slot under the given screen and fills, by reflection, the two focus gems,
		// five rarity stars and popup prefab name a scene would wire. Gems and stars are made
		// children of the slot so a dump of the slot shows the active ones.
		PVEPrepScreenWrestlerSlot s = EngineHost.CreateSceneObject(name, screen, typeof(PVEPrepScreenWrestlerSlot)).GetComponent<PVEPrepScreenWrestlerSlot>();
		s.Slot = slot;
		Set(s, "mFocusGems", new[] { new GameObject("Gem1", typeof(Image)), new GameObject("Gem2", typeof(Image)) }.Select(g => { g.transform.SetParent(s.transform, false); return g.GetComponent<Image>(); }).ToArray());
		Set(s, "RarityStars", Enumerable.Range(1, 5).Select(i => { GameObject g = new GameObject("Star" + i); g.transform.SetParent(s.transform, false); return g; }).ToArray());
		Set(s, "PopupPrefabName", "superstar_info");
		return s;
	}

	[Fact]
	public void PrepSlotShowsAFilledWrestlerOrAsksToPickWithTheRequirement() {
		Start();
		StateData state = Singleton<PlayerInfoScript>.Instance.StateData;
		// The active quest's requirements are read by slot number: Slot 2 reads "boss_club" and
		// Slot 3 reads "TrainerCount_2", matching the RequiredInfo texts asserted below.
		state.CurrentActiveQuest = new QuestData { QuestRequirements = new[] { "", "boss_club", "TrainerCount_2" } };
		Transform screen = EngineHost.CreateSceneObject("PVEPrep", null, typeof(PVEPrepScreenController)).transform;
		PVEPrepScreenWrestlerSlot filled = Slot(screen, "Slot1", 1), empty = Slot(screen, "Slot2", 2), trainers = Slot(screen, "Slot3", 3);

		// The second argument is false for the player's wrestlers; only the opponent slot in the
		// next test passes true.
		filled.Populate(new WrestlerItem("blaze", 5), false);
		empty.Populate(null, false);
		trainers.Populate(null, false);

		string slot1 = EngineHost.PrintScreen(filled.transform);
		Assert.Contains("WrestlerName \"Blaze Corrigan\"", slot1);
		Assert.Contains("WrestlerTitle \"The Daredevil\"", slot1);
		Assert.Contains("WrestlerLevel \"5\"", slot1);
		Assert.Contains("PortraitBig [Blaze_Big]", slot1);
		Assert.Contains("HealthText \"190/190\"", slot1);
		Assert.Contains("Gem1 [ClassGem_2_Face]", slot1);
		Assert.Contains("Gem2 [ClassGem_3_Face]", slot1);
		// Star4 is present and Star5 absent from the dump, so this wrestler shows four of the five
		// stars.
		Assert.Contains("Star4", slot1);
		Assert.DoesNotContain("Star5", slot1);
		Assert.Equal(LORNETIALocalization.Get("!!CLASS_BLUE"), filled.Wrestler.GetClassName());

		string slot2 = EngineHost.PrintScreen(empty.transform);
		// An empty slot asks to pick, shows the mystery portrait and the requirement, and shows no
		// class gems.
		Assert.Contains("ClickToSelect", slot2);
		Assert.Contains("PortraitBig [Mystery]", slot2);
		Assert.Contains("RequiredInfo \"Boss Club required\"", slot2);
		Assert.Contains("RequiredLogo [Stable_BossClub]", slot2);
		Assert.DoesNotContain("Gem1", slot2);
		Assert.Contains("RequiredInfo \"2 Trainers required\"", EngineHost.PrintScreen(trainers.transform));
		NoExceptions();
	}

	[Fact]
	public void PrepSlotGlowsAgainstTheOpponentsOpensTheRosterAndTheSuperstarInfo() {
		Start();
		EngineHost.CreateSceneObject("GlobalBG", null, typeof(GlobalBGScreenFadeController));
		EngineHost.RegisterPrefab("frontEnd_roster_ss", typeof(UIScreen));
		StateData state = Singleton<PlayerInfoScript>.Instance.StateData;
		WrestlerItem blaze = new WrestlerItem("blaze", 5), rex = new WrestlerItem("rex", 3), granite = new WrestlerItem("granite", 4);
		state.PlayerWrestlers = new[] { blaze, rex };
		state.OpponentWrestlers = new[] { granite };
		EngineHost.RegisterPrefab("pve_prep", typeof(PVEPrepScreenController));
		PVEPrepScreenController prep = Push<PVEPrepScreenController>("pve_prep", null);
		PVEPrepScreenWrestlerSlot blazeSlot = Slot(prep.transform, "Slot1", 1), rexSlot = Slot(prep.transform, "Slot2", 2), graniteSlot = Slot(prep.transform, "Slot3", 3), emptySlot = Slot(prep.transform, "Slot4", 4);
		blazeSlot.Populate(blaze, false);
		rexSlot.Populate(rex, false);
		graniteSlot.Populate(granite, true);
		emptySlot.Populate(null, false);
		foreach (PVEPrepScreenWrestlerSlot s in new[] { blazeSlot, rexSlot, graniteSlot })
			s.StartCoroutine(s.UpdateRPSFXSequence());
		EngineHost.RunSeconds(0.2f);

		// Blue beats red, and red beats green.
		Assert.Contains("RPSAdvantagePrefab(Clone)", EngineHost.PrintScreen(blazeSlot.transform));
		Assert.DoesNotContain("RPSAdvantagePrefab(Clone)", EngineHost.PrintScreen(rexSlot.transform));
		Assert.Contains("RPSAdvantagePrefab(Clone)", EngineHost.PrintScreen(graniteSlot.transform));

		// The info button is clicked twice in a row. After two frames the prep screen is in
		// transition, the clicked wrestler is stored as current and the roster prefab is the top
		// screen.
		blazeSlot.OnClickInfoButton(1);
		blazeSlot.OnClickInfoButton(1);
		EngineHost.RunFrames(2);
		Assert.True(prep.InTransition);
		Assert.Same(blaze, Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.CurrentWrestler);
		UIScreen roster = UIManager.Instance.TryGetScreen<UIScreen>();
		Assert.Equal("frontEnd_roster_ss(Clone)", roster.name);
		// Backing out of the roster ends the prep screen's transition. It also destroys the
		// roster, which Unity's overloaded == then reports as null.
		roster.Back();
		EngineHost.RunSeconds(1f);
		Assert.False(prep.InTransition);
		Assert.True(roster == null);

		emptySlot.OnClickSuperstarInfo();
		// An empty slot opens no popup at all.
		Assert.Equal(0, emptySlot.PopupParent.childCount);
		graniteSlot.OnClickSuperstarInfo();
		string popup = EngineHost.PrintScreen(graniteSlot.PopupParent);
		Assert.Contains("NameText \"Granite\"", popup);
		Assert.Contains("ClassText \"Brawler\"", popup);
		// The opponent flag given to Populate adds the opponent header to the popup.
		Assert.Contains("OpponentHeader", popup);
		graniteSlot.OnCloseSuperstarInfo();
		// Closing removes the popup within the second that follows.
		EngineHost.RunSeconds(1f);
		Assert.Equal(0, graniteSlot.PopupParent.childCount);
		NoExceptions();
	}

	[Fact]
	public void OpponentTileShowsTheOpponentFadesItsInfoByPositionAndCountsBoosts() {
		Start();
		EngineHost.RegisterPrefab("pvp_offense", typeof(PVPOffensiveSSController));
		PVPOffensiveSSController pvp = Push<PVPOffensiveSSController>("pvp_offense", null);
		pvp.SuperstarInfoPopupPrefab = UIPrefabs.GetPrefab("superstar_info");
		WPOpponentData opponent = new WPOpponentData { playerName = "Rival", elo = 1450, talent = 2300, wrestlerData = new[] {
			new WPOpponentWrestlerData { ID = "reaper", Level = 3 }, new WPOpponentWrestlerData { ID = "nobody" }, new WPOpponentWrestlerData { ID = "cinder", Level = 2 } } };
		PVPOpponentMatchTileScript tile = EngineHost.CreateSceneObject("OpponentTile", pvp.transform, typeof(PVPOpponentMatchTileScript)).GetComponent<PVPOpponentMatchTileScript>();
		// InfoRoot is private, so it is read by reflection and given the CanvasGroup whose alpha
		// the tile sets from its position.
		GameObject info = (GameObject)typeof(PVPOpponentMatchTileScript).GetField("InfoRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tile);
		info.AddComponent<CanvasGroup>();

		// A second populate replaces the first one's blades.
		tile.Populate(opponent);
		tile.Populate(opponent);
		pvp.selectedOpponent = opponent;
		string screen = EngineHost.PrintScreen(tile.transform);
		Assert.Contains("OpponentName \"Rival\"", screen);
		Assert.Contains("OpponentElo \"1450\"", screen);
		Assert.Contains("TeamTalent \"2300\"", screen);
		// Blade names use the wrestlers' display names, and levels come from the entry data.
		Assert.Equal(new[] { "The Reaper", "Cinder" }, tile.opponentBlades.Select(b => b.NameText.text));
		Assert.Equal("3", tile.opponentBlades[0].LevelText.text);

		// The info fades with the tile's x position: 0.65 gives alpha 0.5 and 0.05 gives full
		// alpha. At −2 the info is turned off completely, and each Step lets the tile react to the
		// move.
		tile.transform.position = new Vector3(0.65f, 0f, 0f);
		EngineHost.Step();
		Assert.Equal(0.5f, info.GetComponent<CanvasGroup>().alpha, 3);
		tile.transform.position = new Vector3(0.05f, 0f, 0f);
		EngineHost.Step();
		Assert.Equal(1f, info.GetComponent<CanvasGroup>().alpha);
		tile.transform.position = new Vector3(-2f, 0f, 0f);
		EngineHost.Step();
		Assert.False(info.activeSelf);

		// A count of 3 is written to the counter, while a count of zero hides the boost effect.
		tile.SetBoostCount(3);
		Assert.Contains("val_BoostCounter \"3\"", EngineHost.PrintScreen(tile.transform));
		tile.SetBoostCount(0);
		Assert.False(tile.BoostVFX.activeSelf);

		tile.OnClickInfo();
		// The info popup opens under the PvP screen's popup parent and shows the first opponent
		// wrestler.
		Assert.Contains("NameText \"The Reaper\"", EngineHost.PrintScreen(pvp.PopupParent));
		NoExceptions();
	}

	[Fact]
	public void OffensiveSlotPutsItsBlackFadeJustBehindTheWrestlerTile() {
		Start();
		// The row holds fade, slot and tile in that order, at sibling indexes 0, 1 and 2.
		Transform row = new GameObject("Row").transform;
		GameObject fade = new GameObject("Fade", typeof(Image));
		fade.transform.SetParent(row, false);
		PVPOffensiveSSSlot slot = new GameObject("Slot", typeof(PVPOffensiveSSSlot)).GetComponent<PVPOffensiveSSSlot>();
		slot.transform.SetParent(row, false);
		new GameObject("Tile", typeof(WrestlerTileScript)).transform.SetParent(row, false);
		slot.BlackFadeGroup = fade.GetComponent<Image>();

		// Showing the fade moves it to index 1, so the slot becomes 0 and the tile stays at 2,
		// directly after the fade.
		slot.ShowBlackFade(true);
		Assert.Equal(1, fade.transform.GetSiblingIndex());
		Assert.True(fade.activeSelf);
		slot.ShowBlackFade(false);
		Assert.False(fade.activeSelf);
	}

	[Fact]
	public void ClassStyleInfoPopupShowsTheClassStyleAndWhatTheyAreStrongAndWeakAgainst() {
		Start();
		EngineHost.RegisterPrefab("roster_class_info", typeof(RosterSuperstarClassStyleInfoScript));
		// The wrestler is passed under the "wrestler" key. Titana is shown as a Heel Brawler,
		// strong against Face Powerhouses and weak against Face Technicians.
		Push<RosterSuperstarClassStyleInfoScript>("roster_class_info", Info("wrestler", new WrestlerItem("titana", 5)));

		string screen = EngineHost.PrintScreen();
		Assert.Contains("titleBarText \"Class Info\"", screen);
		Assert.Contains("ClassIcon [ClassGem_1]", screen);
		Assert.Contains("StyleIcon [ClassGem_1_Heel]", screen);
		Assert.Contains("UserClassnameText \"BRAWLER\"", screen);
		Assert.Contains("UserStyleNameText \"HEEL\"", screen);
		Assert.Contains("ClassDescText \"Brawlers lead with red moves. Strong against Powerhouses, weak against Technicians.\"", screen);
		Assert.Contains("StyleDescText \"A Heel Brawler is strong against Face Powerhouses and weak against Face Technicians.\"", screen);
		Assert.Contains("StrongAgainstIcon [ClassGem_3_Face]", screen);
		Assert.Contains("StrongClassNameText \"Powerhouse\"", screen);
		Assert.Contains("StrongStyleNameText \"Face\"", screen);
		Assert.Contains("WeakAgainstIcon [ClassGem_2_Face]", screen);
		Assert.Contains("WeakClassNameText \"Technician\"", screen);
		NoExceptions();
	}

	[Fact]
	public void CircuitTileGivesTheRecommendedTalentPerDifficultyAndTheCellsTheirPrefabs() {
		Start();
		// road_league is a single league, not a book. Its recommended talent is 400 to 650 at
		// difficulty 0 and 900 to 900 at difficulty 1.
		CircuitTileCell road = new CircuitTileCell { League = DataManager<LeagueDataManager, LeagueData>.Instance.GetData("road_league") };
		Assert.False(road.Book);
		Assert.Equal(new[] { 400, 900 }, road.info.talentMin);
		Assert.Equal(new[] { 650, 900 }, road.info.talentMax);

		// Each cell type names its own tile prefab.
		Assert.Equal("frontEnd_tile_link", new LinksCell().GetPrefabName());
		Assert.Equal("all_skin_tile", new SkinsCell().GetPrefabName());
		Assert.Equal("frontEnd_ss_trainer_skill_tile", new TrainerSkillCell().GetPrefabName());
		Assert.Equal("frontEnd_tile_postermove", new PosterMoveTileCell().GetPrefabName());
		RBEEntry entry = new RBEEntry();
		// The leaderboard cell returns the very entry it was given when read back through its
		// derived type.
		ScrollerDataBase cell = new RBELeaderboardTileCell { Entry = entry };
		Assert.Same(entry, ((RBELeaderboardTileCell)cell).Entry);
	}

	[Fact]
	public void BookTalentSpansEveryLeagueInTheBookAndIsZeroWhereNoneHasQuests() {
		Start();
		// A book's ranges cover every league in it, one slot per difficulty, and its rewards list
		// viper_token before gold.
		CircuitTileCell book = new CircuitTileCell { League = DataManager<LeagueDataManager, LeagueData>.Instance.GetData("golden_book_1") };
		Assert.True(book.Book);
		// golden_book_3 has quests at difficulty 0 only.
		Assert.Equal(new[] { 300, 0, 800 }, book.info.talentMin);
		Assert.Equal(new[] { 700, 0, 1200 }, book.info.talentMax);
		Assert.Equal(new[] { "viper_token", "gold" }, book.info.rewards.Select(r => r.ItemRewarded.ID));
	}
}
