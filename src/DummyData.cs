// The entry type of data managers that hold settings rather than entries.
public class DummyData
{
}
