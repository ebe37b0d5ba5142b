// Game parameters the server would send.
public static class MiscParams
{
	public static int HealthCountdownPercentage = 5;
	public static int UnlockedTrainerSlots = 2;

	public static bool IsTrainerSlotLocked(int slot) {
		return slot >= UnlockedTrainerSlots;
	}
}
