/*
 * Resolves a faction symbol to its logo: GetSprite loads a shipped sprite from Resources under
 * UI/AllianceLogos, and LoadLogoIconFromODL passes the entry's on-demand path, or null when no
 * entry exists, to fill an Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllianceLogoDataManager : DataManager<AllianceLogoDataManager, AllianceLogoData>
{
	const string LogoSpritePath = "UI/AllianceLogos/";

	// Null when the symbol has no sprite shipped with the game.
	public Sprite GetSprite(string symbol)
	{
		AllianceLogoData data = GetData(symbol, true);
		return data != null && !string.IsNullOrEmpty(data.Sprite) ? Resources.Load<Sprite>(LogoSpritePath + data.Sprite) : null;
	}

	public void LoadLogoIconFromODL(string symbol, Image image)
	{
		AllianceLogoData data = GetData(symbol);
		LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(data != null ? data.ODLPath : null, image);
	}
}
