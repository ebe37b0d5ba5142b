using UnityEngine;

/// <summary>
///     The cell data for the PosterMove multiview
/// </summary>
public class PosterMoveTileCell : MoveTileCell {

	//Methods
	public override string GetPrefabName() {
		return "frontEnd_tile_postermove";
	}

}
