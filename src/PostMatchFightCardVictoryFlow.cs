/*
 * Builds the fight-card victory sequence of six reveals: initial victory reveal, single item, base
 * rewards, loot boxes, XP and summary. As built, XP is the second-to-last reveal, so finishing it
 * shows the summary buttons.
 */
using Commands;

public class PostMatchFightCardVictoryFlow : PostMatchFlowCommand
{
    public PostMatchFightCardVictoryFlow(PostMatchController_r16 controller) : base(CreateCommands(controller)){ }

    static PostMatchRevealCommand[] CreateCommands(PostMatchController_r16 controller)
    {
        return new[]
        {
            controller.CreateInitialReveal(isVictory: true),
            controller.CreateReveal<PostMatchSingleItem>(),
            controller.CreateReveal<PostMatchMultiReward>(),
            controller.CreateReveal<PostMatchLootBoxes>(),
            controller.CreateReveal<PostMatchXP>(),
            controller.CreateReveal<PostMatchSummary>(),
        };
    }
}
