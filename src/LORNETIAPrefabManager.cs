using UnityEngine;

public class LORNETIAPrefabManager : LORNETIASingleton<LORNETIAPrefabManager>
{
	// On device, prefabs from asset bundles get their shaders re-linked here; the stand-in's
	// prefabs have none, so the prefab comes back as it is.
	public Object FixPrefab(Object prefab, bool forceFix) {
		return prefab;
	}
}
