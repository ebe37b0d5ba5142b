// The faction feud screen; chatPopupShown is set while its chat popup is open.
public class FactionFeudController : UIScreen
{
	public bool chatPopupShown;
}
