/*
 * Shows a localized session-unauthorized notice with an optional retry button. The notice starts
 * hidden, and CanBeShown is true only when an instance exists and the notice is not already up.
 */
using TMPro;
using UnityEngine;

// The on-screen notice that the session is no longer authorised.
public class ICDisconnectIndicator : Singleton<ICDisconnectIndicator> {
	public GameObject UnauthorizedNotice;
	public LORNETIATextMeshProUGUI MessageLabel;
	public GameObject RetryButton;

	void Awake() {
		UnauthorizedNotice.SetActive(false);
	}

	public static bool CanBeShown() {
		return HasInstance && !Instance.UnauthorizedNotice.activeSelf;
	}

	public void ShowUnauthorized(bool showRetry) {
		MessageLabel.text = LORNETIALocalization.Get("!!SESSION_UNAUTHORIZED");
		RetryButton.SetActive(showRetry);
		UnauthorizedNotice.SetActive(true);
	}
}
