/*
 * Builds the loot-box reveal. Titles and reward tiles are filled in, the panel tweens in, and each
 * box opens, plays its stuck tween or is passed over, depending on the loot count. A flow-specific
 * tail then plays before the panel hides: an animated fame tally for VS victories, an animated
 * health count for faction-feud victories, and just a pause for other flows. Each animated tally
 * is paired with a Populate method that writes the final values at once. Before the tutorial is
 * complete the reveal has no steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Commands;
using TMPro;

public class PostMatchLootBoxes : PostMatchReveal
{
    [SerializeField] UITweenController lootBoxesShowTween;
    [SerializeField] UITweenController lootBoxesHideTween;
    /// <summary>
    /// Boxes in reveal order; box i pairs with the i-th required gem count and the i-th reward
    /// entry.
    /// </summary>
    [SerializeField] LootBox[]         LootBoxes;
    [SerializeField] LORNETIATextMeshProUGUI lootBoxesTitle;

    [Header("Fame")]
    [SerializeField] LORNETIATextMeshProUGUI winStreakCount;
    [SerializeField] LORNETIATextMeshProUGUI winStreakBonus;
    [SerializeField] LORNETIATextMeshProUGUI famePointsTotal;
    [SerializeField] UITweenController fameShowTween;
    [SerializeField] UITweenController fameHideTween;

    [SerializeField] LORNETIATextMeshProUGUI healthRegained;
    [SerializeField] UITweenController  healthRegenShowTween;
    [SerializeField] UITweenController  healthRegenHideTween;

    /// <summary>
    /// Seconds the health count takes to climb to its total; it is also the wait when nothing was
    /// regained.
    /// </summary>
    [Header("Health bonus")]
    [SerializeField] float healthRegainedDuration = 0.5f;

    /// <summary>
    /// Seconds waited after the panel shows, after each box opens, and before the hide.
    /// </summary>
    [Header("Pauses")]
    [SerializeField] float pauseAfterIntro          = 1f;
    [SerializeField] float pauseBetweenLootBoxOpen  = 1f;
    [SerializeField] float pauseBeforeOutro         = 1f;

    /// <summary>
    /// Scene references for one box: open and stuck tweens, the progress or earned label, and the
    /// parent for its reward tile.
    /// </summary>
    [System.Serializable]
    public class LootBox
    {
        public UITweenController openTween;
        public UITweenController stuckTween;
        public LORNETIATextMeshProUGUI label;
        public RectTransform     rewardSpawnPoints;
    }

    void Start()
    {
        // The health text starts blank; only the faction-feud tail writes to it.
        healthRegained.text = string.Empty;
    }

    public override PostMatchRevealCommand Create(PostMatchController_r16 controller)
    {
        var command = new PostMatchRevealCommand();

        if (!Singleton<TutorialController>.Instance.IsFTUEComplete())
        {
            return command;
        }

        // Filling runs as the first step rather than during Create, so RewardManager is read when
        // the reveal actually starts.
        command.Add(new ActionCommand(() => { PopulateTitle(controller); PopulateLootboxRewards(controller); })); // titles, rewards
        command.Add(new UITweenCommand(lootBoxesShowTween));
        // The true flag makes this pause a skip point, so a skip within the reveal stops once the
        // intro pause has been ended.
        command.Add(new WaitCommand(pauseAfterIntro), true);

        for (var i = 0; i < LootBoxes.Length; i++)
        {
            var lootBox = LootBoxes[i];
            var n       = i; // need new variable for closure
            // The conditions are checked when the step runs: boxes below the loot count open and
            // then pause, the box at exactly the loot count plays its stuck tween, and later boxes
            // do nothing. For example, a loot count of 2 with 4 boxes opens boxes 0 and 1, sticks
            // box 2 and passes over box 3.
            command.Add(new ConditionalCommand(
                condition:        () => n < RewardManager.GetLootCount(),
                ifTrueCommand:    new SerialCommand(new UITweenCommand(lootBox.openTween),
                                                    new WaitCommand(pauseBetweenLootBoxOpen)),
                ifFalseCommand:   new ConditionalCommand(
                    condition:      () => n == RewardManager.GetLootCount(),
                    ifTrueCommand:  new UITweenCommand(lootBox.stuckTween),
                    ifFalseCommand: new WaitCommand(0))), true);
        }

        // The tail is chosen by the controller's flow type; both victory tails flag their closing
        // pause and their hide as skip points.
        if (controller.flowType == typeof(PostMatchVSVictoryFlow))
        {
            // The streak before this match is shown first, so the animation can step it up.
            command.Add(new ActionCommand(() => { PopulatePrevFame(controller); }));
            command.Add(new ParallelCommand(new UITweenCommand(fameShowTween), // sets text values
                                            new CoroutineCommand(() => AnimateFameEarned(controller),
                                                                 () => PopulateFameEarned(controller))));
            command.Add(new WaitCommand(pauseBeforeOutro), true);
            command.Add(new ParallelCommand(new UITweenCommand(fameHideTween),  new UITweenCommand(lootBoxesHideTween)), true);
        }
        else if (controller.flowType == typeof(PostMatchFactionFeudVictoryFlow))
        {
            command.Add(new UITweenCommand(healthRegenShowTween));
            command.Add(new CoroutineCommand(() => AnimateHealth(controller), () => PopulateHealth(controller)));
            command.Add(new WaitCommand(pauseBeforeOutro), true);
            command.Add(new ParallelCommand(new UITweenCommand(healthRegenHideTween),  new UITweenCommand(lootBoxesHideTween)), true);
        }
        else
        {
            // Other flows get a plain pause and hide, with no skip points.
            command.Add(new WaitCommand(pauseBeforeOutro));
            command.Add(new UITweenCommand(lootBoxesHideTween));
        }

        return command;
    }

    void PopulateTitle(PostMatchController_r16 controller)
    {
        if (controller.flowType == typeof(PostMatchVSVictoryFlow))
        {
            lootBoxesTitle.text = LORNETIALocalization.Get("!!PM_FAME");
        }
        else if (controller.flowType == typeof(PostMatchFactionFeudVictoryFlow))
        {
            lootBoxesTitle.text = LORNETIALocalization.Get("!!PM_HEALTH_BONUS");
        }
        else
        {
            lootBoxesTitle.text = LORNETIALocalization.Get("!!PM_LOOT_BOXES");
        }
    }

    void PopulateLootboxRewards(PostMatchController_r16 controller)
    {
        List<RewardEntry> rewards;
        // Road and fight-card victories show only loot-box rewards; every other flow shows the
        // looted currency.
        if (controller.flowType == typeof(PostMatchTheRoadVictoryFlow) || controller.flowType == typeof(PostMatchFightCardVictoryFlow))
        {
            rewards = RewardManager.mQuestRewards.GetLootBoxRewardsOnly();
        }
        else
        {
            rewards = RewardManager.mQuestRewards.CurrencyLooted;
        }

        int destroyedLootGems = RewardManager.GetDestroyedLootGemCount();

        // The loop stops at whichever runs out first, the threshold list or the boxes.
        for (int i = 0; i < RewardManager.GetListOfRequiredGemCount().Count; i++)
        {
            if (LootBoxes.Length <= i)
            {
                break;
            }

            LootBox lootBox = LootBoxes[i];
            int requiredGemCount = RewardManager.GetListOfRequiredGemCount()[i];

            // Thresholds are cumulative: box i is earned once the total of destroyed gems reaches
            // its threshold. An earned box gets a reward tile only when a reward exists at the
            // same index, and its spawn group's alpha is set to 0.
            if (requiredGemCount <= destroyedLootGems)
            {
                lootBox.label.text = LORNETIALocalization.Get("!!PM_EARNED");

                if (i < rewards.Count)
                {
                    var itemTile = ItemTileScript.CreateItemTile(lootBox.rewardSpawnPoints.transform);
                    itemTile.Populate(rewards[i]);
                    lootBox.rewardSpawnPoints.GetComponent<CanvasGroup>().alpha = 0;
                }
            }
            else
            {
                // An unearned box shows progress within its own band; e.g. with thresholds 3, 7
                // and 12 and 5 gems destroyed, box 1 reads "2 / 4", and box 2 reads "0 / 5"
                // because Max clamps the negative 5 - 7 to 0.
                int prevGemCount = i == 0 ? 0 : RewardManager.GetListOfRequiredGemCount()[i - 1];
                lootBox.label.text = string.Format("{0} / {1}", Mathf.Max(destroyedLootGems - prevGemCount, 0), requiredGemCount - prevGemCount);
            }
        }
    }

    // FAME
    void PopulatePrevFame(PostMatchController_r16 controller)
    {
        // The streak is lowered by one, never below zero, and reads MAX at or above the configured
        // maximum; the bonus and total are blanked for the animation to fill in.
        int previousStreak = controller.pvpReward.winstreak;
        if (previousStreak > 0)
        {
            previousStreak--;
        }

        var maxWinStreak   = DataManager<PVPConfigDataManager, DummyData>.Instance.maxWinStreak;
        winStreakCount.text = previousStreak >= maxWinStreak ? LORNETIALocalization.Get("!!PVP_WIN_STREAK_ALT") + ": " + LORNETIALocalization.Get("!!MAX") : LORNETIALocalization.Get("!!PVP_WIN_STREAK_ALT") + ": " + previousStreak.ToString();
        winStreakBonus.text = string.Empty;
        famePointsTotal.text = string.Empty;
    }

    /// <summary>
    /// Reveals the streak, then the bonus, then counts the fame total up from zero over about one
    /// second, with fixed waits between. For example, a delta of 200 gives a speed of 200 per
    /// second, so a frame of 1/60 s adds ceil(3.33) = 4. A delta of zero or less skips the count
    /// and leaves the total text blank.
    /// </summary>
    IEnumerator AnimateFameEarned(PostMatchController_r16 controller)
    {
        var winstreak          = controller.VSWinStreak;
        var maxwinstreak       = controller.VSMaxWinStreak;

        var winbonus           = controller.VSWinStreakBonus;
        var famesubtotal       = controller.pvpReward.famepointdelta;
        var famesubtotalShown  = 0;

        float duration = 1f;
        float speed = famesubtotal / duration;

        yield return new WaitForSeconds(0.5f);
        winStreakCount.text = winstreak >= maxwinstreak ? LORNETIALocalization.Get("!!PVP_WIN_STREAK_ALT") + ": " + LORNETIALocalization.Get("!!MAX") : LORNETIALocalization.Get("!!PVP_WIN_STREAK_ALT") + ": " + winstreak.ToString();
        yield return new WaitForSeconds(0.25f);
        // On a defeat the bonus reads 0.
        winStreakBonus.text = !controller.isVictory ? "0" : winbonus.ToString();
        yield return new WaitForSeconds(0.5f);

        while (famesubtotalShown < famesubtotal)
        {
            // CeilToInt makes each frame add at least 1 while speed is positive, and Min keeps the
            // shown value from passing the total.
            int step = Mathf.CeilToInt(Time.deltaTime * speed);
            famesubtotalShown = Mathf.Min(famesubtotalShown + step, famesubtotal);
            famePointsTotal.text = famesubtotalShown.ToString();
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Writes the same end values the animation reaches, with no waits.
    /// </summary>
    void PopulateFameEarned(PostMatchController_r16 controller)
    {
        var winstreak      = controller.VSWinStreak;
        var maxwinstreak   = controller.VSMaxWinStreak;
        var winbonus       = controller.VSWinStreakBonus;
        var famesubtotal   = controller.pvpReward.famepointdelta;

        winStreakCount.text = winstreak >= maxwinstreak ? LORNETIALocalization.Get("!!PVP_WIN_STREAK_ALT") + ": " + LORNETIALocalization.Get("!!MAX") : LORNETIALocalization.Get("!!PVP_WIN_STREAK_ALT") + ": " + winstreak.ToString();
        winStreakBonus.text = !controller.isVictory ? "0" : winbonus.ToString();
        famePointsTotal.text   = famesubtotal.ToString();
    }

    /// <summary>
    /// Climbs the shown value from 0 to the HP delta over healthRegainedDuration and floors the
    /// running float; e.g. a delta of 30 over 0.5 s gives 60 per second, about 1 per frame at 60
    /// fps. With no gain it shows +0 and waits the same duration.
    /// </summary>
    IEnumerator AnimateHealth(PostMatchController_r16 controller)
    {
        if (controller.factionFeudPlayerHPDelta > 0)
        {
            var speed  = controller.factionFeudPlayerHPDelta / healthRegainedDuration;
            var health = 0f;
            while (health < controller.factionFeudPlayerHPDelta)
            {
                health = Mathf.Min(health + Time.deltaTime * speed, controller.factionFeudPlayerHPDelta);
                healthRegained.text = string.Format("+{0}", Mathf.Floor(health));
                yield return null;
            }
        }
        else
        {
            healthRegained.text = "+0";
            yield return new WaitForSeconds(healthRegainedDuration);
        }
    }

    /// <summary>
    /// Writes the final health text at once, matching where the animation ends.
    /// </summary>
    void PopulateHealth(PostMatchController_r16 controller)
    {
        if (controller.factionFeudPlayerHPDelta > 0)
        {
            healthRegained.text = string.Format("+{0}", controller.factionFeudPlayerHPDelta);
        }
        else
        {
            healthRegained.text = "+0";
        }
    }
}
