// A word the chat filter hides; its ID is the word in lower case.
public class ProfanityFilterData
{
	public string ID;
}
