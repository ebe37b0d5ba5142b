using UnityEngine;

/// <summary>
/// The cell data for the links multiview
/// </summary>
public class LinksCell : MultiViewScrollerData  {

	// Variables
	public EraAndStableData link;
	public string linkName = string.Empty;
	public string linkDesc = string.Empty;
	public string linkIconPath = string.Empty;

	// Methods
	public override string GetPrefabName() {
		// Must match the link tile prefab name.
		return "frontEnd_tile_link";
	}

}
