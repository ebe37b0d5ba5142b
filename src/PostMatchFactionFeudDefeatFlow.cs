/*
 * Builds the faction-feud defeat sequence: the initial defeat reveal, a single-item reveal, then
 * the summary. The base flow command runs them in that order.
 */
using UnityEngine;
using Commands;

public class PostMatchFactionFeudDefeatFlow : PostMatchFlowCommand
{
    public PostMatchFactionFeudDefeatFlow(PostMatchController_r16 controller) : base(CreateCommands(controller)) { }

    static PostMatchRevealCommand[] CreateCommands(PostMatchController_r16 controller)
    {
        return new[]
        {
            controller.CreateInitialReveal(isVictory: false),
            controller.CreateReveal<PostMatchSingleItem>(),
            controller.CreateReveal<PostMatchSummary>(),
        };
    }
}
