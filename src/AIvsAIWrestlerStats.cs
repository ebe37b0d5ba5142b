/// <summary>
/// Counts for a wrestler: pins, three pin HP values, submissions.
/// </summary>
public class AIvsAIWrestlerStats
{
	public int pinnedCount;
	public int[] pinHP = new int[3];
	public int submissionCount;
}
