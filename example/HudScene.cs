using System;
using UnityEngine;
using UnityEngine.UI;

// The battle HUD's cards and popups as the scene and its prefabs hold them: the consumable screen, the
// damage numbers, and the buttons that open and close them.
public static class HudScene
{
	public static void Build(BattleHudController hud)
	{
		foreach (Type type in new[] { typeof(ParticleCanvasController), typeof(BattleHudAbilityEffectsController), typeof(SimplePopupController), typeof(BattleVFXContainerScript) })
		{
			EngineHost.CreateSceneObject(type.Name, null, type);
		}
		EngineHost.CreateSceneObject(typeof(BattleInputNotification).Name, null, typeof(BattleInputNotification), typeof(Canvas));

		ConsumablesUseController use = EngineHost.RegisterPrefab(ConsumablesUseController.prefabName, typeof(ConsumablesUseController)).GetComponent<ConsumablesUseController>();
		use.consumTilePrefab = EngineHost.RegisterPrefab("ConsumableTile", typeof(ConsumableTileScript), typeof(Button));
		use.consumTileParents = Array.ConvertAll(Slots(use.gameObject, "ConsumableTileSlot", ConsumableSelectionManager.MAX_SELECTIONS), t => t.gameObject);
		use.totalTime = 1f;
		use.useTileCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		Click(use.useButton.gameObject, use, "OnClickUse");
		Click(use.cantUseButton.gameObject, use, "OnClickCantUse");
		Click(Child(use.gameObject, "ConsumableScreenClose"), use, "CloseScreen");

		DamageIndicator damage = EngineHost.RegisterPrefab("DamageNumber", typeof(DamageIndicator)).GetComponent<DamageIndicator>();
		damage.tweenControllers_P1 = FadeTweens(damage.gameObject, "FloatP1", 3);
		damage.tweenControllers_P2 = FadeTweens(damage.gameObject, "FloatP2", 3);
		Singleton<BattleMessagesController>.Instance.damageIndicatorPrefab = damage;
	}

	// Each tween fades its number out over a second.
	static UITweenController[] FadeTweens(GameObject parent, string name, int count)
	{
		UITweenController[] tweens = new UITweenController[count];
		for (int i = 0; i < count; i++)
		{
			GameObject tween = Child(parent, name + i, typeof(UITweenController), typeof(TweenAlpha), typeof(CanvasGroup));
			tween.GetComponent<TweenAlpha>().to = 0f;
			tweens[i] = tween.GetComponent<UITweenController>();
		}
		return tweens;
	}

	static void Click(GameObject button, MonoBehaviour target, string method)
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

	static Transform[] Slots(GameObject parent, string name, int count)
	{
		Transform[] slots = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			slots[i] = Child(parent, name + i).transform;
		}
		return slots;
	}
}
