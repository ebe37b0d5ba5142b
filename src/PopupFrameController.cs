using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A frame controller for building a popup UI.  Contains the look of the frame itself, buttons and locations and frame transitions
/// </summary>
public class PopupFrameController : MonoBehaviour
{
	// Enums
	public enum Theme
	{
		Jaeger,
		Neon,
		Activate
	}

	// Variables
	public GameObject backgroundPanel;
	public GameObject framePanel;
	public GameObject contentRoot;
	public GameObject warningBG;
    public LORNETIATextMeshProUGUI titleBarText;

    //Buttons on the bottom frame
    [Space]
    public Button buttonYes;
    public Button buttonNo;
    public Button buttonOK;
    public Button buttonPurchase;
    public Button buttonClose;

    [Space]
    public LORNETIATextMeshProUGUI okText;
    public LORNETIATextMeshProUGUI purchaseText;
    public LORNETIATextMeshProUGUI val_purchaseCost;
    public Image currencyIcon;
    public GameObject purchaseCostGO;

    public GameObject[] hideDetailsIfShort;

    [Space]
	public UITweenController showPopupTween;
	public UITweenController hidePopupTween;
	public UITweenController shrinkHidePopupTween;
	public UITweenController popHide;

	public UITweenController focusLostTween;
	public UITweenController onFocusTween;

	//These delegates are hooked up outside of the prefab/popup frame class - these define what is called when a button is clicked
	public Action onClickYes;
	public Action onClickNo;
	public Action onClickOK;
	public Action onClickPurchase;
	public Action onClickClose;

	Button backgroundCloseButton;
	[HideInInspector]
	public float lastKnownContentHeight;


	// Methods
	public static string GetThemePrefabName(Theme theme) {
		// Jaeger and any unlisted theme fall back to this default prefab.
		var prefabName = "frontEnd_popupFrame";
		switch (theme) {
		case Theme.Neon:
			prefabName = "frontEnd_popupFrame_thin";
			break;
		case Theme.Activate:
			prefabName = "frontEnd_popupFrame_activate";
			break;
		default: 
			break;
		}

		return prefabName;
	}

	/// <summary>
	///     Creates a popup frame from a popup content screen. The popup content screen is the root, and everything else
	///     is parented to it.
	/// </summary>
	public static PopupFrameController CreatePopupScreenFrame(UIScreen uiScreen, GameObject frameRoot, GameObject contentRoot, string title = "", bool showCloseButton = false, string prefabName = "frontEnd_popupFrame", float titleWidth = 400.0f) {
		// Throws if the prefab lookup returns null, since InstantiateAsChild gets it directly;
		// CreatePopupFrame checks for that case first.
		var popupGO = frameRoot.InstantiateAsChild(UIPrefabs.GetPrefab(prefabName));
		var popupFrame = popupGO.GetComponent<PopupFrameController>();

		// A prefab without this component returns null, and the caller's next access to the frame
		// will throw.
		if (popupFrame != null) {
			// Set screen as the popup's parent
			contentRoot.transform.SetParent(popupFrame.contentRoot.transform);

			// By default, or if the PopupContentScreen found has 'useFrameTweens' checked, animate the show and hide of this content
			var animateTweens = true;
			var content = uiScreen as PopupContentScreen;
			if (content != null) {
				animateTweens = content.useFrameTweens;
			}
			// With tweens off, the screen keeps whatever intro and outro tweens it already had.
			if (animateTweens) {
				uiScreen.IntroTween	= popupFrame.showPopupTween;
				uiScreen.OutroTween	= popupFrame.hidePopupTween;
			}

			// Set text and buttons
			if (title != string.Empty) {
				popupFrame.ChangeTitleText(title);
			}

			// No and Close both go back; Yes, OK and Purchase stay unset until content assigns
			// them.
			popupFrame.onClickNo = uiScreen.Back;
			popupFrame.onClickClose = uiScreen.Back;

			// Set close button visibility (if shown, will go back)
			popupFrame.buttonClose.gameObject.SetActive(showCloseButton);
			if (popupFrame.backgroundPanel != null && popupFrame.backgroundPanel.GetComponent<Button>() != null) {
				popupFrame.backgroundCloseButton = popupFrame.backgroundPanel.GetComponent<Button>();
				// A background with a Button closes only when the close button is shown, so
				// tapping outside matches the close button.
				popupFrame.backgroundCloseButton.interactable = showCloseButton;
			}
		}

		return popupFrame;

	}

	/// <summary>
	/// Builds a frame for plain content with no screen: no intro or outro tweens and no back
	/// actions are wired, and null is returned if no prefab is found.
	/// </summary>
	public static PopupFrameController CreatePopupFrame(GameObject frameRoot, GameObject contentRoot, string title = "", 
	   bool showCloseButton = false, string prefabName = "frontEnd_popupFrame", GameObject prefab = null, float titleWidth = 400.0f)
	{
		GameObject prefabToUse = null;

		//If used, choose an arbitrary prefab for the frame - otherwise, load through prefab name
		if (prefab == null)
		{
			prefabToUse = UIPrefabs.GetPrefab(prefabName); 
		}
		else
		{
			prefabToUse = prefab;
		}

		PopupFrameController popupFrame = null;
		if (prefabToUse != null) { 

			// Create instance
			var popupGO = frameRoot.InstantiateAsChild(prefabToUse);
			popupFrame = popupGO.GetComponent<PopupFrameController>();

			// Set default
			if (popupFrame != null) {
				// Set screen as the popup's parent
				contentRoot.transform.SetParent(popupFrame.contentRoot.transform);
				// Reparenting keeps world scale, so local scale is reset to fit the new frame's
				// scale.
				contentRoot.transform.localScale = Vector3.one;

				// Set text and buttons
				if (title != string.Empty)
				{
					popupFrame.ChangeTitleText(title);
				}

				popupFrame.buttonClose.gameObject.SetActive(showCloseButton);
				if (popupFrame.backgroundPanel != null && popupFrame.backgroundPanel.GetComponent<Button>() != null) {
					popupFrame.backgroundCloseButton = popupFrame.backgroundPanel.GetComponent<Button>();
					popupFrame.backgroundCloseButton.interactable = showCloseButton;
				}
			}

		}

		return popupFrame;
	}

	/// <summary>
	///     Changes the given content screen to a new popup frame.
	/// </summary>
	/// <param name="newTheme">The new theme to change to.</param>
	/// <param name="uiScreen">The content screen. Its root will be pulled out and reparented when creating the new theme.</param>
	/// <param name="temporaryContentRoot">Temporary storage for the content screen. When destroying the old theme, the content screen is parented to this object..</param>
	/// <param name="curContentRoot">The content screen object. Upon the creation of the new theme, it is reparented to that theme.</param>
	/// <param name="curFrameRoot">Root of the popup frame that will be destroyed and replaced by the new theme.</param>
	/// <returns>the new theme</returns>
	public static PopupFrameController ChangeScreenFrameTheme(Theme newTheme, UIScreen uiScreen, GameObject temporaryContentRoot, GameObject curContentRoot,
		GameObject curFrameRoot, string title = "", bool showCloseButton = false) {

		// Parent to cleared temporary frame
		curContentRoot.transform.SetParent(temporaryContentRoot.transform);

		// Clear out the current frame
		curFrameRoot.transform.DestroyAllChildren();

		// Create new frame on indicated root from chosen prefab
		var cachedFrameController = CreatePopupScreenFrame(uiScreen: uiScreen, frameRoot: curFrameRoot, contentRoot: curContentRoot,
			title: title, showCloseButton: showCloseButton, prefabName: GetThemePrefabName(newTheme));

		// Play the popup show animation
		cachedFrameController.showPopupTween.Play();

		return cachedFrameController;
	}

	/// <summary>
	///     Changes the given content to a new popup frame.
	/// </summary>
	/// <param name="newTheme">The new theme to change to.</param>
	/// <param name="temporaryContentRoot">Temporary storage for the content. When destroying the old theme, the content is parented to this object..</param>
	/// <param name="curContentRoot">The content object. Upon the creation of the new theme, it is reparented to that theme.</param>
	/// <param name="curFrameRoot">Root of the popup frame that will be destroyed and replaced by the new theme.</param>
	/// <returns>the new theme</returns>
	public static PopupFrameController ChangeFrameTheme(Theme newTheme, GameObject temporaryContentRoot, GameObject curContentRoot,
		GameObject curFrameRoot, string title = "", bool showCloseButton = false) {

		// Parent to cleared temporary frame
		curContentRoot.transform.SetParent(temporaryContentRoot.transform);

		// Clear out the current frame
		curFrameRoot.transform.DestroyAllChildren();

		// Create new frame on indicated root from chosen prefab
		var cachedFrameController = CreatePopupFrame(frameRoot: curFrameRoot, contentRoot: curContentRoot,
			title: title, showCloseButton: showCloseButton, prefabName: GetThemePrefabName(newTheme));

		// Play the popup show animation
		cachedFrameController.showPopupTween.Play();

		return cachedFrameController;
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        // Runs only when the height changed, so the details are not toggled every frame.
        var currentContentHeight = contentRoot.GetComponent<RectTransform>().GetHeight();
        if (lastKnownContentHeight != currentContentHeight)
        {
            // Content under 250 units hides the details listed in hideDetailsIfShort; at 250 or
            // more they show again.
            if (currentContentHeight < 250.0f)
            {
                foreach (var go in hideDetailsIfShort)
                {
                    go.SetActive(false);
                }
            }
            else if (currentContentHeight >= 250.0f)
            {
                foreach (var go in hideDetailsIfShort)
                {
                    go.SetActive(true);
                }
            }
        }
        lastKnownContentHeight = currentContentHeight;
    }
		
	/// <summary>
	/// This is public so that other class can legally change the title text
	/// </summary>
	/// <param name="title"></param>
	public void ChangeTitleText(string title)
	{
		// The title is treated as a localization key, so callers pass keys, not display text.
		var loc_txt = LORNETIALocalization.Get(title); 
        if (titleBarText != null)
        {
            titleBarText.text = loc_txt;
        }

	}

    public void PopulateOkButton(string buttontext) {
        okText.text = buttontext;
    }

    public void PopulatePurchaseButton(string buttonText, string itemCost, string currencySpritePath, float overrideScaleFactor = 1f) {
        purchaseText.text = buttonText;
        val_purchaseCost.text = itemCost;
        LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(currencySpritePath, inImage: currencyIcon);
        // Throws on paths shorter than 15 characters; only paths ending in that exact name get the
        // lower icon position.
        if (currencySpritePath.Substring(currencySpritePath.Length - 15, 15) == "UI_Curreny_Hard") {
            //hack fix for moving icon only for hards
            currencyIcon.transform.localPosition = new Vector3(155, 42.8f, 0);
        }
        else {
            //back to default position (until we get other icons/backgrounds
            currencyIcon.transform.localPosition = new Vector3(155, 54.2f, 0);
        }
        //bring in custom scale like for sentries
        buttonPurchase.transform.localScale = new Vector3(buttonPurchase.transform.localScale.x * overrideScaleFactor, buttonPurchase.transform.localScale.y * overrideScaleFactor, 1f); 
    }

    /// <summary>
    /// These handlers do nothing when no action is assigned, so buttons without a delegate click
    /// without effect.
    /// </summary>
    public void OnClickYes() {
        if (onClickYes != null) {
            onClickYes();
        }
    }
    public void OnClickNo() {
        if (onClickNo != null) {
            onClickNo();
        }
    }
    public void OnClickOK() {
        if (onClickOK != null) {
            onClickOK();
        }
    }
    public void OnClickPurchase() {
        if (onClickPurchase != null) {
            onClickPurchase();
        }
    }
    public void OnClickClose() {
        if (onClickClose != null) {
            onClickClose();
        }
    }
}
