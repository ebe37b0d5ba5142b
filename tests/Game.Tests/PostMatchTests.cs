/*
 * Plays battles to their end and checks the post-match panel's reveal sequence, then tests on
 * their own the command classes such sequences are built from. EndBattle loads the mode with the
 * AI on both sides, lets it play, then zeroes the losing side's active wrestler's health on each
 * frame until the panel appears. The mode theory records each distinct non-empty label text in the
 * order it first appears, up to the continue button. The command tests start serial, parallel,
 * conditional, coroutine, reveal and flow commands directly and advance simulated time with
 * RunSeconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Commands;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class PostMatchTests {
	/// <summary>
	/// WaitForRetry counts as over as well as either victory state.
	/// </summary>
	static bool Over(WPGame game) {
		GameState state = game.GetCurrentGameState();
		return state == GameState.P1Victory || state == GameState.P2Victory || state == GameState.WaitForRetry;
	}

	// The AI plays the mode's battle a while, then the losing side's wrestlers are knocked out in turn; the
	// battle's end brings up the post-match panel.
	static PostMatchController_r16 EndBattle(string mode, bool won, string quest = null) {
		EngineHost.Reset();
		WPGame game = BattleScene.Load(mode, 7, true);
		// A quest ID overrides the current active quest, so a test can end a fight card on a
		// chosen quest.
		if (quest != null)
			PlayerInfoScript.Instance.StateData.CurrentActiveQuest.ID = quest;
		Assert.True(EngineHost.RunUntil(() => game.CurrentPlayer != null, 30f));
		// Twenty seconds of AI play come before any knockout is forced.
		EngineHost.RunSeconds(20f);
		// Index 1 is the opponent and 0 the player, so won picks which side is knocked out.
		int loser = won ? 1 : 0;
		PostMatchController_r16 panel = null;
		Assert.True(EngineHost.RunUntil(() => {
			// Whoever is Players[loser] on a frame is knocked out, so the side's wrestlers fall
			// one after another until the game is over; this can take up to 300 seconds.
			if (!Over(game) && (int)game.Players[loser].HP > 0)
				game.Players[loser].HP = 0;
			panel = Object.FindObjectOfType<PostMatchController_r16>();
			return panel != null;
		}, 300f));
		return panel;
	}

	/// <summary>
	/// Throws if no label has that name.
	/// </summary>
	static string Text(PostMatchController_r16 panel, string name) {
		return panel.GetComponentsInChildren<TMP_Text>().First(t => t.name == name).text;
	}

	static bool Shown(string name) {
		return EngineHost.FindActiveByNameOrPath(name) != null;
	}

	static void Tap(string name) {
		// The command's output is thrown away.
		TouchInput.Execute("tap " + name, new StringWriter());
	}

	[Theory]
	[InlineData("road", true, "resultTitle=VICTORY", "rewardBannerTitle=FIRST TIME REWARD", "singleItemTitle=Vixen Token", "multiRewardTitle=BASE REWARDS", "lootBoxesTitle=Loot Boxes", "xpGained=+400", "roadVictoryName0=Blaze Corrigan")]
	[InlineData("road", false, "resultTitle=DEFEAT", "roadDefeatSpeechBubble=Get back on your feet: The Road is still ahead of you.")]
	[InlineData("vs", true, "resultTitle=VICTORY", "rewardBannerTitle=NOTORIETY EARNED", "lootBoxesTitle=Fame", "winStreakCount=Win Streak: 3", "famePointsTotal=210", "xpGained=+250", "vsVictorySSNoteriety=1225")]
	[InlineData("vs", false, "resultTitle=DEFEAT", "rewardBannerTitle=NOTORIETY LOST", "vsDefeatNotorietyLoss=-15", "vsDefeatNotoriety=1185")]
	[InlineData("fightcard", true, "resultTitle=VICTORY", "rewardBannerTitle=FIGHT CLUB REWARD", "singleItemTitle=Bronze Loot Box", "multiRewardTitle=BASE REWARDS", "lootBoxesTitle=Loot Boxes", "xpGained=+300", "blitzVictoryNextUpName=Cinder", "blitzVictoryNextUpTagline=The Red Giant", "blitzVictoryNextFightNumber=4")]
	[InlineData("fightcard", false, "resultTitle=DEFEAT", "blitzDefeatRewardName=Bronze Loot Box")]
	[InlineData("feud", true, "resultTitle=VICTORY", "rewardBannerTitle=WAR SCORE", "header=Damage Dealt (x2)", "lootBoxesTitle=Health Bonus", "healthRegained=+60", "xpGained=+200", "feudAllyName=Inferno Nation")]
	[InlineData("feud", false, "resultTitle=DEFEAT", "rewardBannerTitle=WAR SCORE", "feudOppNameDefeat=Golden Era")]
	public void TheModesFlowShowsItsRevealsInOrderAndEndsOnTheSummaryWithItsButtons(string mode, bool won, params string[] expected) {
		PostMatchController_r16 panel = EndBattle(mode, won);
		List<string> seen = new List<string>();
		Assert.True(EngineHost.RunUntil(() => {
			foreach (TMP_Text label in panel.GetComponentsInChildren<TMP_Text>())
				if (label.text != "" && !seen.Contains(label.name + "=" + label.text))
					seen.Add(label.name + "=" + label.text);
			return Shown("continueButton");
		}, 60f));
		// Filtering the seen list by the expected pairs keeps their order of first appearance, so
		// the check covers both presence and order while ignoring other labels.
		Assert.Equal(expected, seen.Where(expected.Contains));
		Assert.False(Shown("skipAllButton"));
		// A log line starting with "Exception" anywhere in the flow fails the test.
		Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void AWonLastFightOfACardEndsOnItsSummaryWithoutANextFight() {
		PostMatchController_r16 panel = EndBattle("fightcard", true, "fc_summer_4");
		Assert.True(EngineHost.RunUntil(() => Shown("continueButton"), 60f));
		// With the quest set, the card's reward is a Silver Loot Box and no next fight or next
		// prize is shown.
		Assert.Equal("Silver Loot Box", Text(panel, "singleItemTitle"));
		Assert.True(Shown("victory"));
		Assert.False(Shown("blitzVictoryNextUpName"));
		Assert.False(Shown("nextBlitzPrizeSpawnPoint"));
		Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void ATapEndsTheRunningStepAndTheRevealGoesOnToItsNextStop() {
		PostMatchController_r16 panel = EndBattle("road", true);
		Assert.True(EngineHost.RunUntil(() => Text(panel, "lootBoxesTitle") != "", 30f));
		// The intro pause and each of the three boxes is a stop; the fifth tap ends the reveal.
		for (int i = 0; i < 4; i++)
			Tap("skipButton");
		Assert.Equal("", Text(panel, "xpGained"));
		Tap("skipButton");
		// The fifth tap ends the last stop, so the XP gain appears at once.
		Assert.Equal("+400", Text(panel, "xpGained"));
	}

	[Fact]
	public void SkipAllLeavesTheRevealsAtTheirEndAndStartsTheSummary() {
		PostMatchController_r16 panel = EndBattle("road", true);
		Assert.True(EngineHost.RunUntil(() => Shown("skipAllButton"), 10f));
		Assert.Equal("", Text(panel, "roadVictorySpeechBubble"));
		// Skip all takes no simulated time: the end texts and level are in place right after the
		// tap.
		Tap("skipAllButton");
		Assert.Equal("What a win! The Road goes on.", Text(panel, "roadVictorySpeechBubble"));
		Assert.Equal("Loot Boxes", Text(panel, "lootBoxesTitle"));
		Assert.Equal("4", Text(panel, "level"));
		Assert.Equal("100 / 1000", Text(panel, "xpCount"));
		Assert.True(Shown("continueButton"));
		Assert.False(Shown("skipAllButton"));
	}

	[Fact]
	public void TheXPBarFillsUpToTheNextLevelAndShowsTheLevelUp() {
		PostMatchController_r16 panel = EndBattle("road", true);
		Image bar = panel.GetComponentsInChildren<Image>().First(i => i.name == "xpBar");
		List<float> levelThree = new List<float>();
		Assert.True(EngineHost.RunUntil(() => {
			// Each frame while the level label reads "3", the bar's fill is recorded.
			if (Text(panel, "level") == "3")
				levelThree.Add(bar.fillAmount);
			return Shown("continueButton");
		}, 60f));
		// The fill starts at 0.4, passes through more than 10 distinct values, and never drops,
		// since the list equals its own sorted order.
		Assert.Equal(0.4f, levelThree[0], 2);
		Assert.True(levelThree.Distinct().Count() > 10);
		Assert.Equal(levelThree.OrderBy(f => f), levelThree);
		Assert.Equal("4", Text(panel, "level"));
		Assert.Equal("100 / 1000", Text(panel, "xpCount"));
		// Level 4 with 100 of 1000 XP leaves a fill of 100 / 1000 = 0.1.
		Assert.Equal(0.1f, bar.fillAmount, 2);
		Assert.Equal(1600, PlayerInfoScript.Instance.SaveData.PlayerData.RankXP);
	}

	/// <summary>
	/// A command that appends entry to log when it runs.
	/// </summary>
	static Command Log(List<string> log, string entry) {
		return new ActionCommand(() => log.Add(entry));
	}

	[Fact]
	public void ASerialCommandRunsItsCommandsInOrder() {
		EngineHost.Reset();
		List<string> log = new List<string>();
		bool done = false;
		SerialCommand serial = new SerialCommand(Log(log, "a"), new WaitCommand(0.5f), Log(log, "b"));
		serial.onComplete += c => done = true;
		serial.Start();
		// The first action runs as soon as Start is called; "b" runs only after the 0.5 second
		// wait.
		Assert.Equal(new[] { "a" }, log);
		EngineHost.RunSeconds(0.4f);
		Assert.False(done);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(new[] { "a", "b" }, log);
		Assert.True(done);
	}

	[Fact]
	public void AParallelCommandEndsWithItsLastPart() {
		EngineHost.Reset();
		bool done = false;
		ParallelCommand parallel = new ParallelCommand(0.5f, new WaitCommand(1f), new WaitCommand(0.5f));
		parallel.onComplete += c => done = true;
		parallel.Start();
		// Completion comes after 1.4 and by 1.6 seconds, later than the longer 1 second wait
		// alone.
		EngineHost.RunSeconds(1.4f);
		Assert.False(done);
		EngineHost.RunSeconds(0.2f);
		Assert.True(done);
	}

	[Fact]
	public void AConditionalRunsItsFalseBranchOrEndsAtOnceWithoutOne() {
		EngineHost.Reset();
		List<string> log = new List<string>();
		bool done = false;
		// A false condition runs the false branch when one is given.
		new ConditionalCommand(() => false, Log(log, "true"), Log(log, "false")).Start();
		ConditionalCommand noBranch = new ConditionalCommand(() => false, Log(log, "true"));
		noBranch.onComplete += c => done = true;
		// With no false branch, a false condition completes as soon as it starts.
		noBranch.Start();
		Assert.Equal(new[] { "false" }, log);
		Assert.True(done);
	}

	[Fact]
	public void SkipToEndOnACommandNeverStartedLeavesEachPartsEndStateAndRaisesNothing() {
		EngineHost.Reset();
		List<string> log = new List<string>();
		bool done = false;
		SerialCommand serial = new SerialCommand(Log(log, "action"), new WaitCommand(5f),
			new CoroutineCommand(() => Routine(log), () => log.Add("end state")),
			new ConditionalCommand(() => true, Log(log, "branch")));
		serial.onComplete += c => done = true;
		// Skipped before starting: the action runs, the wait is passed over, the coroutine's
		// end-state callback runs in place of the routine, the conditional's branch runs, and
		// onComplete is not raised.
		serial.SkipToEnd();
		Assert.Equal(new[] { "action", "end state", "branch" }, log);
		Assert.False(done);
	}

	static IEnumerator Routine(List<string> log) {
		log.Add("routine");
		yield return null;
	}

	[Fact]
	public void SkipToNextStopsAfterTheNextSkipPointAndEndsTheRevealWhenNoneIsLeft() {
		EngineHost.Reset();
		List<string> log = new List<string>();
		bool done = false;
		PostMatchRevealCommand reveal = new PostMatchRevealCommand();
		// The parts are a wait (a skip point), a wait, log "b" (a skip point) and a wait.
		reveal.Add(new WaitCommand(5f), true);
		reveal.Add(new WaitCommand(5f));
		reveal.Add(Log(log, "b"), true);
		reveal.Add(new WaitCommand(5f));
		reveal.onComplete += c => done = true;
		reveal.Start();
		// The first skip ends the running wait, a skip point, and stops there, so "b" hasn't run;
		// the second runs through the next wait and "b" and stops; with no skip point left, the
		// third ends the reveal.
		reveal.SkipToNext();
		Assert.Empty(log);
		reveal.SkipToNext();
		Assert.Equal(new[] { "b" }, log);
		Assert.False(done);
		reveal.SkipToNext();
		Assert.True(done);
	}

	[Fact]
	public void ARevealInsertedBeforeTheSummaryRaisesTheSummaryButtons() {
		EngineHost.Reset();
		PostMatchRevealCommand[] reveals = new PostMatchRevealCommand[4];
		for (int i = 0; i < reveals.Length; i++) {
			reveals[i] = new PostMatchRevealCommand();
			reveals[i].Add(new WaitCommand(1f));
		}
		// The last reveal counts as the summary: inserting reveals[2] at index 2 puts three
		// one-second reveals before it.
		PostMatchFlowCommand flow = new PostMatchFlowCommand(reveals[0], reveals[1], reveals[3]);
		flow.InsertCommand(2, reveals[2]);
		bool summaryButtons = false;
		flow.showSummaryButtons += () => summaryButtons = true;
		flow.Start();
		// The buttons come at about 3 seconds, between the 2.9 and 3.1 second checks, after the
		// three reveals that now precede the summary.
		EngineHost.RunSeconds(2.9f);
		Assert.False(summaryButtons);
		EngineHost.RunSeconds(0.2f);
		Assert.True(summaryButtons);
	}
}
