/*
 * Builds the summary reveal at the end of the post-match flows: a queued first step fills the
 * panel's texts from the controller's results, the game and the player's data, and the show tweens
 * for the flow type follow. VS and feud victories show the opponent's panel, pause at a skip
 * point, then swap to the next panel; defeats show their panel and the tip together. The same flow
 * type picks both the texts and the tweens.
 */
using System;
using Commands;
using UnityEngine;

// The last reveal of every flow: the victory or the defeat summary of the match's mode, with a tip after a
// defeat.
public class PostMatchSummary : PostMatchReveal
{
	public PostMatchSummaryVictory victory;
	public PostMatchSummaryDefeat defeat;

	[SerializeField] float pauseBeforeNextInfo = 1f;

	public override PostMatchRevealCommand Create(PostMatchController_r16 controller)
	{
		PostMatchRevealCommand command = new PostMatchRevealCommand();
		// It runs when the reveal plays, not here, so it reads the controller's values as they
		// have been set by then.
		command.Add(new ActionCommand(() => Populate(controller)));
		Type flow = controller.flowType;
		if (flow == typeof(PostMatchTheRoadVictoryFlow))
		{
			command.Add(new UITweenCommand(victory.summaryRoadShowTween));
		}
		else if (flow == typeof(PostMatchVSVictoryFlow))
		{
			AddInfoSwap(command, victory.summaryVSOppInfoShowTween, victory.summaryVSOppInfoHideTween, victory.summaryVSNextInfoShowTween);
		}
		else if (flow == typeof(PostMatchFightCardVictoryFlow))
		{
			command.Add(new UITweenCommand(victory.summaryBlitzShowTween));
		}
		else if (flow == typeof(PostMatchFactionFeudVictoryFlow))
		{
			AddInfoSwap(command, victory.summaryFeudOppInfoShowTween, victory.summaryFeudOppInfoHideTween, victory.summaryFeudAllyInfoShowTween);
		}
		else
		{
			// Any flow not matched above lands here, and a feud defeat picks its panel by war
			// score: a null or zero score uses the no-war-score panel, because a lifted comparison
			// with null is false.
			UITweenController show = flow == typeof(PostMatchTheRoadDefeatFlow) ? defeat.defeatRoadShowTween
				: flow == typeof(PostMatchVSDefeatFlow) ? defeat.defeatVSShowTween
				: flow == typeof(PostMatchFightCardDefeatFlow) ? defeat.defeatBlitzShowTween
				: controller.matchWarScore > 0 ? defeat.defeatFeudShowTween : defeat.defeatFeudShowNoWarScoreTween;
			command.Add(new ParallelCommand(new UITweenCommand(show), new UITweenCommand(defeat.quoteTip.ShowTween)));
		}
		return command;
	}

	// The opponent's panel shows, stays a moment (a skip point), then makes way for the next one.
	void AddInfoSwap(PostMatchRevealCommand command, UITweenController oppShow, UITweenController oppHide, UITweenController nextShow)
	{
		command.Add(new UITweenCommand(oppShow));
		command.Add(new WaitCommand(pauseBeforeNextInfo), true);
		command.Add(new UITweenCommand(oppHide));
		command.Add(new UITweenCommand(nextShow));
	}

	void Populate(PostMatchController_r16 controller)
	{
		WPGame game = Singleton<WPGame>.Instance;
		Type flow = controller.flowType;
		victory.gameObject.SetActive(controller.isVictory);
		defeat.gameObject.SetActive(!controller.isVictory);
		// The first opponent is read up front for every flow, so OpponentPlayers must hold at
		// least one entry even for flows that do not show the name.
		string opponent = game.OpponentPlayers[0].Wrestler.Form.Name;
		int rankPoints = Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.RankPoints;
		FactionFeudData feud = Singleton<FactionFeudManager>.Instance.curFactionFeud;
		// A match with no war score counts as 0 here, so the feud texts add nothing to the ally's
		// total.
		int warScore = controller.matchWarScore ?? 0;
		if (flow == typeof(PostMatchTheRoadVictoryFlow))
		{
			victory.roadVictorySpeechBubble.text = LORNETIALocalization.Get("!!PM_ROAD_VICTORY_SPEECH");
			// The loop stops at the shorter of the name slots and the user team, so extra
			// wrestlers or extra slots are left as they were.
			for (int i = 0; i < victory.roadVictoryNames.Length && i < game.UserPlayers.Length; i++)
			{
				victory.roadVictoryNames[i].text = game.UserPlayers[i].Wrestler.Form.Name;
				victory.roadVictoryTaglines[i].text = game.UserPlayers[i].Wrestler.Form.Title;
			}
		}
		else if (flow == typeof(PostMatchVSVictoryFlow))
		{
			victory.vsVictorySSOppName.text = opponent;
			victory.vsVictorySSWinStreak.text = LORNETIALocalization.Get("!!PVP_WIN_STREAK_ALT") + ": " + controller.VSWinStreak;
			victory.vsVictorySSNoteriety.text = rankPoints.ToString();
			victory.vsVictorySSFame.text = "+" + controller.pvpReward.famepointdelta;
		}
		else if (flow == typeof(PostMatchFightCardVictoryFlow))
		{
			QuestData quest = Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest;
			LeagueData league = DataManager<LeagueDataManager, LeagueData>.Instance.GetData(quest.League.ID);
			// next is the index after this quest's, and it is shown one-based: after the quest at
			// index 1, next is 2 and reads as fight 3.
			int next = league.Quests.FindIndex(q => q.ID == quest.ID) + 1;
			bool hasNext = next < league.Quests.Count;
			foreach (Component part in new Component[] { victory.blitzVictoryNextUpName, victory.blitzVictoryNextUpTagline, victory.blitzVictoryNextFightNumber, victory.nextBlitzPrizeSpawnPoint })
			{
				part.gameObject.SetActive(hasNext);
			}
			// On the league's last quest the next-up parts are hidden and the rest is skipped,
			// including the defeat tip check, which a victory never needs.
			if (!hasNext)
			{
				return;
			}
			WrestlerData nextUp = DataManager<WrestlerDataManager, WrestlerData>.Instance.GetData(league.Quests[next].SetLoadouts[0].WrestlerID);
			victory.blitzVictoryNextUpName.text = nextUp.Name;
			victory.blitzVictoryNextUpTagline.text = nextUp.Title;
			victory.blitzVictoryNextFightNumber.text = (next + 1).ToString();
			ItemTileScript.CreateItemTile(victory.nextBlitzPrizeSpawnPoint).Populate(DataManager<QuestRewardsDataManager, QuestRewards>.Instance.GetData(league.Quests[next].ID).FirstTimeReward);
		}
		else if (flow == typeof(PostMatchFactionFeudVictoryFlow))
		{
			victory.feudOppName.text = feud.OppName;
			victory.feudOppWarScore.text = feud.OppWarScore.ToString();
			victory.feudAllyName.text = feud.AllyName;
			// The ally total shown adds this match's score to the feud's stored ally score; for
			// example, 1200 stored plus 150 earned shows 1350.
			victory.feudAllyWarScore.text = (feud.AllyWarScore + warScore).ToString();
		}
		else if (flow == typeof(PostMatchTheRoadDefeatFlow))
		{
			defeat.roadDefeatSpeechBubble.text = LORNETIALocalization.Get("!!PM_ROAD_DEFEAT_SPEECH");
		}
		else if (flow == typeof(PostMatchVSDefeatFlow))
		{
			defeat.vsDefeatOppName.text = opponent;
			defeat.vsDefeatNotorietyLoss.text = controller.pvpReward.rankpointdelta.ToString();
			defeat.vsDefeatNotoriety.text = rankPoints.ToString();
		}
		else if (flow == typeof(PostMatchFightCardDefeatFlow))
		{
			RewardEntry prize = DataManager<QuestRewardsDataManager, QuestRewards>.Instance.GetData(Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest.ID).FirstTimeReward;
			defeat.blitzDefeatRewardName.text = prize.DisplayName;
			ItemTileScript.CreateItemTile(defeat.blitzDefeatRewardSpawnPoint).Populate(prize);
		}
		else if (flow == typeof(PostMatchFactionFeudDefeatFlow))
		{
			defeat.feudDefeatWarScoreDelta.text = "+" + warScore;
			defeat.feudDefeatWarScore.text = (feud.AllyWarScore + warScore).ToString();
			defeat.feudAllyNameDefeat.text = feud.AllyName;
			defeat.feudOppNameDefeat.text = feud.OppName;
			defeat.feudOppDefeatWarScore.text = feud.OppWarScore.ToString();
		}
		if (!controller.isVictory)
		{
			// Every defeat, whatever its mode, gets the same localized tip.
			defeat.quoteTip.Populate(null, LORNETIALocalization.Get("!!PM_DEFEAT_TIP"));
		}
	}
}
