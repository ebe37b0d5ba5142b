/// <summary>
/// Builds a defeat flow of the initial reveal, passed false, then the single item reveal, then the
/// summary.
/// </summary>
public class PostMatchVSDefeatFlow : PostMatchFlowCommand
{
	public PostMatchVSDefeatFlow(PostMatchController_r16 controller) : base(CreateCommands(controller))
	{

	}

	static PostMatchRevealCommand[] CreateCommands(PostMatchController_r16 controller)
	{
		return new PostMatchRevealCommand[] {
			controller.CreateInitialReveal(false),
			controller.CreateReveal<PostMatchSingleItem>(),
			controller.CreateReveal<PostMatchSummary>()
		};
	}
}
