/*
 * Drives one ability tile whose fill bar shows charge toward an ability's cost, in the battle
 * tray, the ability popup or a static display. Init binds the ability, slot and player, colours
 * and skins the tile, and sets the meter to the current charge. SetTargetValue,
 * DecrementTargetValue and Use only move the target; for non-static tiles, Update steps the
 * displayed value toward it each frame and repaints the ready and availability visuals. CanBeUsed
 * reads the displayed value, so a tile becomes usable only once the animated bar reaches full.
 * Select and Unselect drive the highlight, and ExpandTile and ExtendTile play layout tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class AbilityFillTileScript : MonoBehaviour {

	public enum UseType {
		abilityTray,
		abilityPopup,
		staticDisplay,
	}

	//------------- SERIALIZED FIELDS -------------

	public UITweenController AbilityReadyShowTween;
	public UITweenController AbilityReadyHideTween;
	public UITweenController AbilityReadyShowTween_AbilityPopup;
	public UITweenController AbilityReadyHideTween_AbilityPopup;
	public UITweenController AbilityUseTween;
	public UITweenController AbilityDepletedTween;

	public UITweenController CollapseUpTween;
	public UITweenController CollapseDownTween;
	public UITweenController ExpandFromUpTween;
	public UITweenController ExpandFromDownTween;
	public UITweenController PointerExtendTween;
	public UITweenController PointerRetractTween;

	public Transform AbilityReadyGroup;
	public Transform abilityChargeGroup_HighRes;
	public Transform abilityChargeGroup_LowRes;
	public UITweenController AbilityChargeTween;
	public Image[] AbilityChargeImages;

	public Image GemOutlineImage;
	public Image GemIconImage;
	public Image[] AdditionalImagesToColor;

	public Image[] PlayerColorImages;
	public Image[] ShowWhenReadyImages;

	public Color playerColor;
	public Color enemyColor;

	public AbilityState Ability;
	public int Slot;
	public Image FillBar;
	public Image FillBarEndCap;

	public GameObject NotAvailableGroup;
	public Material NotReadyAbilityMaterial;

	public AudioClip AbilityUseSound;
	public AudioClip clickSound;

	public float FillThreshold;

	public Button button;

	public UITweenController showHighlightTween;
	public UITweenController hideHighlightTween;

	public Image AbilityIconImage;
	public Image AbilityMoveImage;
	public Image AbilityBGGlow;
	public Image AbilityBGGlow2;
	public Image AbilityBGGlow3;
	public Image[] AbilityFrameDits;

	public Image BGImage;
	[Range(0.0f,1.0f)]
	public float BGDimAmount;

	public GameObject BattleFrameObj;

	[SerializeField]
	GameObject MoveLevelObj;
	[SerializeField]
	LORNETIATextMeshProUGUI MoveLevelText;

	public UITweenController[] DisplacedTweensForBattle;

	public Transform TooltipRoot;
	public LORNETIATextMeshProUGUI TooltipText;
	public UITweenController ShowTooltipTween;
	public UITweenController HideTooltipTween;

	public AnimationCurve useTileJumpCurve;

	// ------------- PRIVATE FIELDS -------------

	UseType useType;

	/// <summary>
	/// True only for tiles that Init set up in popup mode; the popup uses it for the tooltip
	/// holder, dimming and ready tweens.
	/// </summary>
	bool forAbilityPopup {
		get {
			return (useType == UseType.abilityPopup);
		}
	}

	/// <summary>
	/// Looked up through UIManager on every access rather than cached; Init uses it to parent the
	/// tooltip holder.
	/// </summary>
	AbilityPopupController mAbilityPopup {
		get {
			return Singleton<UIManager>.Instance.TryGetScreen<AbilityPopupController>();
		}
	}

	int playerIndex;

	//ability popup
	bool toolTipShown = false;
	/// <summary>
	/// Holder created under the popup in Init; it is not a child of this tile, so OnDestroy removes
	/// it.
	/// </summary>
	GameObject tooltipObj;

	/// <summary>
	/// Three states: -1 means not yet set since creation or Init, 0 means unselected and 1 means
	/// selected, so the first Select or Unselect always plays its tween.
	/// </summary>
	int selected = -1; 
	int abilityReady = -1;

	bool abilityTrayReady;
	bool abilityCanBeUsed;

	bool enableButton;

	UIButtonScale buttonScaler;

	// ------------- PUBLIC METHODS -------------

	void Start() {

		if(button != null) {

			button.onClick.AddListener(OnAbilityButtonPressed);
		}
	}

	void OnDestroy() {
		
		// The tooltip holder lives under the popup's transform, so destroying this tile would
		// otherwise leave it behind.
		if( tooltipObj != null ) {
			
			GameObject.Destroy(tooltipObj);
			tooltipObj = null;
		}
	}

	public void Init(AbilityState ability, int slot, int playerindex, bool enableButton = false, UseType useType = UseType.abilityTray) {

		playerIndex = playerindex;

		this.enableButton = enableButton;

		Ability = ability;

		abilityReady = -1;

		this.useType = useType;

		// Static displays skip Unselect, so no highlight tween plays and the selection state is
		// left as it was.
		if(useType != UseType.staticDisplay) {
			Unselect(false);
		}

		Slot = slot;

		// BG canvas for ability popup tooltip
		if( forAbilityPopup && (TooltipRoot != null) && (tooltipObj == null) ) {
			// Runs at most once per tile because tooltipObj is checked; TooltipRoot keeps its
			// world position while moving under the new holder.
			GameObject newObj = new GameObject();
			newObj.name = this.gameObject.name + "_ToolTip";
			newObj.transform.parent = mAbilityPopup.transform;
			
			newObj.transform.localScale = Vector3.one;
			newObj.transform.localPosition = Vector3.zero;
			newObj.transform.localEulerAngles = Vector3.zero;
			
			TooltipRoot.SetParent(newObj.transform, true);
			
			tooltipObj = newObj;
		}

		// Runs before the null-ability return, so even an empty slot gets its stagger; Slot is
		// already set above.
		DisplaceDisplayAnimations();

		if(Ability == null) {
			return;
		}

		// Displayed and target start equal, so the bar opens at the current charge instead of
		// ticking up from zero; the int cast drops any fraction of CostFilled.
		mDisplayedValue = mTargetValue = (int)ability.CostFilled;

		FillThreshold = Ability.GetLinkBasedCost();

		// On a device that is not low-end the low-res group is destroyed, otherwise the high-res
		// one, so one charge group remains.
		var abilityReadyChargeGroup = (!KFFLODManager.IsLowEndDevice()) ? abilityChargeGroup_LowRes : abilityChargeGroup_HighRes;
		if( abilityReadyChargeGroup != null ) {
			Destroy(abilityReadyChargeGroup.gameObject);
		}

		if(AbilityReadyGroup != null) {

			Image[] chargeImages = AbilityReadyGroup.GetComponentsInChildren<Image>(true);

			foreach(Image img in chargeImages) {

				if( Ability.Item.Form == null ) {
					
					continue;
				}

				img.color = Singleton<SharedSpritesHolder>.Instance.GetGemColor(ability.Item.Form.CType);
			}
		}

		// Fraction of the cost filled, e.g. 3 charged of a threshold of 4 gives an X scale of
		// 0.75; a zero threshold gives 0.
		float fillValue = (FillThreshold != 0) ? mDisplayedValue / FillThreshold : 0;

		// move icon image & color
		// shared colors
		UnityEngine.Color gemColor = Singleton<SharedSpritesHolder>.Instance.GetGemColor(Ability.Item.Form.CType);

		// move color
		if(AbilityMoveImage != null) {
			AbilityMoveImage.color = HSVColorUtility.popLumHSV(gemColor, -0.2f, false);
		}
		
		// icon color
		if(AbilityIconImage != null) {
			AbilityIconImage.color = Color.Lerp(Color.white, gemColor, 0.2f);
		}
		
		// glow color
		if(AbilityBGGlow != null) {
			AbilityBGGlow.color = gemColor;
		}

		if (AbilityBGGlow2 != null) {
			AbilityBGGlow2.color = HSVColorUtility.popLumHSV(gemColor, 0.2f, true);
		}

		// icon sprite
		if (!string.IsNullOrEmpty(Ability.Item.Form.MoveCardIconTexture) && AbilityIconImage != null) {
			AbilityIconImage.sprite = (Sprite)LORNETIAResourceManager.Instance.LoadResource(Ability.Item.Form.MoveCardIconTexture, typeof(Sprite));
		}

		if (GemOutlineImage != null) {
			GemOutlineImage.sprite = Singleton<SharedSpritesHolder>.Instance.GetGemOutlineIconSprite(Ability.Item.Form.CType);
		}

		if (GemIconImage != null) {
			GemIconImage.sprite = Singleton<SharedSpritesHolder>.Instance.GetGemFillIconSprite(Ability.Item.Form.CType);
		}

		if(BGImage != null) {
			// The three-argument Color constructor sets alpha to 1, so the background is opaque
			// whatever the gem colour's alpha.
			BGImage.color = new Color(gemColor.r, gemColor.g, gemColor.b);
		}

		if (FillBar != null) {
			FillBar.transform.SetLocalScaleX(fillValue);
		}

		// fill bar color
		// fill bar cap color
		if (Ability.Item.Form != null) {
			UnityEngine.Color c = Ability.Item.Form.GetGemColor();
			
			// Example: a gem colour of (0.8, 0.4, 0.2) becomes (0.4, 0.2, 0.1) in the popup when
			// the tile cannot be used; alpha is unchanged.
			if(forAbilityPopup && !CanBeUsed()) {
				// dim the fill bar slightly
				c.r *= 0.5f;
				c.g *= 0.5f;
				c.b *= 0.5f;
			}

			FillBar.color = c;
			
			if (FillBarEndCap != null) {
				FillBarEndCap.color = c;
			}
		}
		FillBar.gameObject.SetActive(true);

		// Found once and kept across later Init calls.
		if( buttonScaler == null ) {

			buttonScaler = GetComponentInChildren<UIButtonScale>();
		}
		
		// When the button is not enabled only the scaler is turned off; the Button component
		// itself is left as it is.
		if( enableButton ) {

			if (button != null) {
			
				button.enabled = true;
			}
		}
		else {

			if( buttonScaler != null ) {

				buttonScaler.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Adds the slot delay to every UITweener on each listed tween's GameObject.
	/// </summary>
	void DisplaceDisplayAnimations() {

		// Each slot staggers its battle tweens by 0.2 seconds, e.g. slot 3 adds 0.6. Only the change
		// from the offset applied before is added, so a re-Init does not stack it.
		float displace = ((float)Slot*2)/10f;

		for (int i = 0; i < DisplacedTweensForBattle.Length; i++) {
			
			// Reuses the class-level tweens array as scratch space.
			tweens = DisplacedTweensForBattle[i].gameObject.GetComponents<UITweener>();
			
			foreach(UITweener t in tweens) {

				t.delay += displace - appliedDisplace;
			}
		}
		appliedDisplace = displace;
	}

	/// <summary>
	/// Offset last added by DisplaceDisplayAnimations; it starts at 0, before any offset has been
	/// applied.
	/// </summary>
	float appliedDisplace;

	public void ShowMoveLevel() {

		if( MoveLevelObj != null && MoveLevelText != null ) {

			MoveLevelObj.SetActive(true);

			MoveLevelText.text = Ability.Item.AbilityLevel.ToString();
		}
	}

	/// <summary>
	/// An empty tile plays the error sound; otherwise the HUD receives the slot index, not the
	/// ability.
	/// </summary>
	public void OnAbilityButtonPressed() {

		if( Ability == null ) {

			Singleton<LORNETIASoundPlayer>.Instance.PlayErrorSound();
			return;
		}

		Singleton<BattleHudController>.Instance.OnClickAbility(Slot);
	}

	/// <summary>
	/// A repeated Select skips the highlight tween but still re-evaluates readiness; with animate
	/// false the tween jumps to its end.
	/// </summary>
	public void Select(bool animate) {

		if( selected != 1 ) {

			selected = 1;
			
			if( showHighlightTween != null ) {
				
				showHighlightTween.Play();
				
				if(!animate) {
					showHighlightTween.End();
				}
			}
		}
		
		UpdateAbilityReady(animate);
	}
	
	public void Unselect(bool animate) {

		if( selected != 0 ) {

			selected = 0;
			
			if( hideHighlightTween != null ) {
				
				hideHighlightTween.Play();
				
				if(!animate) {
					hideHighlightTween.End();
				}
			}
		}
		
		UpdateAbilityReady(animate);
	}
	
	/// <summary>
	/// Popup tiles only. The ready tween plays when selection plus usability flips; abilityReady is
	/// reset to -1 in Init, so the first call after Init always plays one of the two.
	/// </summary>
	void UpdateAbilityReady(bool animate) {

		if(forAbilityPopup) {
		
			int ready = ((selected == 1) && CanBeUsed()) ? 1 : 0;
			
			if(ready != abilityReady) {

				abilityReady = ready;
				
				if (abilityReady != 0) {

					AbilityReadyShowTween_AbilityPopup.Play();

					if(!animate) {
						
						AbilityReadyShowTween_AbilityPopup.End();
					}
				}
				else {

					AbilityReadyHideTween_AbilityPopup.Play();
					
					if(!animate) {
						
						AbilityReadyHideTween_AbilityPopup.End();
					}
				}
			}
		}
	}

	float mTargetValue;
	float mDisplayedValue;

	/// <summary>
	/// Clamps to the range 0 to FillThreshold, e.g. with a threshold of 5, 7 becomes 5 and -2
	/// becomes 0. Non-static tiles only record the target here, and Update animates toward it.
	/// </summary>
	public void SetTargetValue(float val) {

		mTargetValue = val;
		mTargetValue = Mathf.Max(mTargetValue, 0);
		mTargetValue = Mathf.Min(mTargetValue, FillThreshold);

		if (useType == UseType.staticDisplay) {
			mDisplayedValue = mTargetValue;
			// A static display has no Update-driven ticking, so the bar is snapped here; a zero
			// threshold shows an empty bar.
			FillBar.transform.SetLocalScaleX((FillThreshold != 0) ? mDisplayedValue / FillThreshold : 0);
		}
	}

	/// <summary>
	/// Subtracts from the target, not from the displayed value, so repeated calls during animation
	/// stack correctly before clamping.
	/// </summary>
	public void DecrementTargetValue(float val) {
		SetTargetValue(mTargetValue - val);
	}
	
	/// <summary>
	/// True while the ready-show tween was the last one played, so show and hide each fire once per
	/// change in usability.
	/// </summary>
	bool mIsWaitingTrigger;

	void SetWaitingFalse() {

		mIsWaitingTrigger = false;
	}

	void Update() {
		// parentRect is cached on the first frame, while parentSibling is refreshed every frame.
		if( parentRect == null ) {
			parentRect = transform.parent.GetComponent<RectTransform>();
		}
		if( parentRect != null ) {
			parentSibling = parentRect.GetSiblingIndex();
		}
		if (FillBar != null && mDisplayedValue != mTargetValue) {

			float tickSpeed = Singleton<BattleHudController>.Instance.FillBarTickSpeed;

			if (mDisplayedValue > mTargetValue) {
				// consuming, show this happens faster to avoid a gap between taking elixir and using the card
				tickSpeed *= 3f;
			}

			// Steps the displayed value toward the target at the HUD's tick speed, tripled when
			// draining.
			mDisplayedValue = mDisplayedValue.TickTowards(mTargetValue, tickSpeed);
			FillBar.transform.SetLocalScaleX((FillThreshold != 0) ? mDisplayedValue / FillThreshold : 0);
		}

		bool isBtnAvailable = true;

		bool canBeUsed = CanBeUsed();

		// Only the user's own tray tile checks player state; every other tile keeps isBtnAvailable
		// true.
		if (useType == UseType.abilityTray && playerIndex == (int)PlayerType.User) {

			PlayerState player = null;
			if(Singleton<WPGame>.Instance != null && Singleton<WPGame>.Instance.Players != null &&
				playerIndex >= 0 && playerIndex < Singleton<WPGame>.Instance.Players.Length) {
				player = Singleton<WPGame>.Instance.Players[playerIndex];
			}

			if ( canBeUsed && !mIsWaitingTrigger ) {

				AbilityReadyShowTween.Play();
				mIsWaitingTrigger = true;
			}
			else if( !canBeUsed && mIsWaitingTrigger ) {
				
				AbilityReadyHideTween.Play();
				mIsWaitingTrigger = false;
			}

			// A missing player counts as unavailable, as does a pinned player or one in
			// submission.
			isBtnAvailable = player != null && !player.pinned && !player.inSubmission;
		}

		if (useType == UseType.abilityTray  || useType == UseType.staticDisplay) {

			// The repaint runs only when either flag changes. Both flags start false, so a tile
			// that is neither available nor usable on its first frame is not repainted here.
			if (abilityTrayReady != isBtnAvailable || abilityCanBeUsed != canBeUsed) {
				abilityTrayReady = isBtnAvailable;
				abilityCanBeUsed = canBeUsed;
				// A tile with no ability has no gem colour, so its icon stays white.
				UnityEngine.Color c = (Ability != null) ? Ability.Item.Form.GetGemColor() : Color.white;

				if(AbilityIconImage != null) {
					// The icon is pure white only when the tile is both available and usable;
					// otherwise it is tinted 25% of the way toward the gem colour.
					if(isBtnAvailable) {
						if(canBeUsed == false) {
							AbilityIconImage.color = Color.Lerp(Color.white, c, 0.25f);
						}
						else {
							AbilityIconImage.color = Color.white;
						}
					}
					else {
						AbilityIconImage.color = Color.Lerp(Color.white, c, 0.25f);
					}
				}

				if(AbilityBGGlow != null) {
					AbilityBGGlow.gameObject.SetActive(canBeUsed);
				}

				if (AbilityBGGlow2 != null) {
					AbilityBGGlow2.gameObject.SetActive(canBeUsed);
				}

				if (AbilityBGGlow3 != null) {
					AbilityBGGlow3.gameObject.SetActive(canBeUsed);
				}

				if (Ability != null && Ability.Item != null && Ability.Item.Form != null) {

					UnityEngine.Color fillColor = c;

					// Only availability dims the bar; an available but unusable tile keeps the
					// full gem colour.
					if(isBtnAvailable == false) {
						// dim the fill bar slightly
						fillColor.r = fillColor.r * 0.5f;
						fillColor.g = fillColor.g * 0.5f;
						fillColor.b = fillColor.b * 0.5f;
					}

					FillBar.color = fillColor;
				}

				UnityEngine.Color barColor = c;
				if (isBtnAvailable == false || canBeUsed == false) {
					// When the tile is unavailable or unusable, every frame dit gets one fixed
					// colour parsed from an #RRGGBBAA string; otherwise the dits take the gem
					// colour.
					ColorUtility.TryParseHtmlString("#4D73EA95", out barColor);
				}
				foreach (var dit in AbilityFrameDits) {
					if (dit != null) {
						dit.color = barColor;
					}
				}
			}
		
		}
	}
	
	/// <summary>
	/// Without snapping, only the target drops to zero and Update drains the bar at the tripled
	/// speed.
	/// </summary>
	public void Use(bool snapMeterToZero = false) {

		mTargetValue = 0;

		if (snapMeterToZero) {
			mDisplayedValue = 0;
			FillBar.transform.SetLocalScaleX(0);
		}
	}

	/// <summary>
	/// Uses the displayed value, e.g. with a threshold of 4 and a displayed value of 3.9 the fill
	/// is 0.975, so the result is false until the animation reaches 4. Only player indexes 0 and 1
	/// are checked for eligibility.
	/// </summary>
	public bool CanBeUsed() {

		if( Ability != null && Ability.Item != null ) {
		
			bool abilityUsable = Ability.CanBeUsed();

			bool player_eligible = (playerIndex >= 0 && playerIndex < 2) ? Singleton<WPGame>.Instance.Players[playerIndex].IsAbilityEligible(Ability) : false;
			
			float fillValue = (FillThreshold != 0) ? mDisplayedValue / FillThreshold : 0;

			return fillValue >= 1 && abilityUsable && player_eligible;
		}
		
		return false;
	}
	
	/// <summary>
	/// Acts only when the requested state differs. Without a show tween or text, a popup message
	/// appears instead; hiding does nothing if no hide tween is set.
	/// </summary>
	public void ShowToolTip(bool show) {
		
		if(toolTipShown != show) {
			
			toolTipShown = show;
			
			if (show) {
				
				if( ShowTooltipTween != null && TooltipText != null ) {
					
					TooltipText.text = LORNETIALocalization.Get("!!CANT_USE_ABILITY_WHEN_PINNED_OR_SUBMITTED");
					ShowTooltipTween.Play();
				}
				else {
					
					Singleton<SimplePopupController>.Instance.ShowMessage(string.Empty, LORNETIALocalization.Get("!!CANT_USE_ABILITY_WHEN_PINNED_OR_SUBMITTED"));
				}
			}
			else {
				
				if( HideTooltipTween != null ) {

					HideTooltipTween.Play();
				}
			}
		}
	}
	
	/// <summary>
	/// Coroutine: after the use tween and sound it waits until more than 0.2 s has passed, then
	/// shrinks the bar linearly from full to empty over 0.2 s (scale 0.5 at 0.1 s), then waits 0.1
	/// s more before the callback. Without AbilityUseTween the sound and first wait are skipped.
	/// </summary>
	public IEnumerator PlayUseAnimation(Action callback = null, bool isOpponent = false) {

		float animLength = 0.2f;
		float animDelay = 0.2f;

		if (AbilityUseTween != null) {

			AbilityUseTween.Play();

			Singleton<LORNETIASoundPlayer>.Instance.PlayOneShot(AbilityUseSound, false);

			float waitTime = 0;
			while (waitTime <= animDelay) {
				waitTime += Time.deltaTime;
				yield return null;
			}
		}

		float elapsedTime = 0f;
		while (elapsedTime <= animLength) {

			elapsedTime += Time.deltaTime;
			FillBar.transform.SetLocalScaleX(Mathf.Max(0, 1 - elapsedTime / animLength));
			yield return null;
		}


		yield return new WaitForSeconds(0.1f);

		if (callback != null) {
			callback();
		}
	}

	/// <summary>
	/// Opponent tiles use the Up tweens and user tiles the Down ones. Collapsing disables the
	/// button at once, while expanding re-enables it only from the tween's callback, so an expand
	/// with no tween leaves it as it was.
	/// </summary>
	public void ExpandTile(bool expand, bool animate = true) {

		UITweenController tween;
		if(expand) {
			tween = (playerIndex != (int)PlayerType.User) ? ExpandFromUpTween : ExpandFromDownTween;
		} else {
			tween = (playerIndex != (int)PlayerType.User) ? CollapseUpTween : CollapseDownTween;
			ToggleButton(false);
		}
		if (tween != null) {
			if (expand) {
				tween.PlayWithCallback(() => {
					ToggleButton(true);
				}, true);
			}
			else {
				tween.Play();
			}
			if (!animate) {
				tween.ForceEnd();
			}
		}
    }

	/// <summary>
	/// Does nothing for tiles whose Init did not enable the button.
	/// </summary>
	void ToggleButton(bool enable) {
		if (!enableButton) {
			return;
		}
		if(button != null) {
			button.enabled = enable;
		}
		if(buttonScaler != null) {
			buttonScaler.enabled = enable;
		}
	}

	public bool IsExpandTweenPlaying() {
		return (ExpandFromDownTween != null && ExpandFromDownTween.AnyTweenPlaying()) ||
				(ExpandFromUpTween != null && ExpandFromUpTween.AnyTweenPlaying());
	}

	/// <summary>
	/// Null until the first ExtendTile call, so that first call always plays a tween.
	/// </summary>
	public bool? isExtended { get; private set; }

	public void ExtendTile(bool extend, bool animate = true) {
		if (isExtended == extend && isExtended != null) {
			return;
		}
		isExtended = extend;
		UITweenController tween = extend ? PointerExtendTween : PointerRetractTween;
		if (tween != null) {
			tween.Play();
			if(!animate) {
				tween.ForceEnd();
			}
		}
    } 

	public bool IsExtendTweenPlaying() {
		return (PointerExtendTween != null && PointerExtendTween.AnyTweenPlaying()) ||
			   (PointerRetractTween != null && PointerRetractTween.AnyTweenPlaying());
	}

	/// <summary>
	/// Updated by Update; parentRect is looked up from the parent only while it is null.
	/// </summary>
	public RectTransform parentRect;
	public int parentSibling;

	public Transform FlyingTarget;

	UITweener[] tweens;
}
