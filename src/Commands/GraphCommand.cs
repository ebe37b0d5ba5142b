namespace Commands
{
	public abstract class GraphCommand : Command
	{
	}
}
