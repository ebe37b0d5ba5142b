/*
 * Resources loads by path, and an asset missing at that path gives null.
 */
using UnityEngine;

public static class UIPrefabs
{
	public static GameObject GetPrefab(string prefabName) {
		return Resources.Load<GameObject>(prefabName);
	}

	public static T GetPrefab<T>(string prefabName) where T : Component {
		return Resources.Load<T>(prefabName);
	}
}
