// A named loose texture loaded on demand.
public class ODLMiscData
{
	public string Path;
}
