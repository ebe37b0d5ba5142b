/*
 * Holds GraphCommand, an empty static class with no members.
 */
namespace Commands
{
	public static class GraphCommand
	{
	}
}
