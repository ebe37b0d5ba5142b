// Stand-in for NGUI's EventDelegate (src uses only its callback type).
public class EventDelegate
{
	public delegate void Callback();
}
