/// <summary>
/// Builds a victory flow of the initial reveal, passed true, then reveals for single item, multi
/// reward, loot boxes and XP, and finally the summary.
/// </summary>
public class PostMatchTheRoadVictoryFlow : PostMatchFlowCommand
{
	public PostMatchTheRoadVictoryFlow(PostMatchController_r16 controller) : base(CreateCommands(controller))
	{

	}

	static PostMatchRevealCommand[] CreateCommands(PostMatchController_r16 controller)
	{
		return new PostMatchRevealCommand[] {
			controller.CreateInitialReveal(true),
			controller.CreateReveal<PostMatchSingleItem>(),
			controller.CreateReveal<PostMatchMultiReward>(),
			controller.CreateReveal<PostMatchLootBoxes>(),
			controller.CreateReveal<PostMatchXP>(),
			controller.CreateReveal<PostMatchSummary>()
		};
	}
}
