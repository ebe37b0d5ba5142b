// Scroller data for one chat entry.
public class ChatEntryData : ScrollerDataBase
{
	public ChatEntryInfo chatInfo;
}
