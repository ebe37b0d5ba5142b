using UnityEngine;
using Commands;

public class PostMatchFightCardDefeatFlow : PostMatchFlowCommand
{
    public PostMatchFightCardDefeatFlow(PostMatchController_r16 controller) : base(CreateCommands(controller)) { }

    /// <summary>
    /// Only the initial reveal and the summary, so the initial reveal is also the second-to-last
    /// command and completing it shows the summary buttons.
    /// </summary>
    static PostMatchRevealCommand[] CreateCommands(PostMatchController_r16 controller)
    {
        return new[]
        {
            controller.CreateInitialReveal(isVictory: false),
            controller.CreateReveal<PostMatchSummary>(),
        };
    }
}
