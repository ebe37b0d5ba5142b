// A shared trainer build: the main superstar's ID, with the trainers as "id:level" by slot in Message.
public class TrainerBuildsChatEntry : ChatEntryInfo
{
	public string SSID { get; set; }
}
