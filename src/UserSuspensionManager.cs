using System;

// Suspensions from chat handed out by the server: while one runs, chat is refused and the player told why.
public class UserSuspensionManager : Singleton<UserSuspensionManager>
{
	public DateTime chatSuspendedUntil;

	public bool BlockChatAccessIfRequested()
	{
		if (TFUtils.ServerTimeUtc >= chatSuspendedUntil)
			return false;
		Singleton<SimplePopupController>.Instance.ShowMessage(LORNETIALocalization.Get("!!CHAT_SUSPENDED_TITLE"), LORNETIALocalization.Get("!!CHAT_SUSPENDED_BODY"));
		return true;
	}
}
