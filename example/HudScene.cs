/*
 * Builds the battle HUD's popups and cards. It registers prefabs, creates named child objects to
 * serve as slots and tiles, and wires each button to a method of a script through Click, which
 * adds a ClickBinding. Build runs in a fixed order: the character card is made before the enemy
 * team card because that card's tile becomes the character card. It also loads hero_portrait by
 * name, which BattleScene.Load registers before the scene builds. Click and Slots are internal
 * because BattleScene and AbilityScene use them too.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The battle HUD's cards and popups as the scene and its prefabs hold them: the character, enemy team,
// enemy abilities and consumable cards, the consumable screen, the character info popup, the damage
// numbers, and the buttons that open and close them.
public static class HudScene
{
	public static void Build(BattleHudController hud)
	{
		// Four more root objects, each named after its type.
		foreach (Type type in new[] { typeof(ParticleCanvasController), typeof(BattleHudAbilityEffectsController), typeof(SimplePopupController), typeof(BattleVFXContainerScript) })
		{
			EngineHost.CreateSceneObject(type.Name, null, type);
		}
		// The input notification gets its own Canvas.
		EngineHost.CreateSceneObject(typeof(BattleInputNotification).Name, null, typeof(BattleInputNotification), typeof(Canvas));

		// The move tile has no Button; it is placed in the card's four slots, Move0 to Move3.
		GameObject moveTile = EngineHost.RegisterPrefab("MoveTile", typeof(AbilityFillTileScript));
		HUDCharacterFlyoutScript card = EngineHost.RegisterPrefab("CharacterCard", typeof(HUDCharacterFlyoutScript)).GetComponent<HUDCharacterFlyoutScript>();
		card.characterTilePrefab = Resources.Load<GameObject>("hero_portrait");
		card.moveTilePrefab = moveTile;
		card.moveTileParents = Slots(card.gameObject, "Move", 4);
		// The whole card opens the flyout, while its close child hides it; Click adds a Button
		// where none exists.
		Click(card.gameObject, card, "OnClickFlyout");
		Click(Child(card.gameObject, "CharacterCardClose"), card, "OnClickClose");
		hud.PlayerTeamController.characterFlyoutPrefab = card.gameObject;

		HUDEnemyCharFlyoutScript enemyTeam = EngineHost.RegisterPrefab("EnemyTeamCard", typeof(HUDEnemyCharFlyoutScript)).GetComponent<HUDEnemyCharFlyoutScript>();
		// The enemy team card's blank tile object is destroyed, and the field now holds the
		// character card, so that card's tiles are copies of it.
		Replace(ref enemyTeam.characterFlyoutTile, card.gameObject);
		Click(Child(enemyTeam.gameObject, "EnemyTeamCardClose"), enemyTeam, "OnClickClose");
		hud.EnemyTeamController.enemyCharacterFlyoutPrefab = enemyTeam.gameObject;
		// A tap on the enemy team controller's own object opens the team card.
		Click(hud.EnemyTeamController.gameObject, hud.EnemyTeamController, "OnClickTeamButton");

		HUDEnemyAbilityFlyoutScript enemyAbilities = EngineHost.RegisterPrefab("EnemyAbilitiesCard", typeof(HUDEnemyAbilityFlyoutScript)).GetComponent<HUDEnemyAbilityFlyoutScript>();
		enemyAbilities.abilityFlyoutTilePrefab = EngineHost.RegisterPrefab("AbilityCardTile", typeof(HUDAbilityFlyoutScript));
		Click(Child(enemyAbilities.gameObject, "EnemyAbilitiesCardClose"), enemyAbilities, "OnClickClose");
		hud.EnemyAbilitiesController.abilityFlyoutPrefab = enemyAbilities.gameObject;
		// Unlike the other bindings, this one targets the HUD itself rather than the controller it
		// sits on.
		Click(hud.EnemyAbilitiesController.gameObject, hud, "OnClickEnemyAbilities");

		HUDConsumableFlyoutScript consumables = EngineHost.RegisterPrefab("ConsumablesCard", typeof(HUDConsumableFlyoutScript)).GetComponent<HUDConsumableFlyoutScript>();
		consumables.consumableTilePrefab = EngineHost.RegisterPrefab("ConsumableCardTile", typeof(HUDConsumableFlyoutTileScript), typeof(Button));
		// There is one slot per selectable consumable, MAX_SELECTIONS in all.
		consumables.tileParents = Slots(consumables.gameObject, "ConsumableSlot", ConsumableSelectionManager.MAX_SELECTIONS);
		Click(Child(consumables.gameObject, "ConsumablesCardClose"), consumables, "OnClickClose");
		hud.PlayerAbilitiesController.consumableFlyoutPrefab = consumables.gameObject;

		ConsumablesUseController use = EngineHost.RegisterPrefab(ConsumablesUseController.prefabName, typeof(ConsumablesUseController)).GetComponent<ConsumablesUseController>();
		use.consumTilePrefab = EngineHost.RegisterPrefab("ConsumableTile", typeof(ConsumableTileScript), typeof(Button));
		// ConvertAll turns the slot Transforms into the GameObjects this field holds.
		use.consumTileParents = Array.ConvertAll(Slots(use.gameObject, "ConsumableTileSlot", ConsumableSelectionManager.MAX_SELECTIONS), t => t.gameObject);
		use.totalTime = 1f;
		// A one-second tile animation follows a curve from value 0 at time 0 to value 1 at time 1.
		use.useTileCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		Click(use.useButton.gameObject, use, "OnClickUse");
		Click(use.cantUseButton.gameObject, use, "OnClickCantUse");
		Click(Child(use.gameObject, "ConsumableScreenClose"), use, "CloseScreen");

		BuildCharInfoPopup();

		DamageIndicator damage = EngineHost.RegisterPrefab("DamageNumber", typeof(DamageIndicator)).GetComponent<DamageIndicator>();
		// Three fade tweens for each side: FloatP10, FloatP11 and FloatP12, then FloatP20 to
		// FloatP22.
		damage.tweenControllers_P1 = FadeTweens(damage.gameObject, "FloatP1", 3);
		damage.tweenControllers_P2 = FadeTweens(damage.gameObject, "FloatP2", 3);
		// The BattleMessagesController singleton already exists at this point, because BattleScene
		// creates it before calling Build.
		Singleton<BattleMessagesController>.Instance.damageIndicatorPrefab = damage;

		foreach (HeroPortraitScript portrait in new[] { hud.playerPortrait, hud.opponentPortrait })
		{
			portrait.gameObject.AddComponent<Button>();
		}
	}

	// The popup's pages are the scroll view's content's children, side by side a page's width apart.
	static void BuildCharInfoPopup()
	{
		BattleCharInfoPopupController popup = EngineHost.RegisterPrefab(BattleCharInfoPopupController.PREFAB_NAME, typeof(BattleCharInfoPopupController)).GetComponent<BattleCharInfoPopupController>();
		Click(popup.gameObject, popup, "OnClickPopup");
		popup.playerBGColor = new Color(0.2f, 0.3f, 0.8f);
		popup.enemyBGColor = new Color(0.8f, 0.2f, 0.2f);
		popup.elimBGColor = Color.grey;
		Click(Child(popup.gameObject, "CharInfoClose"), popup, "OnClickClose");

		// The viewport is removed before the pages move under the scroll view's content.
		PrepareScroller(popup.scroller, popup.transform);
		// Page 1 is created under the scroller, and the loop below moves it to the content
		// together with the other three pages.
		GameObject page1 = Child(popup.scroller.gameObject, "P1Obj");
		GameObject[] pages = { page1, popup.P2Obj, popup.P3Obj, popup.P4Obj };
		for (int i = 0; i < pages.Length; i++)
		{
			pages[i].transform.SetParent(popup.scroller.GetComponent<ScrollRect>().content, false);
			// With a 100-unit step, the four pages sit at x = 0, 100, 200 and 300.
			pages[i].transform.localPosition = new Vector3(100f * i, 0f, 0f);
		}
		popup.movesGrid.SetParent(page1.transform, false);
		GameObject[] bars = { Child(page1, "UserHealthBar"), Child(page1, "OpponentHealthBar") };
		popup.healthBarObjs = bars;
		// Bar 0 is the user's and bar 1 the opponent's; each gets its own Fill image and Amount
		// text.
		popup.healthBarFill = Array.ConvertAll(bars, b => Child(b, "Fill", typeof(Image)).GetComponent<Image>());
		popup.healthAmountText = Array.ConvertAll(bars, b => Child(b, "Amount", typeof(LORNETIATextMeshProUGUI)).GetComponent<LORNETIATextMeshProUGUI>());
		// Six labels on page 2, named RedDamage through PurpleDamage, held in the order listed
		// here.
		popup.gemDamageText = Array.ConvertAll(new[] { "Red", "Black", "Yellow", "Blue", "Green", "Purple" }, gem => Child(popup.P2Obj, gem + "Damage", typeof(LORNETIATextMeshProUGUI)).GetComponent<LORNETIATextMeshProUGUI>());
		popup.noBoostsMessageObj.transform.SetParent(popup.P2Obj.transform, false);
		popup.boostsGridP2.SetParent(popup.P2Obj.transform, false);
		popup.boostsGridP3.SetParent(popup.P3Obj.transform, false);
		popup.passivesGrid.SetParent(popup.P4Obj.transform, false);

		BattleCharInfoPopupAbilityTile moveRow = EngineHost.RegisterPrefab("CharInfoMove", typeof(BattleCharInfoPopupAbilityTile)).GetComponent<BattleCharInfoPopupAbilityTile>();
		// The field is set through reflection by name, so it can be set even when it is not
		// public. MoveTile loads by the name Build registered earlier.
		PostMatchPanel.Set(moveRow, "abilityBattlePrefab", Resources.Load<GameObject>("MoveTile"));
		PostMatchPanel.Set(moveRow, "abilityPrematchPrefab", EngineHost.RegisterPrefab("MoveCard", typeof(MoveTileScript)));
		Replace(ref popup.moveGridTile, moveRow.gameObject);

		BattleSuperstarInfoBoostTileController boost = EngineHost.RegisterPrefab("BoostTile", typeof(BattleSuperstarInfoBoostTileController)).GetComponent<BattleSuperstarInfoBoostTileController>();
		// Five star slots, Star0 to Star4, kept as GameObjects.
		boost.rarityStars = Array.ConvertAll(Slots(boost.gameObject, "Star", 5), t => t.gameObject);
		Replace(ref popup.boostsTile, boost.gameObject);
	}

	// The scroller's view is itself, its pages go under its content and its dots sit under dotsParent.
	public static void PrepareScroller(BattleCharInfoPopupScroller scroller, Transform dotsParent)
	{
		ScrollRect scrollRect = scroller.GetComponent<ScrollRect>();
		// The viewport is destroyed at once and the reference is cleared, so the ScrollRect holds
		// no destroyed object.
		UnityEngine.Object.DestroyImmediate(scrollRect.viewport.gameObject);
		scrollRect.viewport = null;
		// Find returns null for a missing child, and the chained call would then throw.
		scroller.transform.Find("scrollPipGrid").SetParent(dotsParent, false);
		UnityEngine.Object.DestroyImmediate(scroller.transform.Find("scrollPip").gameObject);
		// The blank pip destroyed above is replaced by the registered pip prefab.
		PostMatchPanel.Set(scroller, "scrollPip", EngineHost.RegisterPrefab("CharInfoPip", typeof(BattleCharInfoPopupPip)));
	}

	// Each tween fades its number out over a second.
	static UITweenController[] FadeTweens(GameObject parent, string name, int count)
	{
		UITweenController[] tweens = new UITweenController[count];
		for (int i = 0; i < count; i++)
		{
			// Each tween object carries a controller, an alpha tween and the CanvasGroup the tween
			// fades.
			GameObject tween = Child(parent, name + i, typeof(UITweenController), typeof(TweenAlpha), typeof(CanvasGroup));
			tween.GetComponent<TweenAlpha>().to = 0f;
			tweens[i] = tween.GetComponent<UITweenController>();
		}
		return tweens;
	}

	// A prefab field the scene fills in place of the blank object it had.
	static void Replace(ref GameObject field, GameObject prefab)
	{
		// The blank placeholder is destroyed at once, and because the field is passed by ref, the
		// caller's field then holds the prefab.
		UnityEngine.Object.DestroyImmediate(field);
		field = prefab;
	}

	/// <summary>
	/// Each call adds another ClickBinding, and an existing Button is kept as it is. The named
	/// method must be a public instance method with no parameters, since ClickBinding invokes it
	/// with no arguments, and it runs only while the Button is interactable.
	/// </summary>
	internal static void Click(GameObject button, MonoBehaviour target, string method)
	{
		if (button.GetComponent<Button>() == null)
		{
			button.AddComponent<Button>();
		}
		ClickBinding binding = button.AddComponent<ClickBinding>();
		binding.target = target;
		binding.method = method;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		return EngineHost.CreateSceneObject(name, parent.transform, components);
	}

	/// <summary>
	/// Children are named by appending the index, so Slots(card, "Move", 4) makes Move0 to Move3.
	/// </summary>
	internal static Transform[] Slots(GameObject parent, string name, int count)
	{
		Transform[] slots = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			slots[i] = Child(parent, name + i).transform;
		}
		return slots;
	}
}
