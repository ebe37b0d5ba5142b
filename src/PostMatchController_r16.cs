using System;
using System.Collections.Generic;
using Commands;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// The post-match panel: when the match's results show it runs the reveal flow of the match's mode and
// outcome, with the skip button (next stop of the reveal), the skip-all button (to the summary) and the
// summary's continue button shown as the flow raises them.
public class PostMatchController_r16 : MonoBehaviour
{
	[SerializeField] LORNETIATextMeshProUGUI resultTitle;
	[SerializeField] UITweenController resultShowTween;
	[SerializeField] float resultOnScreenDuration = 1f;
	[SerializeField] Button skipButton;
	[SerializeField] Button skipAllButton;
	[SerializeField] Button continueButton;

	public Type flowType;
	public bool isVictory;
	public WPBattleReward pvpReward;
	public int VSWinStreak;
	public int VSMaxWinStreak;
	public int VSWinStreakBonus;
	public int factionFeudPlayerHPDelta;
	public int? matchWarScore;
	public Dictionary<string, object> scoreBreakdown;

	PostMatchFlowCommand flow;

	// Loaded ahead, the panel stays hidden until the match's results show.
	void Awake()
	{
		skipButton.onClick.AddListener(() => flow.SkipToNextInCurrentReveal());
		skipAllButton.onClick.AddListener(() => flow.SkipToSummary());
		continueButton.onClick.AddListener(() => gameObject.SetActive(false));
		skipAllButton.gameObject.SetActive(false);
		continueButton.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	public void ShowResults(bool won)
	{
		WPGame game = Singleton<WPGame>.Instance;
		StateData state = Singleton<PlayerInfoScript>.Instance.StateData;
		isVictory = won;
		RewardManager.AwardQuestRewards(state.CurrentActiveQuest, won);
		if (game.factionFeudMode)
		{
			flowType = won ? typeof(PostMatchFactionFeudVictoryFlow) : typeof(PostMatchFactionFeudDefeatFlow);
			ScoreFeudMatch(game);
		}
		else if (game.fightCardMode)
		{
			flowType = won ? typeof(PostMatchFightCardVictoryFlow) : typeof(PostMatchFightCardDefeatFlow);
		}
		else if (state.IsPVP)
		{
			flowType = won ? typeof(PostMatchVSVictoryFlow) : typeof(PostMatchVSDefeatFlow);
			ICMultiplayer.PostPVPBattleResult(won);
			pvpReward = ICMultiplayer.lastPVPBattleReward;
		}
		else
		{
			flowType = won ? typeof(PostMatchTheRoadVictoryFlow) : typeof(PostMatchTheRoadDefeatFlow);
		}
		gameObject.SetActive(true);
		flow = (PostMatchFlowCommand)Activator.CreateInstance(flowType, new object[] { this });
		flow.showSkipAllButton += () => skipAllButton.gameObject.SetActive(true);
		flow.showSummaryButtons += () =>
		{
			skipAllButton.gameObject.SetActive(false);
			continueButton.gameObject.SetActive(true);
		};
		flow.Start();
	}

	// The war score by the feud's scoring table: the damage the team dealt and the opponents it defeated.
	void ScoreFeudMatch(WPGame game)
	{
		FactionFeudData feud = Singleton<FactionFeudManager>.Instance.curFactionFeud;
		int damageScore = 0;
		int defeatScore = 0;
		foreach (FactionFeudScoringData row in DataManager<FactionFeudScoringDataManager, FactionFeudScoringData>.Instance.getDataForScoringId(feud.scoringID))
		{
			if (row.Parameter == "FW_Damage")
			{
				foreach (PlayerState player in game.UserPlayers)
				{
					damageScore += player.damageDealt * row.InValue;
				}
			}
			else if (row.Parameter == "FW_DefeatOpponent_StarRating")
			{
				foreach (PlayerState opponent in game.OpponentPlayers)
				{
					if (opponent.Eliminated && opponent.Wrestler.Form.Rarity == row.InValue)
					{
						defeatScore += row.Points;
					}
				}
			}
		}
		scoreBreakdown = new Dictionary<string, object> { { "damage_score", damageScore }, { "ss_defeat_score", defeatScore } };
		matchWarScore = damageScore + defeatScore;
		factionFeudPlayerHPDelta = isVictory ? feud.VictoryHealthBonus : 0;
	}

	// The VS win streak as it counts for fame: capped at the longest streak, with its bonus.
	public void SetPVPStackCount()
	{
		PVPConfigDataManager config = DataManager<PVPConfigDataManager, DummyData>.Instance;
		VSMaxWinStreak = config.maxWinStreak;
		VSWinStreak = Mathf.Min(pvpReward.winstreak, VSMaxWinStreak);
		VSWinStreakBonus = config.WinStreakBonus(pvpReward.winstreak);
	}

	public RewardEntry GetFirstTimeReward()
	{
		return RewardManager.mQuestRewards.FirstTimeReward;
	}

	// The banner of the outcome, held on screen a moment.
	public PostMatchRevealCommand CreateInitialReveal(bool isVictory)
	{
		PostMatchRevealCommand command = new PostMatchRevealCommand();
		command.Add(new ActionCommand(() => resultTitle.text = LORNETIALocalization.Get(isVictory ? "!!PM_VICTORY" : "!!PM_DEFEAT").ToUpper()));
		command.Add(new UITweenCommand(resultShowTween));
		command.Add(new WaitCommand(resultOnScreenDuration));
		return command;
	}

	public PostMatchRevealCommand CreateReveal<T>() where T : PostMatchReveal
	{
		return GetComponentInChildren<T>().Create(this);
	}
}
