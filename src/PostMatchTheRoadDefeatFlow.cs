/// <summary>
/// Builds a defeat flow of the initial reveal, passed false, followed by the summary, with no
/// reward reveals in between.
/// </summary>
public class PostMatchTheRoadDefeatFlow : PostMatchFlowCommand
{
	public PostMatchTheRoadDefeatFlow(PostMatchController_r16 controller) : base(CreateCommands(controller))
	{

	}

	static PostMatchRevealCommand[] CreateCommands(PostMatchController_r16 controller)
	{
		return new PostMatchRevealCommand[] {
			controller.CreateInitialReveal(false),
			controller.CreateReveal<PostMatchSummary>()
		};
	}
}
