// A word the chat filter hides: its entry's ID is the word in lower case.
public class ProfanityFilterData
{
}
