/// <summary>
/// Builds a victory flow of the initial reveal, single item, loot boxes, XP and summary reveals,
/// and calls SetPVPStackCount before any of them is created.
/// </summary>
public class PostMatchVSVictoryFlow : PostMatchFlowCommand
{
	public PostMatchVSVictoryFlow(PostMatchController_r16 controller) : base(CreateCommands(controller))
	{

	}

	static PostMatchRevealCommand[] CreateCommands(PostMatchController_r16 controller)
	{
		controller.SetPVPStackCount();
		
		return new PostMatchRevealCommand[] {
			controller.CreateInitialReveal(true),
			controller.CreateReveal<PostMatchSingleItem>(),
			controller.CreateReveal<PostMatchLootBoxes>(),
			controller.CreateReveal<PostMatchXP>(),
			controller.CreateReveal<PostMatchSummary>()
		};
	}
}
