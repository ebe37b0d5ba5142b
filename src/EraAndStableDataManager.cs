/*
 * Looks up era and stable entries, maps a class colour name to a GemType, and loads logos on
 * demand into an Image.
 */
using System;
using UnityEngine.UI;

public class EraAndStableDataManager : DataManager<EraAndStableDataManager, EraAndStableData>
{
	public GemType GetGemTypeForClass(string colorName) {
		// Enum.Parse throws on a name that is not a GemType.
		return (GemType)Enum.Parse(typeof(GemType), colorName);
	}

	public void LoadEraIconFromODL(EraAndStableData data, Image image) {
		LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage("ODL/" + data.LogoTexture, image);
	}
}
