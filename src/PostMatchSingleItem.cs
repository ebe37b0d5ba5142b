/*
 * Builds the post-match single-item reveal as a command, choosing a builder by the controller's
 * flow type. Awake fills a map from flow type to builder, and Create looks up controller.flowType
 * in it. Each builder wraps a show, wait and hide tween sequence in a ConditionalCommand. That
 * command's predicate fills the shared banner, title and reward tile, and returns false when there
 * is nothing to show. The war-score builder also adds one metric tile per scoring row of the
 * current faction feud.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Commands;
using TMPro;

public class PostMatchSingleItem : PostMatchReveal
{
	[SerializeField] private UITweenController singleItemShowTween;

	[SerializeField] private UITweenController singleItemHideTween;

	[SerializeField] private UITweenController warScoreListShowTween;

	[SerializeField] private UITweenController warScoreListHideTween;

	[SerializeField] private Transform rewardRoot;

	[SerializeField] private LORNETIATextMeshProUGUI rewardBannerTitle;

	[SerializeField] private LORNETIATextMeshProUGUI singleItemTitle;

	[SerializeField] private Sprite warScoreIcon;

	[SerializeField] private Sprite notorietyIcon;

	[SerializeField] private GameObject warScoreMetricLayoutGroup;

	[SerializeField] private GameObject warScoreMetricTileTemplate;

	[SerializeField] private float itemOnScreenDuration = 1.0f;

	/// <summary>
	/// Filled only in Awake, so a Create call before Awake runs finds no entry and returns an empty
	/// PostMatchRevealCommand.
	/// </summary>
	private Dictionary<Type, Func<PostMatchController_r16, PostMatchRevealCommand>> factory = new Dictionary<Type, Func<PostMatchController_r16, PostMatchRevealCommand>>();

	public override PostMatchRevealCommand Create(PostMatchController_r16 controller)
	{
		Func<PostMatchController_r16, PostMatchRevealCommand> func;
		// The lookup matches the exact runtime Type, so a subclass of a registered flow type falls
		// through to the empty command.
		if(factory.TryGetValue(controller.flowType, out func) == true)
		{
			return func(controller);
		}

		return new PostMatchRevealCommand();
	}

	private void Awake()
	{
		// The Road and Fight Card victories share the first-time reward builder. The two VS flows
		// differ only in the victory flag, and both Faction Feud outcomes share the war-score
		// builder.
		factory[typeof(PostMatchTheRoadVictoryFlow)]			= CreateFirstTimeRewardReveal;

		factory[typeof(PostMatchVSVictoryFlow)]					= CreateNotorietyReveal;

		factory[typeof(PostMatchVSDefeatFlow)]					= CreateNotorietyDefeatReveal;
			
		factory[typeof(PostMatchFightCardVictoryFlow)]			= CreateFirstTimeRewardReveal;
		
		factory[typeof(PostMatchFactionFeudVictoryFlow)]		= CreateWarScoreReveal;
		factory[typeof(PostMatchFactionFeudDefeatFlow)]			= CreateWarScoreReveal;
	}

	private SerialCommand CreateRevealCommon(PostMatchController_r16 controller)
	{
		// New tween and wait commands are built on each call, so no two reveals share command
		// instances.
		return new SerialCommand(new UITweenCommand(singleItemShowTween), new WaitCommand(itemOnScreenDuration), new UITweenCommand(singleItemHideTween));
	}

	private PostMatchRevealCommand CreateFirstTimeRewardReveal(PostMatchController_r16 controller)
	{
		PostMatchRevealCommand command = new PostMatchRevealCommand();

		command.Add( new ConditionalCommand(() =>
		{
			// The lambda reads the reward when the condition is evaluated, not when the command is
			// built. The flag selects the fight-card banner text.
			return PopulateSingleItem(controller.GetFirstTimeReward(), controller.flowType == typeof(PostMatchFightCardVictoryFlow) );
		},
		CreateRevealCommon(controller), null) );

		return command;
	}

	private PostMatchRevealCommand CreateNotorietyReveal(PostMatchController_r16 controller)
	{
		PostMatchRevealCommand command = new PostMatchRevealCommand();

		command.Add( new ConditionalCommand(() =>
		{
			return PopulateNotoriety(true, controller.pvpReward);
		},
		CreateRevealCommon(controller), null) );

		return command;
	}

	private PostMatchRevealCommand CreateNotorietyDefeatReveal(PostMatchController_r16 controller)
	{
		PostMatchRevealCommand command = new PostMatchRevealCommand();

		command.Add( new ConditionalCommand(() =>
		{
			return PopulateNotoriety(false, controller.pvpReward);
		},
			new SerialCommand(new UITweenCommand(singleItemShowTween), new WaitCommand(itemOnScreenDuration), new UITweenCommand(singleItemHideTween)), null) );

		return command;
	}

	private PostMatchRevealCommand CreateWarScoreReveal(PostMatchController_r16 controller)
	{
		PostMatchRevealCommand command = new PostMatchRevealCommand();

		command.Add(new ConditionalCommand(() =>
		{
			return PopulateWarScore(controller.matchWarScore, controller.scoreBreakdown);
		},
			new SerialCommand(new ParallelCommand(new UITweenCommand(singleItemShowTween), new UITweenCommand(warScoreListShowTween)), new WaitCommand(itemOnScreenDuration),
			new ParallelCommand(new UITweenCommand(warScoreListHideTween), new UITweenCommand(singleItemHideTween))), null) );

		return command;
	}

	private bool PopulateSingleItem(RewardEntry reward, bool isFightCard = false)
	{
		// Returning false before touching any text leaves the banner and title as they were.
		if(reward == null)
		{
			return false;
		}

		singleItemTitle.text = reward.ItemRewarded.GetItemName();

		if(isFightCard == true)
		{
			rewardBannerTitle.text = LORNETIALocalization.Get("!!FC_REWARD").ToUpper();
		}
		else
		{
			rewardBannerTitle.text = LORNETIALocalization.Get("!!PM_SINGLE_ITEM_FIRST_TIME").ToUpper();
		}

		ItemTileScript i = ItemTileScript.CreateItemTile(rewardRoot.transform);
		i.Populate(reward, ItemNumberOrientation.Below, -1, null, null, false);

		return true;
	}

	private bool PopulateNotoriety(bool isVictory, WPBattleReward pvpReward)
	{
		if(pvpReward == null)
		{
			return false;
		}

		int rankPointChange = pvpReward.rankpointdelta;

		// A zero delta skips the reveal. A negative delta, such as -15 on a defeat, is still shown
		// as the tile's number.
		if(rankPointChange == 0)
		{
			return false;
		}

		// The title is cleared because the tile itself carries the rank point change.
		singleItemTitle.text = string.Empty;

		rewardBannerTitle.text = LORNETIALocalization.Get(isVictory == true ? "!!PM_SINGLE_ITEM_NOTORIETY" : "!!PM_SINGLE_ITEM_NOTORIETY_LOST").ToUpper();

		ItemTileScript i = ItemTileScript.CreateItemTile(rewardRoot);
		i.Populate("noteriety", notorietyIcon, rankPointChange, ItemNumberOrientation.Overlapping, null);

		return true;
	}

	private bool PopulateWarScore(int? warScore, Dictionary<string, object> warScoreBreakdown)
	{
		// A null war score skips the whole reveal, including the metric list.
		if(warScore == null)
		{
			return false;
		}

		singleItemTitle.text = string.Empty;

		rewardBannerTitle.text = LORNETIALocalization.Get("!!PM_SINGLE_ITEM_WAR_SCORE").ToUpper();

		ItemTileScript i = ItemTileScript.CreateItemTile(rewardRoot);
		i.Populate("warscore", warScoreIcon, warScore.Value, ItemNumberOrientation.Overlapping, null);

		FactionFeudData curFeud =  Singleton<FactionFeudManager>.Instance.curFactionFeud;
		// Each scoring row for the feud's scoringID can produce at most one metric tile.
		var list = DataManager<FactionFeudScoringDataManager, FactionFeudScoringData>.Instance.getDataForScoringId(curFeud.scoringID);

		foreach(FactionFeudScoringData f in list)
		{
			// The score restarts at zero for each row. Only positive breakdown values are added,
			// so a missing key or a value of 0 or less produces no tile for that row.
			int score = 0;
			string scoreListHeader = string.Empty;

			switch(f.Parameter)
			{
			case "FW_Damage":
			{
					if(warScoreBreakdown.ContainsKey("damage_score"))
					{
						int damageScore=TFUtils.LoadInt(warScoreBreakdown,"damage_score",0);
						if(damageScore >0)
						{
							score +=damageScore;							
						}
					}
					// The header's format string takes the row's InValue.
					scoreListHeader = string.Format (LORNETIALocalization.Get ("!!FF_BRAWL_INFO_SCORE_HEADER1"), f.InValue.ToString ());
					break;
				}

			case "FW_DefeatOpponent_StarRating":
				{
						
				int StarLevelScore = 0;
				if(warScoreBreakdown.ContainsKey("ss_defeat_score"))
				{
					StarLevelScore=TFUtils.LoadInt(warScoreBreakdown,"ss_defeat_score",0);
					if(StarLevelScore >0)
					{
					score +=StarLevelScore;							
					}
				}

				int highestRarity = 0;
				// Finds the highest rarity among the opponents. A row keeps its star score only if
				// its InValue equals that rarity. With opponent rarities 1 and 3, the InValue 3
				// row keeps ss_defeat_score and the InValue 2 row drops to 0.
				for (int index = 0; index < Singleton<WPGame>.Instance.OpponentPlayers.Length; ++index)
				{
					var playerWrestler = Singleton<WPGame>.Instance.OpponentPlayers[index];
					int starForPlayerWrestler = playerWrestler.Wrestler.Form.Rarity;
					highestRarity = Mathf.Max(starForPlayerWrestler, highestRarity);
				}
				if (f.InValue != highestRarity)
				{
					 score = 0;
				}
					
				// The header follows the highest rarity found, not the row's InValue. Rarities
				// outside 1–3 leave the header empty.
				switch(highestRarity)
				{
					case 1: 
						scoreListHeader = LORNETIALocalization.Get("!!FF_BRAWL_INFO_SCORE_HEADER2");
						break;
					case 2: 
						scoreListHeader = LORNETIALocalization.Get("!!FF_BRAWL_INFO_SCORE_HEADER3");
						break;
					case 3: 
						scoreListHeader = LORNETIALocalization.Get("!!FF_BRAWL_INFO_SCORE_HEADER4");
						break;
					default:
						break;
				}
				break;
				}

			case "FW_GemMatchBonus":
				{
					// InValue 4 reads match_4_score and InValue 5 reads match_5_score. Any other
					// InValue adds nothing, so that row gets no tile.
					switch(f.InValue)
						{
								case 4:
								{
								if(warScoreBreakdown.ContainsKey("match_4_score"))
								{
									int match4Score=TFUtils.LoadInt(warScoreBreakdown,"match_4_score",0);

										if(match4Score >0)
										{
										score +=match4Score;
										}
								}
								scoreListHeader = LORNETIALocalization.Get("!!FF_BRAWL_INFO_SCORE_HEADER5");
								break;
								}
								case 5:
								{
								if(warScoreBreakdown.ContainsKey("match_5_score"))
								{
									int match5Score=TFUtils.LoadInt(warScoreBreakdown,"match_5_score",0);
										if(match5Score >0)
										{
										score +=match5Score;
										}
								}								
								scoreListHeader = LORNETIALocalization.Get("!!FF_BRAWL_INFO_SCORE_HEADER6");
								break;
								}

						default:
							break;
						}
					break;
				}

				default:
					break;
			}
				
			// Each tile is cloned from the template under the layout group. SetActive(true) makes
			// the copy visible even if the template itself is inactive.
			if(score>0)
			{
				var scoreMetricTile = warScoreMetricLayoutGroup.transform.InstantiateAsChild(warScoreMetricTileTemplate);
				scoreMetricTile.SetActive (true);
				var scoreMetricTileScript = scoreMetricTile.GetComponent<WarScoreMetricTileScript>();
				scoreMetricTileScript.Populate(scoreListHeader,score);

			}
		}

		// Returns true even when no metric tile was added, so the war-score item still plays.
		return true;
	}
}
