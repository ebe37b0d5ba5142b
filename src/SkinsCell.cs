using UnityEngine;

/// <summary>
/// The cell data for the skins multiview
/// </summary>
public class SkinsCell : MultiViewScrollerData  {

	// Variables
	public SkinVisualData visualData;

	// Methods
	public override string GetPrefabName() {
		// Must match the skin tile prefab name.
		return "all_skin_tile";
	}

}
