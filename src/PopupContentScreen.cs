using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A popup content screen controls the showing of whatever is in the content root and sets it within a popup frame
/// To be used optionally by any content that needs a frame or where a screen is needed for a popup
/// </summary>
public class PopupContentScreen : UIScreen
{
    // Variables
	[Header("Popup Frame")]

	public GameObject frameRoot;
	public GameObject contentRoot;
	public bool showCloseButton;
	public bool useFrameTweens = true;
	/// <summary>
	/// Chooses the frame prefab through GetThemePrefabName when PostPush runs, so a change after
	/// push has no effect until the frame is rebuilt.
	/// </summary>
	public PopupFrameController.Theme theme = PopupFrameController.Theme.Jaeger; 
	public bool isWarning = false;

	protected PopupFrameController popupFrame;
    /// <summary>
    /// Read only in PostPush, so a SetTitle call before push still sets the title of the created
    /// frame.
    /// </summary>
    private string titleString = string.Empty;
	public float titleWidth = 290.0f;

	bool isFocused;

    // Methods
    public override void Setup() {
	}

	public override void PostPush() {
		// Create new popup frame and activate content
		var prefabName = PopupFrameController.GetThemePrefabName(theme);
		// The frame must exist before the lines below touch its buttons and warning background,
		// and before base.PostPush runs, since that may play the IntroTween this call assigns.
		popupFrame = PopupFrameController.CreatePopupScreenFrame(this, frameRoot, contentRoot, titleString, showCloseButton, prefabName, titleWidth);

		// Set the buttons off always - can be enabled later
		if (popupFrame.buttonYes != null) popupFrame.buttonYes.gameObject.SetActive(false);
		// Every button starts hidden whatever the prefab holds; content has to turn on each one it
		// needs.
		if (popupFrame.buttonNo != null) popupFrame.buttonNo.gameObject.SetActive(false);
		if (popupFrame.buttonOK != null) popupFrame.buttonOK.gameObject.SetActive(false);
		if (popupFrame.buttonPurchase != null) popupFrame.buttonPurchase.gameObject.SetActive(false);

		if (popupFrame.warningBG != null)
			popupFrame.warningBG.SetActive(isWarning);
		contentRoot.SetActive(true);

		// Waiting end of frame to force rebuild layout fixes a bug where the layout elements are not positioned properly until the next frame
        StartCoroutine(RebuildLayout());

		// Marks the screen focused so the first OnFocus after push does not play the focus tween
		// over the intro.
		isFocused = true;

		base.PostPush();
	}

	public override void OnFocus() {
		// Stops base.OnFocus from playing the screen's own tweens; the frame's focus tween below
		// is used instead.
		PreventTweens = true;
		base.OnFocus();
		PreventTweens = false;

		// Plays only after focus was lost through PlayFocusLostTween, so repeated focus calls do
		// not replay it.
		if (!isFocused)
			popupFrame.onFocusTween.Play();

		isFocused = true;
	}

	public void PlayOnFocusTween() {
		isFocused = true;
		popupFrame.onFocusTween.Play();
	}

	public void PlayFocusLostTween() {
		isFocused = false;
		popupFrame.focusLostTween.Play();
	}

	public void SetFlexContentOn() {
		SetFlexContent(true);
	}

	public void SetFlexContent(bool isFlex) {
		if (isFlex) {
			// A zero min height lets the content shrink or grow to its text on the next layout
			// rebuild.
			popupFrame.contentRoot.GetComponent<LayoutElement>().minHeight = 0;
		} else {
			// Fixes the min height at the current height so later text changes cannot shrink the
			// frame.
			var height = popupFrame.contentRoot.GetComponent<RectTransform>().GetHeight();
			popupFrame.contentRoot.GetComponent<LayoutElement>().minHeight = height;
		}
	}

	public void SetContentOff() {
		contentRoot.SetActive(false);
	}

	// Rebuilding the layout end of frame fixes a bug where the layout elements are not positioned properly until the next frame
	// Also allows for flex content to expand or contract its size after all text is correctly set
	IEnumerator RebuildLayout()  {
		yield return new WaitForEndOfFrame();      
		LayoutRebuilder.ForceRebuildLayoutImmediate(frameRoot.GetComponent<RectTransform>());
	}

	/// <summary>
	/// newWidth is never read here.
	/// </summary>
	public void SetTitle(string newTitle, bool asWarning = false, float newWidth = -1.0f) {
		titleString = newTitle;
		isWarning = asWarning;
		if (popupFrame != null)
			popupFrame.ChangeTitleText(titleString);
		
		// With no frame yet, isWarning is stored and applied in PostPush.
		if (popupFrame != null && popupFrame.warningBG != null)
			popupFrame.warningBG.SetActive(asWarning); 
	}
}
