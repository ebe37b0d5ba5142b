/*
 * Builds the base-rewards reveal. Awake creates one tile per base reward in the first layout
 * group. Create then queues the title, the panel show, each tile's show tween in order, a hold,
 * each tile's hide tween and the panel hide. Tiles are built only once, in Awake, so a later
 * change to the base rewards doesn't alter them. With no base rewards the reveal is empty.
 */
using UnityEngine;
using Commands;
using TMPro;
using System.Collections.Generic;

public class PostMatchMultiReward : PostMatchReveal
{
    /// <summary>
    /// Filled once in Awake and read by Create; the order follows GetBaseRewardsOnly.
    /// </summary>
    private List<PostMatchMultiRewardTileScript> RewardTiles = new List<PostMatchMultiRewardTileScript>();
    [SerializeField] private UITweenController multiRewardsShowTween;
    [SerializeField] private UITweenController multiRewardsHideTween;
    [SerializeField] private LORNETIATextMeshProUGUI multiRewardTitle;
    [SerializeField] private GameObject multiRewardTilePrefab;
    [SerializeField] private GameObject[] tileLayoutGroups;

    [Header("Pauses")]
    [SerializeField] private float pauseAfterIntro = 0.2f;
    [SerializeField] private float pauseBetweenRewardReveal = 0.1f;
    [SerializeField] private float pauseBeforeDisappear = 1f;
    [SerializeField] private float pauseBeforeOutro = 0.2f;

    void Awake()
    {
        PopulateRewardTiles();
    }

    public override PostMatchRevealCommand Create(PostMatchController_r16 controller)
    {
        var command = new PostMatchRevealCommand();

        if (RewardTiles.Count == 0)
        {
            return command;
        }

        command.Add(new ActionCommand(PopulateTitle));
        command.Add(new UITweenCommand(multiRewardsShowTween));
        // The intro pause and every tile show or hide step are skip points, so a single skip ends
        // at most one of these steps.
        command.Add(new WaitCommand(pauseAfterIntro), true);

        foreach (var tile in RewardTiles)
        {
            command.Add(new SerialCommand(new UITweenCommand(tile.ShowTween),
                                          new WaitCommand(pauseBetweenRewardReveal)), true);
        }

        command.Add(new WaitCommand(pauseBeforeDisappear));

        foreach (var tile in RewardTiles)
        {
            command.Add(new SerialCommand(new UITweenCommand(tile.HideTween),
                                          new WaitCommand(pauseBetweenRewardReveal)), true);
        }

        command.Add(new WaitCommand(pauseBeforeOutro));
        command.Add(new UITweenCommand(multiRewardsHideTween));

        return command;
    }

    void PopulateTitle()
    {
        multiRewardTitle.text = LORNETIALocalization.Get("!!PM_BASE_REWARDS").ToUpper();
    }

    void PopulateRewardTiles()
    {
        var baseRewards = RewardManager.mQuestRewards.GetBaseRewardsOnly();
        foreach (var r in baseRewards)
        {
            var tileObj = Instantiate(multiRewardTilePrefab, tileLayoutGroups[0].transform);
            var script = tileObj.GetComponent<PostMatchMultiRewardTileScript>();
            script.Populate(r);
            RewardTiles.Add(script);
        }

        // Only the first layout group holds tiles; the second is hidden.
        tileLayoutGroups[0].SetActive(true);
        tileLayoutGroups[1].SetActive(false);

        // The prefab is deactivated after cloning; clones made before this keep the active state
        // they were created with.
        multiRewardTilePrefab.SetActive(false);
    }
}
