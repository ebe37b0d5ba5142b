/*
 * Builds the faction-feud victory sequence of five reveals: initial victory reveal, single item,
 * loot boxes, XP, then summary. PostMatchLootBoxes checks for this flow type to show the health
 * regained.
 */
using Commands;

public class PostMatchFactionFeudVictoryFlow : PostMatchFlowCommand
{
    public PostMatchFactionFeudVictoryFlow(PostMatchController_r16 controller) : base(CreateCommands(controller)) { }

    static PostMatchRevealCommand[] CreateCommands(PostMatchController_r16 controller)
    {
        return new[]
        {
            controller.CreateInitialReveal(isVictory: true),
            controller.CreateReveal<PostMatchSingleItem>(),
            controller.CreateReveal<PostMatchLootBoxes>(),
            controller.CreateReveal<PostMatchXP>(),
            controller.CreateReveal<PostMatchSummary>(),
        };
    }
}
