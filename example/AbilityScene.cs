using UnityEngine;
using UnityEngine.UI;

// The ability trays and the ability popup as the scene and prefabs hold them: the tile prefab (its own
// button) in both trays and the popup, the popup's tile slots, Use and close buttons and the audio
// source its sounds play on.
public static class AbilityScene
{
	public static void Build(BattleHudController hud)
	{
		AbilityPopupController popup = EngineHost.RegisterPrefab(AbilityPopupController.prefabName, typeof(AbilityPopupController), typeof(AudioSource)).GetComponent<AbilityPopupController>();
		GameObject tile = EngineHost.RegisterPrefab("AbilityTile", typeof(AbilityFillTileScript), typeof(Button));
		tile.GetComponent<AbilityFillTileScript>().button = tile.GetComponent<Button>();
		popup.MoveTilePrefab = tile;
		hud.PlayerAbilitiesController.abilityTilePrefab = tile;
		hud.EnemyAbilitiesController.abilityTilePrefab = tile;
		popup.CardSpawnPoints = new Transform[5];
		for (int i = 0; i < popup.CardSpawnPoints.Length; i++)
		{
			popup.CardSpawnPoints[i] = EngineHost.CreateSceneObject("AbilitySlot" + i, popup.transform).transform;
		}
		HudScene.Click(popup.UseButton, popup, "OnClickUseButton");
		HudScene.Click(EngineHost.CreateSceneObject("AbilityPopupClose", popup.transform), popup, "OnClickHide");
	}
}
