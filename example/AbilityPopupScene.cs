using UnityEngine;
using UnityEngine.UI;

// The battle's ability popup as its prefab holds it: a tile slot per ability, the tile prefab (its own
// button), the Use and close buttons and the audio source its sounds play on.
public static class AbilityPopupScene
{
	public const string TilePrefabName = "AbilityTile";

	public static void Build()
	{
		AbilityPopupController popup = EngineHost.RegisterPrefab(AbilityPopupController.prefabName, typeof(AbilityPopupController), typeof(AudioSource)).GetComponent<AbilityPopupController>();
		GameObject tile = EngineHost.RegisterPrefab(TilePrefabName, typeof(AbilityFillTileScript), typeof(Button));
		tile.GetComponent<AbilityFillTileScript>().button = tile.GetComponent<Button>();
		popup.MoveTilePrefab = tile;
		popup.CardSpawnPoints = new Transform[5];
		for (int i = 0; i < popup.CardSpawnPoints.Length; i++)
		{
			popup.CardSpawnPoints[i] = EngineHost.CreateSceneObject("AbilitySlot" + i, popup.transform).transform;
		}
		Bind(popup.UseButton, popup, "OnClickUseButton");
		Bind(EngineHost.CreateSceneObject("AbilityPopupClose", popup.transform), popup, "OnClickHide");
	}

	static void Bind(GameObject button, MonoBehaviour target, string method)
	{
		button.AddComponent<Button>();
		ClickBinding binding = button.AddComponent<ClickBinding>();
		binding.target = target;
		binding.method = method;
	}
}
