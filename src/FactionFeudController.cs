using System.Collections;

// The faction feud screen; chatPopupShown is set while its chat popup is open.
public class FactionFeudController : UIScreen
{
	public bool chatPopupShown;
	public FactionFeudChatController chat;

	// Waits a frame so that the chat has started and listens to its channel, then joins the
	// player's faction's feud room.
	public override IEnumerator PushRoutine(ScreenInfo info)
	{
		yield return null;
		chat.SetChannelChangeFactionFeud();
	}
}
