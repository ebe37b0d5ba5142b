using UnityEngine;

// The player's server session; with no server the session is there as soon as the object wakes.
public class SessionManager : Singleton<SessionManager>
{
	public Session theSession;

	void Awake() {
		theSession = new Session();
	}

	public bool IsReady() {
		return theSession != null;
	}
}
