using System.Reflection;
using TMPro;
using UnityEngine;

// The post-match panel's prefab as the game holds it: the controller with its reveal panels, and what the
// panels' lists and templates hold (two tile rows and the reward tile, three loot boxes, three name rows,
// the war score row, the defeat tip).
public static class PostMatchPanel
{
	public static void Register()
	{
		Transform root = EngineHost.RegisterPrefab(typeof(PostMatchController_r16).Name, typeof(PostMatchController_r16)).transform;

		PostMatchSingleItem single = Part<PostMatchSingleItem>(root, "SingleItem");
		GameObject metric = Part<WarScoreMetricTileScript>(Get<GameObject>(single, "warScoreMetricLayoutGroup").transform, "WarScoreMetricTile").gameObject;
		metric.SetActive(false);
		Replace(single, "warScoreMetricTileTemplate", metric);

		PostMatchMultiReward multi = Part<PostMatchMultiReward>(root, "MultiReward");
		Set(multi, "tileLayoutGroups", new[] { Child(multi.transform, "TileRow0"), Child(multi.transform, "TileRow1") });
		Replace(multi, "multiRewardTilePrefab", Part<PostMatchMultiRewardTileScript>(multi.transform, "RewardTile").gameObject);

		PostMatchLootBoxes loot = Part<PostMatchLootBoxes>(root, "LootBoxes");
		PostMatchLootBoxes.LootBox[] boxes = new PostMatchLootBoxes.LootBox[3];
		for (int i = 0; i < boxes.Length; i++)
		{
			// Opening a box fades its reward in.
			Transform box = Child(loot.transform, "LootBox" + i).transform;
			GameObject spawn = EngineHost.CreateSceneObject("rewardSpawnPoints", box, typeof(CanvasGroup), typeof(UITweenController), typeof(TweenAlpha));
			TweenAlpha fadeIn = spawn.GetComponent<TweenAlpha>();
			fadeIn.from = 0f;
			fadeIn.duration = 0.3f;
			fadeIn.enabled = false;
			boxes[i] = new PostMatchLootBoxes.LootBox
			{
				openTween = spawn.GetComponent<UITweenController>(),
				stuckTween = Part<UITweenController>(box, "stuckTween"),
				label = Part<LORNETIATextMeshProUGUI>(box, "label"),
				rewardSpawnPoints = (RectTransform)spawn.transform
			};
		}
		Set(loot, "LootBoxes", boxes);

		Part<PostMatchXP>(root, "XP");

		PostMatchSummary summary = Part<PostMatchSummary>(root, "Summary");
		summary.victory.roadVictoryNames = Labels(summary.victory.transform, "roadVictoryName", 3);
		summary.victory.roadVictoryTaglines = Labels(summary.victory.transform, "roadVictoryTagline", 3);
	}

	static T Part<T>(Transform parent, string name) where T : Component
	{
		return EngineHost.CreateSceneObject(name, parent, typeof(T)).GetComponent<T>();
	}

	static GameObject Child(Transform parent, string name)
	{
		return EngineHost.CreateSceneObject(name, parent);
	}

	static LORNETIATextMeshProUGUI[] Labels(Transform parent, string name, int count)
	{
		LORNETIATextMeshProUGUI[] labels = new LORNETIATextMeshProUGUI[count];
		for (int i = 0; i < count; i++)
		{
			labels[i] = Part<LORNETIATextMeshProUGUI>(parent, name + i);
		}
		return labels;
	}

	static FieldInfo Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
	}

	static T Get<T>(object target, string name)
	{
		return (T)Field(target, name).GetValue(target);
	}

	internal static void Set(object target, string name, object value)
	{
		Field(target, name).SetValue(target, value);
	}

	// The blank placeholder the field held makes way for the object set in its place.
	static void Replace(object target, string name, GameObject value)
	{
		UnityEngine.Object.DestroyImmediate(Get<GameObject>(target, name));
		Set(target, name, value);
	}
}
